using System.Globalization;

namespace SmartSchoolBusMobile.Localization
{
    /// <summary>
    /// The device's language; the platform implements it.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale();
    }
}
