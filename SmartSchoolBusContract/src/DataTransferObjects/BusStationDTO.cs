/*
 * A route stop: its position in the order and its location.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class BusStationDTO
    {
        public int Order { get; set; }
        public LocationDTO Location { get; set; }
    }
}
