namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    /// <summary>
    /// Someone who receives a student from the bus.
    /// </summary>
    public class ReceiverDTO
    {
    }
}
