namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// The signed-in parent's own information.
    /// </summary>
    public class GetParentInformationDTO : UserDTO
    {
    }
}
