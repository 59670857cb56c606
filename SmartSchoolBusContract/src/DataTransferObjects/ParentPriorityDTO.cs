using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ParentPriorityDTO
    {
        // In this way, school security can see who is able to do what

        public int RelationId { get; set; }
        /// <summary>
        /// Nullable flags keep null distinct from false; consumers decide what null means.
        /// </summary>
        public bool? CanChangeAuthorization { get; set; }
        public bool? CanPickAtNight { get; set; }
        public bool? CanGiveInMorning { get; set; }
        public bool? CanChangeVoyagePlan { get; set; }
        public bool? CanChangeOffDay { get; set; }
        public bool? CanChangeStudentParentOnSchedule { get; set; }
    }
}
