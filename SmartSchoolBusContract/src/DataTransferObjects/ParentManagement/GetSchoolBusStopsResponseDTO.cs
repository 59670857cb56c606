/*
 * Stops of one school bus between its start and destination. This Stop is distinct from the
 * CompanyOfficerManagement one and has an IsStopRelated flag in place of a student list.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class GetSchoolBusStopsResponseDTO
    {
        public int SchoolBusId { get; set; }
        public LocationDTO Destination { get; set; }
        public LocationDTO StartingPoint { get; set; }
        public Stop[] Stops { get; set; }
    }

    public class Stop
    {
        public LocationDTO Location { get; set; }
        public int Order { get; set; }
        public bool IsStopRelated { get; set; }
    }
}
