/*
 * Checks a runtime permission through the Permissions plugin and returns a granted status at once.
 * A denied status on iOS skips the request and only offers to open the app's Settings page. Every
 * other case requests the permission and offers Settings if the request does not grant it. The
 * returned status is the one known before any Settings visit, so changes made there show up only
 * on the next call.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Utils
{
	public static class PermissionUtils
	{
		public static async Task<PermissionStatus> CheckPermissions(Permission permission)
		{
            var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (permissionStatus != PermissionStatus.Granted)
            {
                if (permissionStatus == PermissionStatus.Denied && Device.RuntimePlatform == Device.iOS)
                {
                    var title = $"{permission} Permission";
                    var question = $"To use this plugin the {permission} permission is required. Please go into Settings and turn on {permission} for the app.";
                    var positive = "Settings";
                    var negative = "Maybe Later";
                    // With no current Application or MainPage the chain yields null, and the
                    // method returns the status without showing anything.
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return permissionStatus;
                    var result = await task;
                    // A true result means the user tapped the Settings button.
                    if (result)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return permissionStatus;
                }

                var permissionRequestResult = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                // If the plugin's result has no entry for this permission, the status from the
                // initial check is returned unchanged.
                if (!permissionRequestResult.ContainsKey(permission))
                    return permissionStatus;

                permissionStatus = permissionRequestResult[permission];

                if (permissionRequestResult[permission] != PermissionStatus.Granted)
                {
                    permissionStatus = permissionRequestResult[permission];

                    var title = $"{permission} Permission";
                    var question = $"To use the plugin the {permission} permission is required.";
                    var positive = "Settings";
                    var negative = "Maybe Later";
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return permissionStatus;
                    var result = await task;
                    if (result)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return permissionStatus;
                }
            }

            return permissionStatus;
        }
	}
}
