namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A staff member of the company officer.
    /// </summary>
    public class GetCompanyOfficerStaffsDTO : CompanyOfficerStaffDTO
    {
    }
}
