namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A driver to save.
    /// </summary>
    public class SaveDriverDTO
    {
    }
}
