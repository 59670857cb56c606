/*
 * Picks the app's .NET culture from the Android default locale and reads it back. SetLocale sets
 * both the current culture and the UI culture of the calling thread, so only code on that thread
 * sees them. GetCurrentCultureInfo rebuilds a culture from the UI culture's name.
 */
using Java.Util;
using SmartSchoolBusMobile.Localization;
using System.Globalization;
using System.Threading;

[assembly: Xamarin.Forms.Dependency(typeof(SmartSchoolBusMobile.Droid.DependencyService.Localize))]

namespace SmartSchoolBusMobile.Droid.DependencyService
{
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            // This builds a new culture from the name, so the short-date pattern set in SetLocale
            // is not on the returned object.
            return new CultureInfo(CultureInfo.CurrentUICulture.ToString());
        }

        public void SetLocale()
        {
            var locale = Java.Util.Locale.Default;
            string localeName = locale.ToString();

            CultureInfo culture;
            // These are substring checks on the Java locale string, with "tr" tried before "fr".
            // For example, "tr_TR" becomes the culture "tr-TR", and any locale that matches
            // neither falls back to "en-US".
            if (localeName.Contains("tr"))
            {
                culture = new System.Globalization.CultureInfo(locale.ToString().Replace("_", "-"));
                culture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }
            else if (localeName.Contains("fr"))
            {
                culture = new System.Globalization.CultureInfo("fr-FR");
                culture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }
            else
            {
                culture = new System.Globalization.CultureInfo("en-US");
                culture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }

            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
