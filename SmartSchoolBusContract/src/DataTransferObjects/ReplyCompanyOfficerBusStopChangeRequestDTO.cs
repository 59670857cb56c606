/*
 * Approves or rejects a change request identified by its id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ReplyCompanyOfficerBusStopChangeRequestDTO
    {
        public int RepliedChangeRequestId { get; set; }
        public bool IsApproved { get; set; }
    }
}
