/*
 * A dated schedule entry with an optional direction and frequency. A null Direction or Frequency
 * means none was given, and FrequencyEvery defaults to 0.
 */
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class ScheduleItem
    {
        public int Id { get; set; }
        public EDirection? Direction { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public EFrequency? Frequency { get; set; }
        public int FrequencyEvery { get; set; }
        public string FrequencyEveryOn { get; set; }

        private bool Delete;
    }
}
