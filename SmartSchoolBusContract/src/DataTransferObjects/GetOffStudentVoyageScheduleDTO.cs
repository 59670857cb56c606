using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    //EDirection cannot be set in here, DTO is not design for the one instance and thus inheritance is used  
    public class GetOffStudentVoyageScheduleDTO : StudentVoyageScheduleBaseDTO
    {
        public override EDirection Direction { get => EDirection.GET_OFF; set { } }
        /// <summary>
        /// Only the get-off schedule carries parents; the get-on one has none.
        /// </summary>
        public ParentDTO[] StudentParents { get; set; }
    }
}
