/*
 * SchoolDTO variant that hides WebSite and Logo with new members; code that holds it as a
 * SchoolDTO reads the base properties instead.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement;
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagementOfficer
{
    public class GetCompanyOfficerStaffSchoolDTO : SchoolDTO
    {
        public new string WebSite { get; set; }
        public new FileDTO Logo { get; set; }
    }
}
