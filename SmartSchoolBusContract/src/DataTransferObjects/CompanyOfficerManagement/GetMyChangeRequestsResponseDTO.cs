/*
 * One row of a change-request list: its id, request kind, date and approval status.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetMyChangeRequestsResponseDTO
    {
        public int Id { get; set; }
        public EChangeRequest Type { get; set; }
        public System.DateTime Date { get; set; }
        public EApprovementStatus Status { get; set; }
    }
}
