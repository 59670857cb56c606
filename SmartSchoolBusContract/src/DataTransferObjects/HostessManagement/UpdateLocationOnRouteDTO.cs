/*
 * Position report for a school bus travelling a route in the given direction.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    public class UpdateLocationOnRouteDTO
    {
        public int SchoolBusId { get; set; }
        public LocationDTO Location { get; set; }
        public EDirection Direction { get; set; }
    }
}
