/*
 * Returns the created route's number, name and its school, bus, driver and hostess ids, and adds
 * the new Id; it has no IsChecked flag.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class AddNewRouteResponseDTO
    {
        public int Number { get; set; }
        public int ServiceBusId { get; set; }
        public int DriverId { get; set; }
        public int HostessId { get; set; }
        public string Name { get; set; }
        public int SchoolId { get; set; }
        public int Id { get; set; }
    }
}
