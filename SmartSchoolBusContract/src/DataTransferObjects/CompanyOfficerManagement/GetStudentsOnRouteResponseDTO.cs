/*
 * Lists the students on one route together with the route's name, direction, driver and hostess.
 * Each entry gives a student's id, name, stop order and student-route id.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetStudentsOnRouteResponseDTO
    {
        public int RouteId { get; set; }
        public string RouteName { get; set; }
        public EDirection RouteDirection { get; set; }
        public string DriverName { get; set; }
        public string HostessName { get; set; }
        public StudentOnRouteResponseDTO[] StudentsOrderByStop { get; set; }
    }

    public class StudentOnRouteResponseDTO
    {
        public int StudentId { get; set; }
        public string StudentName { get; set; }
        public int Order { get; set; }
        public int StudentRouteId { get; set; }
    }
}
