/*
 * Queries the Google Places autocomplete and place-details endpoints and turns their JSON bodies
 * into SearchObject or SearchLocationObject with Newtonsoft.Json. The host comes from the
 * GOOGLE_MAPS_API_URL environment variable and falls back to the public Google Maps host when that
 * variable is unset. Each call builds its own query string and HttpClient.
 */
using Newtonsoft.Json;
using SmartSchoolBusMobile.Models;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SmartSchoolBusMobile.ServiceClients
{
    public class EventService
    {
        public async Task<SearchObject> SearchAdresses(string input, double latitude, double longitude, int radius, string key)
        {
            string url = (System.Environment.GetEnvironmentVariable("GOOGLE_MAPS_API_URL") ?? "https://maps.googleapis.com") + "/maps/api/place/autocomplete/json?input=";
            var strBuild = new StringBuilder();
            // Coordinates are formatted with the invariant culture, so the decimal separator is
            // always a dot. For example, 41.0082 stays 41.0082 and does not become 41,0082 under a
            // Turkish culture, which would clash with the comma between latitude and longitude.
            // The input is appended as given, with no escaping.
            strBuild.Append(url).Append(input).Append("&location=").Append(latitude.ToString(CultureInfo.InvariantCulture)).Append(",").Append(longitude.ToString(CultureInfo.InvariantCulture)).Append("&radius=").Append(radius).Append("&key=").Append(key);
            using (HttpClient client = new HttpClient())
            {
                var response = await client.GetAsync(strBuild.ToString());
                var jsonString = response.Content.ReadAsStringAsync();
                var searchResult = JsonConvert.DeserializeObject<SearchObject>(jsonString.Result);
                response.Dispose();
                return searchResult;
            }
        }

        public async Task<SearchLocationObject> SearchLocation(string placeid,string key)
        {
            string url = (System.Environment.GetEnvironmentVariable("GOOGLE_MAPS_API_URL") ?? "https://maps.googleapis.com") + "/maps/api/place/details/json?placeid=";
            var strBuild = new StringBuilder();
            // placeid and key are appended unescaped, so they must already be safe to place in a
            // query string.
            strBuild.Append(url).Append(placeid).Append("&key=").Append(key);
            using (HttpClient client = new HttpClient())
            {
                var response = await client.GetAsync(strBuild.ToString());
                var jsonString = response.Content.ReadAsStringAsync();
                var searchResult = JsonConvert.DeserializeObject<SearchLocationObject>(jsonString.Result);
                response.Dispose();
                return searchResult;
            }
        }
    }
}
