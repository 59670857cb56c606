/*
 * Changes one of a student's student-route records to a new route and stop location.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class UpdateStudentRouteDTO
    {
        public LocationDTO Location { get; set; }
        public int RouteId { get; set; }
        public int StudentRouteId { get; set; }
        public int StudentId { get; set; }
    }
}
