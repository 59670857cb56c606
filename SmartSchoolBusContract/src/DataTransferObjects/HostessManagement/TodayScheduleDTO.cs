/*
 * Today's trip in one direction for a bus, with flags for whether it has started and finished.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    public class TodayScheduleDTO
    {
        public EDirection Direction { get; set; }
        public bool IsStarted { get; set; }
        public bool IsFinished { get; set; }
        public int SchoolBusId { get; set; }
    }
}
