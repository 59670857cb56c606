/*
 * Pairs a student voyage schedule with a parent id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class CompanyOfficerStudentVoyageScheduleDTO
    {   
        public int ParentId { get; set; }
        public StudentVoyageScheduleDTO StudentVoyageSchedule { get; set; }
    }
}
