using SmartSchoolBusMobile.Localization;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile
{
    /// <summary>
    /// The app: follows the device's language, keeps the ids the platform reports for pushes, and
    /// opens the PIN page when a PIN is stored, else registration.
    /// </summary>
    public class App : Application
    {
        public App(bool isFromNotification, string notificationParam, string notificationType, string notificationMessageId)
        {
            DependencyService.Get<ILocalize>().SetLocale();

            MessagingCenter.Subscribe<string, NotificationIdentifierObject>(this, "HandleNotification", async (sender, identifiers) =>
            {
                Properties[InDevicePropertyManager.DEVICE_IDENTIFIER] = identifiers.DeviceIdentifier;
                Properties[InDevicePropertyManager.PUSHNOTIFICATION_IDENTIFIER] = identifiers.PushNotificationIdentifier;
                Properties[InDevicePropertyManager.OS] = identifiers.OS;
                await SavePropertiesAsync();
            });

            if (Properties.ContainsKey(InDevicePropertyManager.PIN))
            {
                MainPage = new NavigationPage(new LoginPage(isFromNotification, int.Parse(notificationParam), notificationType, notificationMessageId));
            }
            else
            {
                MainPage = new NavigationPage(new GetCodePage());
            }
        }
    }
}
