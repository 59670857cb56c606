/*
 * Request body for creating a route: a number and a name, plus ids that link the route to a
 * school, a service bus, a driver and a hostess.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class AddNewRouteDTO
    {
        public int Number { get; set; }
        public int ServiceBusId { get; set; }
        public int DriverId { get; set; }
        public int HostessId { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
        public int SchoolId { get; set; }
    }
}
