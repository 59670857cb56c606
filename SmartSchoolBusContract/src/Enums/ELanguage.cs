/*
 * Holds string constants for cultures, language tags, image MIME types and user role names. It
 * also provides validators for language tags and MIME types.
 */
namespace SmartSchoolBus.Contract.Enums
{
    public class ECulture
    {
        /// <summary>
        /// Culture codes are numeric strings, not culture tags like the ones in ELanguage.
        /// </summary>
        public static string TR => "1";
        public static string ENG => "2";
    }

    public class ELanguage
    {
        public static string TR => "tr-TR";
        public static string EN => "en-US";
        public static string FR => "fr-FR";

        public static bool IsValid(string language)
        {
            // Null, empty and whitespace-only input fails before any comparison.
            if (string.IsNullOrEmpty(language) || string.IsNullOrWhiteSpace(language))
            {
                return false;
            }
            // The comparison is exact and case-sensitive, so "en-US" passes and "en-us" fails.
            if (language != TR && language != FR && language != EN)
            {
                return false;
            }

            return true;
        }
    }

    public class EMimeType
    {
        public const string JPG = "image/jpeg";
        public const string PNG = "image/png";

        public static bool IsValid(string mimeType)
        {
            if (string.IsNullOrEmpty(mimeType))
            {
                return false;
            }
            // Equals here is ordinal and case-sensitive, so "image/JPEG" or "image/jpg" returns
            // false.
            return mimeType.Equals(JPG) || mimeType.Equals(PNG);
        }
    }

    public class EuserRole
    {
        public const string ANONYMOUS = "ANONYMOUS";
        public const string SYSADMIN = "SYSADMIN";
        public const string COMPANY_OFFICER = "CompanyOfficer";
        public const string HOSTESS = "Hostess";
        public const string SERVICE_BUS_DRIVER = "ServiceBusDriver";
        public const string SCHOOL_STAFF = "SchoolStaff";
        public const string STUDENT = "Student";
        public const string PARENT = "Parent";
    }
}
