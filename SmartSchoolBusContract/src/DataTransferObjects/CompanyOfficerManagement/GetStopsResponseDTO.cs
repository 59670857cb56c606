/*
 * A route's stops for one direction, between a starting point and a destination. Each Stop holds
 * its location, its Order position and the students at it.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetStopsResponseDTO
    {
        public string RouteCompactName { get; set; }
        public EDirection Direction { get; set; }
        public Stop[] Stops { get; set; }
        public LocationDTO Destination { get; set; }
        public LocationDTO StartingPoint { get; set; }
    }

    public class Stop
    {
        public StudentStop[] Students { get; set; }
        public LocationDTO Location { get; set; }
        public int Order { get; set; }
    }
}
