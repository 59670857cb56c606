namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// An existing route with its new values.
    /// </summary>
    public class UpdateRouteDTO : AddNewRouteDTO
    {
    }
}
