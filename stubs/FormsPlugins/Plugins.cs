// Stand-ins for the Forms halves of the Xamarin plugins the app calls: Plugin.Media (photo gallery),
// Plugin.Contacts (phone book, iOS path), Plugin.Connectivity, Plugin.Permissions and Refractored's
// FloatingActionButton. What they reach on a phone belongs to the device: it sets each Current
// (stubs/Android plugs itself in at Forms.Init).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        Small
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        readonly Func<Stream> open;

        public MediaFile(Func<Stream> open)
        {
            this.open = open;
        }

        public Stream GetStream() => open();
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Abstractions.IMedia Current { get; set; }
    }
}

namespace Plugin.Contacts.Abstractions
{
    public class Phone
    {
        public string Number { get; set; }
    }

    public class Contact
    {
        public string DisplayName { get; set; }
        public List<Phone> Phones { get; set; }
    }

    public interface IContacts
    {
        bool PreferContactAggregation { get; set; }
        IQueryable<Contact> Contacts { get; }
    }
}

namespace Plugin.Contacts
{
    public static class CrossContacts
    {
        public static Abstractions.IContacts Current { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Contacts
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static Abstractions.IPermissions Current { get; set; }
    }
}

namespace Refractored.FabControl
{
    public class FloatingActionButtonView : View
    {
        public string ImageName { get; set; }
        public Color ColorNormal { get; set; }
        public Color ColorPressed { get; set; }

        public event EventHandler Clicked;

        /// <summary>
        /// A tap on the button.
        /// </summary>
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }
}
