namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A student who gets on or off at a stop.
    /// </summary>
    public class StudentStop : StudentOnRouteResponseDTO
    {
    }
}
