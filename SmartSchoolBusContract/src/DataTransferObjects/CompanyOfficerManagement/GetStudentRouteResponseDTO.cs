/*
 * One of a student's route assignments: direction, stop location, schedule frequency, and the
 * route and student-route ids. FrequencyEvery is an int here, not a string.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetStudentRouteResponseDTO
    {
        public EDirection Direction { get; set; }
        public LocationDTO Location { get; set; }
        public EFrequency Frequency { get; set; }
        public int FrequencyEvery { get; set; }
        public string FrequencyEveryOn { get; set; }
        public int RouteId { get; set; }
        public int StudentRouteId { get; set; }
    }
}
