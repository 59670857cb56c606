/*
 * List row for a student's change requests: id, request type, approval status, title and context
 * text, plus the creation date and the date the change is requested for.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class GetMyStudentChangeRequestResponseDTO
    {
        public int Id { get; set; }
        public DateTime CreatedOn { get; set; }
        public EChangeRequest Type { get; set; }
        public EApprovementStatus Status { get; set; }
        public string Title { get; set; }
        public DateTime RequestedDate { get; set; }
        public string Context { get; set; }
    }
}
