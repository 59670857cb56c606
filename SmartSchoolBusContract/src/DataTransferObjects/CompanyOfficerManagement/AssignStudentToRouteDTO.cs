/*
 * Request shapes for putting a student on a route in one direction. The abstract base holds the
 * shared student, schedule and location fields. Each concrete subclass fixes Direction and adds
 * its own route part: get-on requests carry a GetOnRouteDTO, and get-off requests carry a
 * GetOffRouteDTO that also lists parent ids.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public abstract class AssignStudentToRouteDTO
    {
        public int StudentId { get; set; }
        public abstract EDirection Direction { get; set; }
        public EFrequency? Frequency { get; set; }
        public string FrequencyEvery { get; set; }
        public string FrequencyEveryOn { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Separate from the Location inside GetOnRoute or GetOffRoute; these types do not keep the
        /// two in sync.
        /// </summary>
        public LocationDTO Location { get; set; }
    }

    public class AssignStudentToRouteGetOnDTO : AssignStudentToRouteDTO
    {
        /// <summary>
        /// The setter assigns only its own value parameter, so writing Direction has no effect and
        /// reading it always gives GET_ON.
        /// </summary>
        public override EDirection Direction { get => EDirection.GET_ON; set => value = EDirection.GET_ON; }
        public GetOnRouteDTO GetOnRoute { get; set; }
    }
    public class AssignStudentToRouteGetOffDTO : AssignStudentToRouteDTO
    {
        /// <summary>
        /// Same pattern: assignments are discarded and reads always give GET_OFF.
        /// </summary>
        public override EDirection Direction { get => EDirection.GET_OFF; set => value = EDirection.GET_OFF; }
        public GetOffRouteDTO GetOffRoute { get; set; }
    }
    public abstract class BaseRouteDTO
    {
        public int RouteId { get; set; }
        public LocationDTO Location { get; set; }
    }

    public class GetOnRouteDTO : BaseRouteDTO
    {
    }

    public class GetOffRouteDTO : BaseRouteDTO
    {
        /// <summary>
        /// Only the get-off part has parent ids; GetOnRouteDTO adds nothing beyond RouteId and
        /// Location.
        /// </summary>
        public int[] ParentIds { get; set; }
    }
}
