using System.Collections.Generic;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// Google Places autocomplete's answer; the names are those of the JSON.
    /// </summary>
    public class SearchObject
    {
        public List<Prediction> predictions { get; set; }
        public string status { get; set; }
    }

    public class Prediction
    {
        public string description { get; set; }
        public string place_id { get; set; }
    }

    /// <summary>
    /// Google Place details' answer; the names are those of the JSON.
    /// </summary>
    public class SearchLocationObject
    {
        public PlaceResult result { get; set; }
        public string status { get; set; }
    }

    public class PlaceResult
    {
        public string formatted_address { get; set; }
        public string name { get; set; }
        public Geometry geometry { get; set; }
    }

    public class Geometry
    {
        public GeoLocation location { get; set; }
    }

    public class GeoLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }
}
