/*
 * One change request as a reader sees it: text, sender username, read flag and approval status.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ChangeRequestDTO
    {
        public string Context { get; set; }
        public string Title { get; set; }
        public string SenderUsername { get; set; }
        public bool DidRead { get; set; }
        public EApprovementStatus Status { get; set; }
    }
}
