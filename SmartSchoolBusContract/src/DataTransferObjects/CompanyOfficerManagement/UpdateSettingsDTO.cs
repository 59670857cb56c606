/*
 * Settings update with a new avatar and a password change given as the current and the new
 * password.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class UpdateSettingsDTO
    {
        public FileDTO Avatar { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
