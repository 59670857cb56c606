using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// Subclasses fix Direction with a constant getter and an empty setter, so one instance cannot
    /// switch sides.
    /// </summary>
    public abstract class StudentVoyageScheduleBaseDTO
    {
        // Returned by the query, does not need to be defined in Updating and creating processes
        public int Id { get; set; }
        public int StudentId { get; set; }

        // In this class Direction property and its setter is public, however in the child classes the setter is altered. EDirection cannot be set in child classes
        public abstract EDirection Direction { get; set; }

        // Determining base station. Routes are defined according to BusStation
        public BusStationDTO BusStation { get; set; }

        //Returned by the query, does not need to be defined in the process
        public BusStationDTO[] RouteBusStations { get; set; }

        // No need to define in the updating and creating processes
        public SchoolBusDTO SchoolBus { get; set; }
    }
}
