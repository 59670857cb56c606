/*
 * Reply to a bus-stop change request: approve or reject the location, or offer another location
 * and route; approval and rejection are separate flags.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class ReplyBusStopChangeRequestDTO
    {
        public int ChangeRequestId { get; set; }
        public bool LocationApproved { get; set; }
        public LocationDTO OfferedLocation { get; set; }
        public int OfferedRouteId { get; set; }
        public bool LocationRejected { get; set; }
    }
}
