/*
 * Full view of one change request: who it concerns and who made it, the receiver's contact
 * details, the requested and offered address and location, the status and the dates.
 * ChildChangeRequest nests another detail of the same type, so linked requests can form a chain.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class GetChangeRequestDetailResponseDTO
    {
        public int ChangeRequestId { get; set; }
        public EChangeRequest Type { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public string Description { get; set; }
        public string RequestedAddress { get; set; }
        public string OfferedAddress { get; set; }
        public LocationDTO OfferedLocation { get; set; }
        public LocationDTO RequestedLocation { get; set; }
        public GetChangeRequestDetailResponseDTO ChildChangeRequest { get; set; }
        /// <summary>
        /// Nullable, unlike the status in the list rows, so a detail may carry no status at all.
        /// </summary>
        public EApprovementStatus? Status { get; set; }
        public string Title { get; set; }
        public string Context { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime RequestedDate { get; set; }
        public string CreatedByName { get; set; }
        public string StudentName { get; set; }
    }
}
