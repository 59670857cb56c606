namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// A school bus of a service company.
    /// </summary>
    public class ServiceBusDTO
    {
    }
}
