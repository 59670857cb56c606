namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A password change.
    /// </summary>
    public class UpdatePasswordDTO
    {
    }
}
