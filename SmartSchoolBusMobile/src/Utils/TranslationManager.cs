/*
 * Fetches the AppResources string for key in the given culture; ResourceManager yields null if the
 * key is missing.
 */
using System.Globalization;
using SmartSchoolBusMobile.Resx;

namespace SmartSchoolBusMobile.Utils
{
    public static class TranslationManager
    {
        public static string Translate(string key, CultureInfo cultureInfo)
        {

            return AppResources.ResourceManager.GetString(key, cultureInfo);
        }
    }
}
