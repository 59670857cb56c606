/*
 * Schedule whose Direction always reads BOTH; the empty setter ignores assignments.
 */
using SmartSchoolBus.Contract.Enums;


namespace SmartSchoolBus.Contract.DataTransferObjects
{
    internal class BothStudentVoyageScheduleDTO : StudentVoyageScheduleBaseDTO
    {
        public override EDirection Direction { get => EDirection.BOTH; set { } }
    }
}
