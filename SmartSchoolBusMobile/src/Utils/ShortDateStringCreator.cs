/*
 * Formats a stored date as a short string. Any culture name containing "tr", such as tr-TR, gets
 * day/month/year; other cultures use their own short pattern.
 */
using Xamarin.Forms;
using SmartSchoolBusMobile.Localization;
using System;

namespace SmartSchoolBusMobile.Utils
{
    public class ShortDateStringCreator
    {
        private DateTime date;
        public ShortDateStringCreator(DateTime date)
        {
            this.date = date;
        }

        public string CreateShortDateString()
        {
            string shortPattern;
            var cultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            if (cultureInfo.Name.Contains("tr"))
                shortPattern = "dd/MM/yyyy";
            else
                shortPattern = cultureInfo.DateTimeFormat.ShortDatePattern;
            // The '/' in the pattern becomes the current thread culture's date separator, which
            // may differ from the culture read above.
            return date.ToString(shortPattern);
        }
    }
}
