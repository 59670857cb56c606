/*
 * Main Android activity: it initializes Xamarin.Forms, maps and UI plugins, exposes its Resources
 * and a TextView as statics for the map renderers' marker drawing, and sets up OneSignal push
 * notifications. Opening a notification stores its parameters in the default shared preferences;
 * OnCreate reads them to start App in notification mode or not, and OnResume then resets them.
 * OnPause and OnResume keep OnBackground current so a foreground notification shows an alert. Push
 * ids reach shared code through MessagingCenter.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Plugin.CurrentActivity;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace SmartSchoolBusMobile.Droid
{
    /// <summary>
    /// Portrait only; the listed configuration changes do not recreate the activity.
    /// </summary>
    [Activity(Label = "KidsBus",
        Icon = "@drawable/ic_launcher",
        Theme = "@style/MainTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        MainLauncher = false,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static Resources resources { get; set; }
        /// <summary>
        /// Shared by both map renderers' CombineTextAndBitmap, which change its text, size and
        /// paint color on each call.
        /// </summary>
        public static TextView tV { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            InitializeUI();

            Forms.Init(this, bundle);

            Xamarin.FormsMaps.Init(this, bundle);

            CrossCurrentActivity.Current.Init(this, bundle);

            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            Lottie.Forms.Droid.AnimationViewRenderer.Init();

            // Assigned, like resources below, before LoadApplication builds pages whose map
            // renderers read them.
            tV = new TextView(this);

            resources = Resources;

            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").InFocusDisplaying(OSInFocusDisplayOption.Notification).HandleNotificationReceived(HandleNotificationReceived).HandleNotificationOpened(HandleNotificationOpened).EndInit();
            string strNotification = "";
            ObservableCollection<string> observableCollectionNotification = new ObservableCollection<string>();
            ObservableCollection<string> observableCollectionError = new ObservableCollection<string>();

            launchIntent = Intent;

            // Collects the string value of each non-null extra key; GetString gives null for
            // extras that are not strings.
            if (launchIntent.Extras != null)
            {
                foreach (var key in launchIntent.Extras.KeySet())
                {
                    if (key != null)
                    {
                        strNotification = launchIntent.Extras.GetString(key);
                        observableCollectionNotification.Add(strNotification);
                    }
                }
            }

            var prefManager = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this);
            // Only the exact string "true" starts App in notification mode; missing keys fall back
            // to "false", parameter "0", type "1" and an empty message id.
            string isNotificationReceivedValue = prefManager.GetString("is_notification_received", "false");
            string noticeParam = prefManager.GetString("notification_parameter", "0");
            string noticeType = prefManager.GetString("notification_type", "1");
            string noticeMessageId = prefManager.GetString("notification_messageId", "");
            if (isNotificationReceivedValue == "true")
            {
                LoadApplication(new App(true, noticeParam, noticeType, noticeMessageId));
            }
            else
            {
                LoadApplication(new App(false, noticeParam, noticeType, noticeMessageId));
            }

            OneSignal.Current.IdsAvailable(IdsAvailable);
        }

        private string PushNotificationIdentifier = string.Empty;
        private string PushToken = string.Empty;
        /// <summary>
        /// True between OnPause and OnResume; decides whether HandleNotificationReceived shows an
        /// alert.
        /// </summary>
        protected static bool OnBackground = false;
        /// <summary>
        /// Marks launchIntent, translates "OK" for the current UI culture and, only in the
        /// foreground, awaits an alert with the notification body. RefreshContent is sent after the
        /// alert is dismissed, or at once in the background.
        /// </summary>
        private async static void HandleNotificationReceived(OSNotification notification)
        {
            var body = notification.payload.body;
            launchIntent.PutExtra("Key", "true");

            CultureInfo culture = new CultureInfo(CultureInfo.CurrentUICulture.ToString());
            var ok = TranslationManager.Translate("OK", culture);

            if (!OnBackground)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", body, ok);
            }

            MessagingCenter.Send<string, bool>("RefreshFromNotification", "RefreshContent", true);

        }

        private void IdsAvailable(string userID, string pushToken)
        {
            PushNotificationIdentifier = userID;
            PushToken = pushToken;

            // A fresh random GUID on every call serves as the device identifier, sent with the
            // OneSignal user id and "Android".
            string id = Guid.NewGuid().ToString();
            SendNotificationInfoToPortable(id, PushNotificationIdentifier, "Android");
        }

        /// <summary>
        /// Receivers subscribe with Subscribe&lt;string, NotificationIdentifierObject&gt; to
        /// "HandleNotification"; the sender is the string "Notification".
        /// </summary>
        public void SendNotificationInfoToPortable(string deviceID, string pushNotificationID, string os)
        {
            MessagingCenter.Send<string, NotificationIdentifierObject>("Notification", "HandleNotification", new NotificationIdentifierObject() { DeviceIdentifier = deviceID, PushNotificationIdentifier = pushNotificationID, OS = os });
        }
        public static bool launchedFromNotification = false;
        /// <summary>
        /// Static so the static notification handlers can mark it; OnCreate replaces it with the
        /// activity's launch intent.
        /// </summary>
        public static Intent launchIntent = new Intent();
        /// <summary>
        /// Reads the notification's additional data, where each missing key gives null, and stores
        /// Param, MessageId and Type with the received flag in the default shared preferences. An
        /// OnCreate that runs after this reads them before OnResume clears them.
        /// </summary>
        private static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            var payload = result.notification.payload;
            var additionalData = payload.additionalData;
            var id = additionalData?.GetValueOrDefault("Id");
            var type = additionalData?.GetValueOrDefault("Type");
            var messageBody = additionalData?.GetValueOrDefault("Body");
            var messageTitle = additionalData?.GetValueOrDefault("Title");
            var param = additionalData?.GetValueOrDefault("Param");
            var messageId = additionalData?.GetValueOrDefault("MessageId");

            string messageContent = payload.body;
            string actionId = result.action.actionID;

            _ = string.Concat("GameControllerExample:HandleNotificationOpened: ", messageContent);
            _ = string.Concat("Notification opened with text: ", messageContent);

            if (additionalData != null && additionalData.ContainsKey("discount"))
            {
                string giftValue = (string)additionalData["discount"];
            }

            if (actionId != null)
            {
                _ = string.Concat("Pressed ButtonId: ", actionId);
            }

            launchIntent.PutExtra("Key", "true");
            var prefManager = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            var editor = prefManager.Edit();
            editor.PutString("is_notification_received", "true");
            // A missing Param, MessageId or Type puts null, which removes the key, so OnCreate
            // reads its default.
            editor.PutString("notification_parameter", param?.ToString());
            editor.PutString("notification_messageId", messageId?.ToString());
            editor.PutString("notification_type", type?.ToString());
            editor.Apply();
        }
        /// <summary>
        /// Clears UI flags, then on Lollipop and later fits system windows, sets the Forms
        /// activity's private _statusBarHeight to 0 through reflection when that field exists, and
        /// colors the status bar with colorPrimary. Any exception is swallowed, leaving the default
        /// layout.
        /// </summary>
        private void InitializeUI()
        {
            try
            {
                this.Window.DecorView.SystemUiVisibility = 0;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    Window.DecorView.SetFitsSystemWindows(true);
                    var statusBarHeightField = typeof(FormsAppCompatActivity).GetField("_statusBarHeight", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance);
                    if (statusBarHeightField != null)
                    {
                        statusBarHeightField.SetValue(this, 0);
                    }
                    this.Window.SetStatusBarColor(new global::Android.Graphics.Color(global::Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.colorPrimary)));

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards results to the Permissions plugin so its pending requests complete, then to the
        /// base activity.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Removes the stored notification data and writes "false" for the flag, so a later
        /// OnCreate without a newly opened notification starts App normally; also marks the
        /// activity as foreground.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            var prefManager = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this);
            var editor = prefManager.Edit();
            editor.Remove("is_notification_received");
            editor.Remove("notification_parameter");
            editor.Remove("notification_type");
            editor.Remove("notification_messageId");
            editor.PutString("is_notification_received", "false");
            editor.Apply();
            OnBackground = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            OnBackground = true;
        }
    }
}
