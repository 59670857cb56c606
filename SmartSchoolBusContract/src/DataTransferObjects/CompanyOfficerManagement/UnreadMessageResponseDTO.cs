/*
 * Unread message totals: an overall count plus a per-school breakdown giving each school's id,
 * name and unread count.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class UnreadMessageResponseDTO
    {
        public int TotalUnreadMessages { get; set; }
        public UnreadMessageResponseSchoolDTO[] Schools { get; set; }
    }

    public class UnreadMessageResponseSchoolDTO
    {
        public int UnreadMessageCount { get; set; }
        public int SchoolId { get; set; }
        public string SchoolName { get; set; }
    }
}
