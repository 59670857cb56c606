/*
 * Records a student's hand-over from a school bus: which parent received the student, where, the
 * delivery type and the bus id.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    public class DeliveredStudentDTO
    {
        public int StudentId { get; set; }
        public int RecipientParentId { get; set; }
        public LocationDTO Location { get; set; }
        public EDeliveryType Type { get; set; }
        public int SchoolBusId { get; set; }
        public bool IsChecked { get; set; }
    }
}
