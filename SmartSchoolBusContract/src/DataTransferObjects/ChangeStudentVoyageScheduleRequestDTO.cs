/*
 * Asks to change a student's voyage schedule on a date: change kind, direction, bus station and
 * the parent ids involved.
 */
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ChangeStudentVoyageScheduleRequestDTO
    {
        public EScheduleChangeRequest Type { get; set; }
        public EDirection Direction { get; set; }
        public BusStationDTO BusStation { get; set; }
        public int[] ParentIds { get; set; }
        public int StudentId { get; set; }
        public DateTime Date { get; set; }
    }
}
