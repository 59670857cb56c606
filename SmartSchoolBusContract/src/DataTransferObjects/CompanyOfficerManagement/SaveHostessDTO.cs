namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A hostess to save.
    /// </summary>
    public class SaveHostessDTO
    {
    }
}
