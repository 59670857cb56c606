/*
 * Wraps the Xamarin.Forms application property dictionary as a key-value store, with fixed string
 * key names for session and device data. SetProperty writes values, GetProperty reads them back as
 * plain objects, and RemoveProperties clears every entry and starts persisting the emptied
 * dictionary.
 */
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Utils   
{
    public class InDevicePropertyManager
    {
        public static string ACCESS_TOKEN = "access_token";
        public static string IS_REGISTERED = "is_registered";
        public static string IS_LOGINED = "is_logined";
        public static string PIN = "pin";
        public static string NAME = "username";
        public static string PROFILEPIC = "profile_pic";
        public static string PROFILEPICTUREMIMETYPE = "profilePicture_mimeType";
        public static string PUSHNOTIFICATION_IDENTIFIER = "pushNotification_identifier";
        public static string DEVICE_IDENTIFIER = "device_identifier";
        public static string OS = "operating_system";
        public static string LAUNCH_FROM_NOTIFICATION = "launch_from_notification";
        public static string ID = "id";

        public static void SetProperty<T>(string propertyName, T propertyValue)
        {
            // The indexer adds or overwrites, so a repeated key keeps the last value, and nothing
            // is saved to storage here.
            Application.Current.Properties[propertyName] = propertyValue;
        }

        public static object GetProperty(string propertyName)
        {
            // A missing key returns null instead of the dictionary's KeyNotFoundException, and
            // callers must cast the result.
            if (Application.Current.Properties.ContainsKey(propertyName))
                return Application.Current.Properties[propertyName];
            return null;

        }

        public static void RemoveProperties()
        {
            Application.Current.Properties.Clear();
            // The save task is not awaited, so the method returns before the cleared state is
            // written.
            Application.Current.SavePropertiesAsync();
        }

    }
}
