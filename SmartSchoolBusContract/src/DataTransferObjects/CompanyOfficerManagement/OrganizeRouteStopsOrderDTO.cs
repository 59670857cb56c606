/*
 * Moves one student-route stop on a route to a new Order position.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class OrganizeRouteStopsOrderDTO
    {
        public int RouteId { get; set; }
        public int StudentRouteId { get; set; }

        public int Order { get; set; }
    }
}
