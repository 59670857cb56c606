using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A trusted person as a row with a switch; the switch is off for people who may always pick up.
    /// </summary>
    public class ModifiedTrustedPersonDTO : TrustedPersonDTO
    {
        public bool IsSwitchEnabled { get; set; }
    }
}
