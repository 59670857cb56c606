namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff
{
    // This DTO is used for both ProposeBusStop and UpdateBusStop requests
    public class BusStopDTO
    {
     // Determining base station. Routes are defined according to BusStation
        public int Order { get; set; }
        /// <summary>
        /// Same shape as BusStationDTO but a distinct type.
        /// </summary>
        public LocationDTO Location { get; set; }
    }
}
