/*
 * Route detail for one direction: the route's id, number and name, plus its bus, driver and
 * hostess, each given by id and display name, with the bus photo and the staff phone numbers.
 */
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetRouteResponseDTO
    {
        public int Id { get; set; }
        public EDirection Direction { get; set; }
        public int Number { get; set; }
        public FileDTO BusPhoto { get; set; }
        public string DriverPhoneNumber { get; set; }
        public string HostessPhoneNumber { get; set; }
        public string Name { get; set; }
        public string BusName { get; set; }
        public int BusId { get; set; }
        public string DriverName { get; set; }
        public int DriverId { get; set; }
        public string HostessName { get; set; }
        public int HostessId { get; set; }
    }
}
