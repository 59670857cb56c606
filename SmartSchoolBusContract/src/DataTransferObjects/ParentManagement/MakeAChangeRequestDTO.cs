namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    /// <summary>
    /// A change request a parent makes.
    /// </summary>
    public class MakeAChangeRequestDTO : CreateChangeRequestDTO
    {
    }
}
