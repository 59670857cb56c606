/*
 * Returns the stop location and route id after a student-route update.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class UpdateStudentRouteResponseDTO
    {
        public LocationDTO Location { get; set; }
        public int RouteId { get; set; }
    }
}
