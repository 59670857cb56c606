using System.Collections.Generic;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// Google Directions' answer, as far as the app reads it; the names are those of the JSON.
    /// </summary>
    public class GoogleDirectionClass
    {
        public List<Route> routes { get; set; }
        public string status { get; set; }
    }

    public class Route
    {
        public List<Leg> legs { get; set; }
    }

    public class Leg
    {
        public List<Step> steps { get; set; }
    }

    public class Step
    {
        public Polyline polyline { get; set; }
    }

    public class Polyline
    {
        public string points { get; set; }
    }
}
