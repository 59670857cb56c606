namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    /// <summary>
    /// What an activated account is given to sign in with.
    /// </summary>
    public class AuthenticationInfoDTO
    {
    }
}
