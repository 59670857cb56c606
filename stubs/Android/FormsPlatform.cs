// Stands in for Xamarin.Forms.Platform.Android, the Forms platform of an Android phone:
// Xamarin.Forms.Forms (Init, Context), ExportRendererAttribute, FormsAppCompatActivity and the
// renderer base classes, with Forms' platform services run headless on the device's main thread.
// Application.Properties are kept in the device's data folder.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SmartSchoolBus.Device;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        static bool initialized;

        public static global::Android.Content.Context Context { get; private set; }

        /// <summary>
        /// Each activity calls this; the first call sets up Forms for the process.
        /// </summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (initialized)
            {
                return;
            }
            initialized = true;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            DevicePlugins.Install();
            Ui.Current = new Ui();
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Activities.MainThread.IsCurrent;

        /// <summary>
        /// Always Light in this stub, whereas Forms on Android reads the night mode of the
        /// activity's configuration and can give Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            Activities.MainThread.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new DeviceTicker();
        }

        /// <summary>
        /// The assemblies of this phone's app: those loaded in the device's load context.
        /// </summary>
        public System.Reflection.Assembly[] GetAssemblies()
        {
            var context = AssemblyLoadContext.GetLoadContext(typeof(AndroidPlatformServices).Assembly);
            // Filtered to one load context here; Forms on Android returns every assembly of the
            // current AppDomain.
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => AssemblyLoadContext.GetLoadContext(a) == context).ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Android's text sizes in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                // The response status is not checked in this stub, so an error page's body comes
                // back as the stream; Forms on Android logs a warning and returns null for an
                // unsuccessful status.
                var response = await client.GetAsync(uri, cancellationToken);
                return await response.Content.ReadAsStreamAsync();
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage();
        }

        /// <summary>
        /// Another app (the browser, maps) opens the URI: a device event on the screen.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            DeviceState.Current.Event("opened " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Activities.MainThread.StartTimer(interval, callback);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Nothing is laid out here: views have no size of their own.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Always zero by zero in this stub, whereas Forms on Android measures the element's
            // native view against the two constraints.
            return new SizeRequest(new Size(0, 0));
        }
    }

    /// <summary>
    /// The app's private files (Forms keeps its image cache there): the device folder's files/.
    /// </summary>
    sealed class AppStorage : IIsolatedStorageFile
    {
        readonly string root = Path.Combine(DeviceState.Current.Folder, "files");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Path.Combine(root, path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(root, path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return OpenFileAsync(path, mode, access, FileShare.Read);
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(root);
            return Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }
    }

    /// <summary>
    /// Animations are off on this device, as with Android's "remove animations": they end at once.
    /// </summary>
    sealed class DeviceTicker : Ticker
    {
        /// <summary>
        /// Fixed to false here; Forms on Android reads the system's animator duration scale and is
        /// enabled unless it is zero.
        /// </summary>
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>
    /// A 1080x1920 phone at 420 dpi.
    /// </summary>
    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        /// <summary>
        /// Derived from the fixed pixel size and scale, not read from display metrics: 1080 / 2.625
        /// ≈ 411.4 by 1920 / 2.625 ≈ 731.4.
        /// </summary>
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // An empty dictionary in this stub, so Device.Styles keys such as the title and body
            // styles resolve to nothing; Forms on Android fills them from the platform's text
            // appearances.
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Keeps Application.Properties in properties.json in the device's data folder, each value with
    /// its type, so strings, bools and numbers come back as they went in.
    /// </summary>
    sealed class PropertiesDeserializer : IDeserializer
    {
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            var file = DeviceState.Current.PropertiesFile;
            if (File.Exists(file))
            {
                var stored = JsonConvert.DeserializeObject<Dictionary<string, StoredValue>>(File.ReadAllText(file));
                foreach (var entry in stored)
                {
                    properties[entry.Key] = entry.Value.Type == null ? null : entry.Value.Value.ToObject(Type.GetType(entry.Value.Type, true));
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var stored = properties.ToDictionary(entry => entry.Key, entry => new StoredValue
            {
                Type = entry.Value == null ? null : entry.Value.GetType().FullName + ", " + entry.Value.GetType().Assembly.GetName().Name,
                Value = entry.Value == null ? null : JToken.FromObject(entry.Value)
            });
            DeviceState.WriteFile(DeviceState.Current.PropertiesFile, JsonConvert.SerializeObject(stored, Formatting.Indented));
            return Task.CompletedTask;
        }

        sealed class StoredValue
        {
            public string Type { get; set; }
            public JToken Value { get; set; }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    /// <summary>
    /// What the device knows of a renderer: it is given the element it draws.
    /// </summary>
    internal interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        protected global::Android.Content.Context Context => Forms.Context;

        VisualElement IVisualElementRenderer.Element => Element;

        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
                oldElement.FocusChangeRequested -= OnFocusChangeRequested;
            }
            Element = (TView)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Element.FocusChangeRequested += OnFocusChangeRequested;
            }
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            Ui.Current.SetFocus(Element, e.Focus, Control);
            e.Result = true;
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new FormsEditText(Context));
            }
            base.OnElementChanged(e);
        }
    }

    /// <summary>
    /// The activity that hosts a Forms application: what it shows is followed by the device's Ui.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        bool started;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        internal Application Application { get; private set; }

        public void LoadApplication(Application application)
        {
            Application = application;
            Application.Current = application;
            Ui.Current.Sync();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (Application == null)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Application.SendStart();
            }
            else
            {
                Application.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            Application?.SendSleep();
        }
    }
}
