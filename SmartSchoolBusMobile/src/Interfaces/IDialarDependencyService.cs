namespace SmartSchoolBusMobile.Interfaces
{
    /// <summary>
    /// Places a phone call; the platform implements it.
    /// </summary>
    public interface IDialarDependencyService
    {
        void MakeCall(string PhoneNumber);
    }
}
