/*
 * Cancels a student's voyage schedule, with a free-text explanation.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class CancelStudentVoyageScheduleDTO
    {
        public int StudentId { get; set; }
        public string Explanation { get; set; }
    }
}
