// Stands in for the OneSignal SDK (Com.OneSignal, Com.OneSignal.Abstractions) and for the Android
// halves of the plugins the app uses: Plugin.CurrentActivity, Plugin.Permissions'
// PermissionsImplementation, ImageCircle's and Lottie's renderers, and the device's answers to
// Plugin.Connectivity and Plugin.Media (the Forms halves are in stubs/FormsPlugins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;
using SmartSchoolBus.Device;

namespace Com.OneSignal.Abstractions
{
    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public class OSNotificationPayload
    {
        public string title;
        public string body;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationAction
    {
        public string actionID;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
        public OSNotificationAction action;
    }

    public interface IOneSignal
    {
        OneSignalBuilder StartInit(string appID);
        void IdsAvailable(IdsAvailableCallback idsAvailable);
    }

    public sealed class OneSignalBuilder
    {
        readonly OneSignalDevice device;

        internal OneSignalBuilder(OneSignalDevice device)
        {
            this.device = device;
        }

        internal NotificationReceived Received { get; private set; }

        internal NotificationOpened Opened { get; private set; }

        public OneSignalBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            return this;
        }

        public OneSignalBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            Received = handler;
            return this;
        }

        public OneSignalBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            Opened = handler;
            return this;
        }

        public void EndInit()
        {
            device.EndInit(this);
        }
    }

    /// <summary>
    /// The SDK on this device: it keeps the app's handlers and hands them the pushes the user sends
    /// with the Launcher's push and tap-push commands.
    /// </summary>
    internal sealed class OneSignalDevice : IOneSignal
    {
        NotificationReceived received;
        NotificationOpened opened;
        OSNotificationOpenedResult pendingOpen;

        /// <summary>
        /// The activity that set the SDK up: a tapped notification opens a new one of it.
        /// </summary>
        internal Type HostActivity { get; private set; }

        public OneSignalBuilder StartInit(string appID)
        {
            HostActivity = Activities.Creating?.GetType();
            return new OneSignalBuilder(this);
        }

        public void IdsAvailable(IdsAvailableCallback idsAvailable)
        {
            var ids = DeviceState.Current.OneSignalIds();
            Activities.MainThread.Post(() => idsAvailable(ids.PlayerId, ids.PushToken));
        }

        internal void EndInit(OneSignalBuilder builder)
        {
            received = builder.Received;
            opened = builder.Opened;
            if (pendingOpen != null && opened != null)
            {
                var result = pendingOpen;
                pendingOpen = null;
                opened(result);
            }
        }

        /// <summary>
        /// A push arrives: it shows in the notification tray and the app's handler gets it.
        /// </summary>
        internal void Receive(OSNotificationPayload payload)
        {
            DeviceState.Current.Event("notification: " + payload.body);
            received?.Invoke(new OSNotification { payload = payload });
        }

        /// <summary>
        /// The user taps a notification: Android starts a new host activity, whose EndInit hands the
        /// tap to the opened handler.
        /// </summary>
        internal void Open(OSNotificationPayload payload)
        {
            pendingOpen = new OSNotificationOpenedResult
            {
                notification = new OSNotification { payload = payload },
                action = new OSNotificationAction()
            };
            var host = HostActivity ?? Activities.LauncherActivity;
            Activities.Start(global::Android.App.Application.Context, new global::Android.Content.Intent(global::Android.App.Application.Context, host));
        }
    }
}

namespace Com.OneSignal
{
    public static class OneSignal
    {
        static readonly OneSignalDevice device = new OneSignalDevice();

        public static IOneSignal Current => device;

        internal static OneSignalDevice Device => device;
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        /// <summary>
        /// The device itself knows the activity in front; nothing to keep here.
        /// </summary>
        sealed class CurrentActivity : ICurrentActivity
        {
            public void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
            {
            }
        }
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    /// <summary>
    /// The device grants the permissions the app's manifest declares (READ_CONTACTS).
    /// </summary>
    public sealed class PermissionsImplementation : IPermissions
    {
        PermissionsImplementation()
        {
        }

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                results[permission] = PermissionStatus.Granted;
                DeviceState.Current.Event("permission " + permission + " granted");
            }
            return Task.FromResult(results);
        }

        public bool OpenAppSettings()
        {
            DeviceState.Current.Event("app settings opened");
            return true;
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace Lottie.Forms.Droid
{
    public static class AnimationViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace SmartSchoolBus.Device
{
    /// <summary>
    /// Plugs the device into the Forms halves of the plugins, as each plugin's Android half does.
    /// </summary>
    internal static class DevicePlugins
    {
        public static void Install()
        {
            Plugin.Connectivity.CrossConnectivity.Current = new Connectivity();
            Plugin.Media.CrossMedia.Current = new Gallery();
            Plugin.Permissions.CrossPermissions.Current = Plugin.Permissions.PermissionsImplementation.Current;
        }

        sealed class Connectivity : Plugin.Connectivity.IConnectivity
        {
            public bool IsConnected => DeviceState.Current.IsConnected;
        }

        /// <summary>
        /// The photo gallery: the user picks its one photo.
        /// </summary>
        sealed class Gallery : Plugin.Media.Abstractions.IMedia
        {
            public bool IsPickPhotoSupported => true;

            public Task<Plugin.Media.Abstractions.MediaFile> PickPhotoAsync(Plugin.Media.Abstractions.PickMediaOptions options = null)
            {
                var photo = DeviceState.Current.GalleryPhoto;
                DeviceState.Current.Event("photo picked: " + Path.GetFileName(photo));
                return Task.FromResult(new Plugin.Media.Abstractions.MediaFile(() => File.OpenRead(photo)));
            }
        }
    }
}
