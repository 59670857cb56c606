namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A service bus to save.
    /// </summary>
    public class SaveServiceBusDTO
    {
    }
}
