/*
 * Turns an ordered list of map points into a drivable route by asking the Google Directions API
 * about each stretch and decoding the returned polylines into positions. GetRoutePositions cuts
 * the input into fragments of at most 25 points that share their end points. For each fragment it
 * calls getFragmentPositions, which builds the query, sends it and walks every route, leg and step
 * of the JSON reply. Each step's encoded polyline goes through DecodePolylinePoints, and the
 * decoded positions are appended in request order into one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SmartSchoolBusMobile.Models;
using Xamarin.Forms.Maps;

namespace SmartSchoolBusMobile.ServiceClients
{
    public class GoogleDirectionService
    {
        static string APIUrl => (Environment.GetEnvironmentVariable("GOOGLE_MAPS_API_URL") ?? "https://maps.googleapis.com") + "/maps/api/directions/";
        const int Max_Allowed_Waypoint_ForGoogleAPIRequest = 25; //There is an extra waypoint for start and end in google directions api requests

        public async Task<List<Position>> GetRoutePositions(List<Position> waypoints)
        {
            // Null input gives null, while an empty list skips the loop below and yields an empty
            // list.
            if (waypoints == null) return null;

            var tempList = new List<Position>();
            tempList.AddRange(waypoints);

            if (tempList == null) return null;

            // A single point needs no directions request and comes back as it is.
            if (tempList.Count == 1)
            {
                return tempList;
            }

            List<Position> UnifiedRoute = new List<Position>();

            while (tempList.Count > 1)
            {
                // Takes up to 25 points. Removing count-1 of them from tempList leaves the
                // fragment's last point at the head, so the next fragment starts where this one
                // ended. For 30 points, fragment one is points 0 to 24 and tempList keeps 24 to
                // 29. Fragment two is those 6 points, after which one point remains and the loop
                // ends.
                var waypointsFragment = tempList.GetRange(0, tempList.Count > Max_Allowed_Waypoint_ForGoogleAPIRequest ? Max_Allowed_Waypoint_ForGoogleAPIRequest : tempList.Count);
                var ReMapOverTheStartingPointOfTheRoutFragment = waypointsFragment.Count - 1;
                tempList.RemoveRange(0, ReMapOverTheStartingPointOfTheRoutFragment); //Remap our starting point on the route from first point of our list to last point of the fragment list.
                var origin = waypointsFragment.ElementAt(0);
                var destination = waypointsFragment.ElementAt(ReMapOverTheStartingPointOfTheRoutFragment);
                waypointsFragment.RemoveAt(ReMapOverTheStartingPointOfTheRoutFragment);
                waypointsFragment.RemoveAt(0); //Remove last and first element (origin and destination will be added by the call of GetFragmentPositions)
                // Each fragment is awaited before the next is cut, so requests run one after
                // another and their positions land in route order.
                UnifiedRoute.AddRange(await getFragmentPositions(origin, destination, waypointsFragment));

            }
            return UnifiedRoute;
        }


        public async Task<List<Position>> getFragmentPositions(Position origin, Position destination, List<Position> waypoints)
        {
            GoogleDirectionClass googleDirection = null;
            List<Route> result = new List<Route>();
            var positions = new List<Position>();

            using (var client = new HttpClient())
            {

                client.BaseAddress = new Uri(APIUrl);

                // Invariant culture keeps the decimal separator a dot whatever the device locale.
                string jsonRequestOrigin = "origin=" + origin.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + origin.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string jsonRequestDestination = "destination=" + destination.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + destination.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string jsonRequestModeDriving = "mode=driving";
                string jsonRequestWaypoints = "";
                string APIKey = "key=YOUR_GOOGLE_MAPS_API_KEY";

                if (waypoints != null)
                {
                    // Each waypoint gets a via: prefix and a trailing pipe, so the parameter ends
                    // with a pipe.
                    jsonRequestWaypoints = "waypoints=";
                    foreach (Position position in waypoints)
                    {
                        string paramVal = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        jsonRequestWaypoints += "via:" + WebUtility.HtmlEncode(paramVal) + "|";
                    }
                }

                string apiRequestUrl = "json?" + jsonRequestOrigin + "&" + jsonRequestDestination + "&" + jsonRequestModeDriving + "&" + APIKey + "&" + jsonRequestWaypoints;

                HttpResponseMessage response = await client.GetAsync(apiRequestUrl);

                // A non-success status leaves positions empty, so the caller gets no points for
                // this fragment.
                if (response.IsSuccessStatusCode)
                {
                    googleDirection = JsonConvert.DeserializeObject<GoogleDirectionClass>(response.Content.ReadAsStringAsync().Result);
                    result = googleDirection.routes.ToList();

                    foreach (var route in result)
                    {
                        foreach (var leg in route.legs)
                        {
                            foreach (var step in leg.steps)
                            {
                                positions.AddRange(DecodePolylinePoints(step.polyline.points));
                            }
                        }
                    }
                }
                response.Dispose();
            }

            return positions;
        }

        private List<Xamarin.Forms.Maps.Position> DecodePolylinePoints(string encodedPoints)
        {
            if (encodedPoints == null || encodedPoints == "")
                return null;
            var positions = new List<Xamarin.Forms.Maps.Position>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;

            try
            {

                // Decodes the Google encoded polyline format. Each character minus 63 gives six
                // bits: the low five are data, and the bit of value 32 means another chunk
                // follows. Chunks are placed least significant first.
                while (index < polylinechars.Length)
                {
                    // calculate next latitude
                    int sum = 0;
                    int shifter = 0;
                    do
                    {
                        next5bits = (int)polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // If the input ends right after a latitude, no further point is added.
                    if (index >= polylinechars.Length)
                        break;

                    // The lowest bit marks the sign and the rest is the change from the previous
                    // latitude. For example, A gives 2, a change of +1, while @ gives 1, a change
                    // of ~0 = -1.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    //calculate next longitude
                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = (int)polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
                    // Running totals are in units of 1e-5 degrees, so a total of 1 becomes
                    // 0.00001.
                    Xamarin.Forms.Maps.Position p = new Xamarin.Forms.Maps.Position(Convert.ToDouble(currentLat) / 100000.0, Convert.ToDouble(currentLng) / 100000.0);
                    positions.Add(p);
                }
            }
            catch (Exception)
            {
            }
            // Any exception during decoding is caught and ignored, so the points decoded before it
            // are still returned.
            return positions;
        }
    }
}
