/*
 * A list of change requests plus a separate unread count.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ChangeRequestBoxDTO
    {
        public ChangeRequestDTO[] ChangeRequests { get; set; }
        public int UnreadChangeRequestCount { get; set; }
    }
}
