/*
 * Full view of one change request: its type, the receiver's and creator's names and phones, the
 * student name, a title and text, and the creation and requested dates.
 */
using System;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff
{
    public class GetChangeRequestDetailResponseDTO
    {
        public int ChangeRequestId { get; set; }
        public EChangeRequest Type { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public string StudentName { get; set; }
        public string CreatedByName { get; set; }
        public string CreatedByPhoneNumber { get; set; }
        /// <summary>
        /// Nullable, so a request can come back with no approval status.
        /// </summary>
        public EApprovementStatus? Status { get; set; }
        public string Title { get; set; }
        public string Context { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime RequestedDate { get; set; }

    }
}
