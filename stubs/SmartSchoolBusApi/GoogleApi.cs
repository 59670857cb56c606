// Stand-in for Google's web APIs (Directions, Places autocomplete and details), not the real ones: the
// answers come from the seed's places and straight lines between the points asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace SmartSchoolBusApi
{
    public static class GoogleApi
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/maps/api/directions/json", (HttpRequest request) =>
            {
                var points = new List<double[]> { Point(request.Query["origin"]) };
                string waypoints = WebUtility.HtmlDecode(request.Query["waypoints"].ToString());
                points.AddRange(waypoints.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(w => Point(w.Replace("via:", ""))));
                points.Add(Point(request.Query["destination"]));
                if (points.Any(p => p == null))
                {
                    return Json(new { status = "INVALID_REQUEST", routes = new object[0] });
                }
                var legs = points.Zip(points.Skip(1), (from, to) => new { steps = new[] { new { polyline = new { points = Encode(from, to) } } } });
                return Json(new { status = "OK", routes = new[] { new { legs = legs.ToArray() } } });
            });
            app.MapGet("/maps/api/place/autocomplete/json", (HttpRequest request) =>
            {
                string input = request.Query["input"].ToString().Trim();
                List<Place> found;
                lock (store)
                {
                    found = store.Places.Where(p => input.Length > 0 && (Contains(p.Name, input) || Contains(p.Address, input))).ToList();
                }
                var predictions = found.Select(p => new { description = p.Name + ", " + p.Address, place_id = p.PlaceId }).ToArray();
                return Json(new { predictions, status = predictions.Length == 0 ? "ZERO_RESULTS" : "OK" });
            });
            app.MapGet("/maps/api/place/details/json", (HttpRequest request) =>
            {
                Place place;
                lock (store)
                {
                    place = store.Places.FirstOrDefault(p => p.PlaceId == request.Query["placeid"].ToString());
                }
                if (place == null)
                {
                    return Json(new { status = "NOT_FOUND" });
                }
                var location = new { lat = place.Latitude, lng = place.Longitude };
                return Json(new { result = new { formatted_address = place.Address, name = place.Name, place_id = place.PlaceId, geometry = new { location } }, status = "OK" });
            });
        }

        private static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        private static bool Contains(string text, string part) => CultureInfo.InvariantCulture.CompareInfo.IndexOf(text ?? "", part, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;

        /// <summary>"lat,lng" as two numbers, or null.</summary>
        private static double[] Point(string text)
        {
            string[] parts = (text ?? "").Split(',');
            bool ok = parts.Length == 2 & double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                & double.TryParse(parts.Length == 2 ? parts[1] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out double lng);
            return ok ? new[] { lat, lng } : null;
        }

        /// <summary>Google's encoded polyline (1e5 precision) of the straight segment between two points.</summary>
        private static string Encode(params double[][] points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (double[] point in points)
            {
                long lat = (long)Math.Round(point[0] * 1e5), lng = (long)Math.Round(point[1] * 1e5);
                EncodeValue(text, lat - lastLat);
                EncodeValue(text, lng - lastLng);
                lastLat = lat;
                lastLng = lng;
            }
            return text.ToString();
        }

        private static void EncodeValue(StringBuilder text, long value)
        {
            value = value < 0 ? ~(value << 1) : value << 1;
            while (value >= 0x20)
            {
                text.Append((char)((0x20 | (value & 0x1f)) + 63));
                value >>= 5;
            }
            text.Append((char)(value + 63));
        }
    }
}
