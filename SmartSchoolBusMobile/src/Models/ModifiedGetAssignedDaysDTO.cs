using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A day the parent is named receiver, with the day as text.
    /// </summary>
    public class ModifiedGetAssignedDaysDTO : GetAssignedDaysDTO
    {
        public string DateString { get; set; }
    }
}
