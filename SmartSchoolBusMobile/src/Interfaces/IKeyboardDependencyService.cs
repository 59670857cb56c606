namespace SmartSchoolBusMobile.Interfaces
{
    /// <summary>
    /// Shows and hides the soft keyboard; the platform implements it.
    /// </summary>
    public interface IKeyboardDependencyService
    {
        void ShowKeyboard();
        void DisappearKeyboard();
    }
}
