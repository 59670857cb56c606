/*
 * Records a student handover: recipient parent id, other-recipient and local-delivery flags, and a
 * description that defaults to empty.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolSecurity
{
    public class DeliveredStudentDTO
    {
        public string Description { get; set; } = string.Empty;
        public int StudentId { get; set; }
        public int RecipientParentId { get; set; }
        public bool OtherRecipient { get; set; }
        public bool IsLocalStudentDeliver { get; set; }
    }
}
