/*
 * Outcome of a schedule change request: its id, a status and a message.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ChangeStudentVoyageScheduleResponseDTO
    {
        public int Id { get; set; }
        public EStatus Status { get; set; }
        public string Message { get; set; }
    }
}
