/*
 * Shows a bus route on a map page, ending at the school. The constructor copies the stops and
 * school pin and frames the map around the stops that are farthest apart. The first time the page
 * appears, it asks the direction service for the route through the stops and then the school. It
 * then adds numbered stop pins and sends a "DrawRoute" message. On iOS, each pin is also added to
 * the map's own Pins collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.ViewModels;
using SmartSchoolBusMobile.ServiceClients;
using Xamarin.Forms.Maps;
using SmartSchoolBusMobile.CustomRenderers;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPage : ContentPage
    {
        /// <summary>
        /// Private copy of the caller's stops, so adding and removing the school here never changes
        /// the caller's list.
        /// </summary>
        List<Position> waypointsList = new List<Position>();
        List<CustomPin> pins;
        /// <summary>
        /// Set before the route request is awaited, so an appearance while the request is running
        /// does not start a second one.
        /// </summary>
        bool isDrawn;
        readonly GoogleDirectionService directionService = new GoogleDirectionService();
        Position schoolPosition;
        CustomPin schoolPin;
        public MapPage(List<Position> waypoints, CustomPin schoolPin)
        {
            InitializeComponent();
            this.schoolPin = schoolPin;
            schoolPosition = schoolPin.Pin.Position;
            // A new pin is built from the school pin's position, address, label and Id, so the map
            // does not hold the caller's Pin object.
            MyMap.SchoolPin = new CustomPin() { Pin = new Pin() { Position = schoolPin.Pin.Position, Address = schoolPin.Pin.Address, Label = schoolPin.Pin.Label }, Id = schoolPin.Id };
            if (Device.RuntimePlatform == Device.iOS)
            {
                MyMap.Pins.Add(MyMap.SchoolPin.Pin);
            }
            MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(38.4189, 27.1287), Distance.FromMiles(50)));
            for (int i = 0; i < waypoints.Count; i++)
            {                              
                waypointsList.Add(waypoints[i]);
            }
            
            MyMap.CustomPins = new List<CustomPin>();
            pins = new List<CustomPin>();
            FindMaxDistanceBetweenWaypoints(waypointsList);
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (!isDrawn)
            {
                OnDraw.IsRunning = true;
                isDrawn = true;
                await GetRouteAndCurrentLocation();
                OnDraw.IsRunning = false;
            }
            // A route of one point gives no span to frame, so the map zooms to five miles around
            // it.
            if (MyMap.Route.Count == 1)
            {
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                            new Position(MyMap.Route[0].Latitude, MyMap.Route[0].Longitude), Distance.FromMiles(5)));
            }
        }

        void AddBusStopPinsToMap(List<Position> positions)
        {
            var index = 1;
            var distinctPositions = new List<Position>();

            // Removes duplicates and keeps first-seen order, so stops A, B, A give pins "1" and
            // "2".
            foreach (var current in positions)
            {
                if (!distinctPositions.Contains(current))
                    distinctPositions.Add(current);
            }
            foreach (var position in distinctPositions)
            {
                var pinPosition = new Position(position.Latitude, position.Longitude);
                var stopPin = new CustomPin
                {
                    Id = index.ToString(),
                    Pin = new Pin()
                    {
                        Position = pinPosition,
                        Label = index.ToString()
                    }
                };
                if (Device.RuntimePlatform == Device.iOS)
                {
                    MyMap.Pins.Add(stopPin.Pin);
                }
                index++;
                MyMap.CustomPins.Add(stopPin);
            }
        }
        async Task GetRouteAndCurrentLocation()
        {
            // The school is added only for the route request, so it becomes the last waypoint and
            // the route ends there. It is removed before pins are made, so no stop pin is placed
            // on it.
            waypointsList.Add(schoolPosition);
            MyMap.Route = await directionService.GetRoutePositions(waypointsList);
            waypointsList.Remove(schoolPosition);
            AddBusStopPinsToMap(waypointsList);
            MessagingCenter.Send(this, "DrawRoute");
        }
        void FindMaxDistanceBetweenWaypoints(List<Position> waypointList)
        {
            if (waypointList == null)
            {
                return;
            }
            // The school is included while searching, then removed again.
            waypointList.Add(schoolPosition);
            double maxDistance = 0, maxLatitude = 0, maxLongitude = 0;
            // Compares pairs of points and keeps the farthest pair. The map is centred on the
            // midpoint of that pair, with the pair's distance in kilometres as the radius.
            for (int i = 0; i < waypointList.Count - 1; i++)
            {
                for (int j = i; j < waypointsList.Count; j++)
                {
                    double distance = CalculateDistance(waypointList[i], waypointsList[j]);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        maxLatitude = (waypointList[i].Latitude + waypointsList[j].Latitude) / 2;
                        maxLongitude = (waypointList[i].Longitude + waypointsList[j].Longitude) / 2;
                    }
                }
            }
            waypointList.Remove(schoolPosition);
            if (maxDistance > 0)
            {
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(maxLatitude, maxLongitude), Distance.FromKilometers(maxDistance)));
            }                       
        }
        double CalculateDistance(Position first, Position second)
        {
            // Approximates distance in kilometres on a flat plane. One degree of latitude counts
            // as 110.574 km, and one degree of longitude as 111.32 km times the cosine of the mean
            // latitude. For example, points 0.1° apart in latitude only are 11.06 km apart.
            return Math.Sqrt(Math.Pow((first.Latitude - second.Latitude) * 110.574, 2) + Math.Pow(((first.Longitude - second.Longitude) * Math.Cos((first.Latitude + second.Latitude) / 2 * Math.PI / 180) * 111.32), 2));
        }     
    }
}
