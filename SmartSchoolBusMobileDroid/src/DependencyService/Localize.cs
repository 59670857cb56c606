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
            var ci = Java.Util.Locale.Default;
            string str = ci.ToString();

            CultureInfo sci;
            if (str.Contains("tr"))
            {
                // Java locale strings use an underscore and .NET culture names a hyphen: tr_TR
                // becomes tr-TR.
                sci = new System.Globalization.CultureInfo(ci.ToString().Replace("_", "-"));
                sci.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }
            else if (str.Contains("fr"))
            {
                sci = new System.Globalization.CultureInfo("fr-FR");
                sci.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }
            else
            {
                sci = new System.Globalization.CultureInfo("en-US");
                sci.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }

            // Every branch forces month/day/four-digit-year short dates, for the calling thread
            // only.
            Thread.CurrentThread.CurrentCulture = sci;
            Thread.CurrentThread.CurrentUICulture = sci;
        }
    }
}
