using System;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    // This DTO is returned in the school security process. Instead of returning NumberOfParents, it returns the parents because company officer can send multiple parent for the same schedule 
    // It combines the chaning schedules 
    public class StudentVoyageScheduleSummaryDTO
    {
        /// <summary>
        /// One day's view of both directions; either side stays null unless set.
        /// </summary>
        public DateTime Date { get; set; }
        public GetOnStudentVoyageScheduleDTO GetOnStudentVoyageSchedule { get; set; }
        public GetOffStudentVoyageScheduleDTO GetOffStudentVoyageSchedule { get; set; }
    }
}
