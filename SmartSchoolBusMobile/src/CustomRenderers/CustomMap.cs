using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace SmartSchoolBusMobile.CustomRenderers
{
    /// <summary>
    /// The route map: numbered stops, the school and the route between them, drawn by the
    /// platform's renderer on "DrawRoute".
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
        public CustomPin SchoolPin { get; set; }
        public List<Position> Route { get; set; }
        public string CurrentStudentId { get; set; }
    }

    /// <summary>
    /// The map to pick a new stop on: the stops, the student's current stop and the route.
    /// </summary>
    public class ChangeStationMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
        public string CurrentStudentId { get; set; }
        public string CurrentStudentName { get; set; }
        public List<Position> Route { get; set; }
    }

    /// <summary>
    /// The map of a requested and an offered location, drawn by the platform's renderer on
    /// "PaintStops".
    /// </summary>
    public class ShowLocationMap : Map
    {
        public CustomPin3 requestedLocationPin { get; set; }
        public CustomPin3 offeredLocationPin { get; set; }
    }
}
