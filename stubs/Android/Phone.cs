// The phone as a whole, for the Launcher and for tests: Phone.Start boots a device with its own data
// folder and starts the app from its launcher activity; Do carries out one user command and returns
// the screen. Each phone runs in a load context of its own, so every static of the app, of Forms and
// of this device is new for it, as in a new Android process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using Com.OneSignal;
using Com.OneSignal.Abstractions;

namespace SmartSchoolBus.Device
{
    public sealed class Phone : IDisposable
    {
        static int started;

        readonly Func<bool, string> screen;
        readonly Func<string, string> run;
        readonly Action stop;
        bool disposed;

        Phone(string deviceDir, Func<bool, string> screen, Func<string, string> run, Action stop)
        {
            DeviceDir = deviceDir;
            this.screen = screen;
            this.run = run;
            this.stop = stop;
        }

        /// <summary>
        /// The device's data folder: properties.json, shared_prefs.json, contacts.tsv, gallery/,
        /// onesignal.json.
        /// </summary>
        public string DeviceDir { get; }

        /// <summary>
        /// The screen as it is now, with the device events since the last screen.
        /// </summary>
        public string Screen => screen(true);

        /// <summary>
        /// Starts the app found beside this assembly (the one with an [Activity(MainLauncher = true)])
        /// on a device whose data folder is deviceDir (made if missing), and waits for its first screen.
        /// </summary>
        public static Phone Start(string deviceDir)
        {
            deviceDir = Path.GetFullPath(deviceDir ?? Path.Combine(Path.GetTempPath(), "SmartSchoolBusDevice"));
            var baseDir = AppContext.BaseDirectory;
            var app = FindApp(baseDir);
            var context = new DeviceLoadContext(baseDir, "phone " + Interlocked.Increment(ref started));
            using (context.EnterContextualReflection())
            {
                var device = context.LoadFromAssemblyName(typeof(Phone).Assembly.GetName());
                var boot = device.GetType(typeof(Engine).FullName).GetMethod(nameof(Engine.Boot), BindingFlags.Static | BindingFlags.Public);
                var parts = (Tuple<Func<bool, string>, Func<string, string>, Action>)boot.Invoke(null, new object[] { deviceDir, app });
                return new Phone(deviceDir, parts.Item1, parts.Item2, parts.Item3);
            }
        }

        /// <summary>
        /// Carries out one command as the user would, lets the app settle, and returns the screen; a
        /// command that cannot be done puts a line starting with "! " above it.
        /// </summary>
        public string Do(string command)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(Phone));
            }
            return run(command);
        }

        /// <summary>
        /// Waits until the screen shows the text, at most the given seconds.
        /// </summary>
        public string Wait(string text, int seconds = 15)
        {
            return Do("wait " + seconds + " " + text);
        }

        /// <summary>
        /// The user leaves the app (OnPause) and the device is switched off.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                stop();
            }
        }

        /// <summary>
        /// The app is the assembly that declares activities (it names Android.App.ActivityAttribute).
        /// </summary>
        static string FindApp(string baseDir)
        {
            foreach (var file in Directory.GetFiles(baseDir, "*.dll"))
            {
                var name = Path.GetFileName(file);
                if (name.StartsWith("System.", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("xunit", StringComparison.Ordinal))
                {
                    continue;
                }
                using (var stream = File.OpenRead(file))
                using (var reader = new PEReader(stream))
                {
                    if (!reader.HasMetadata)
                    {
                        continue;
                    }
                    var metadata = reader.GetMetadataReader();
                    if (metadata.TypeReferences.Select(metadata.GetTypeReference).Any(t => metadata.GetString(t.Name) == "ActivityAttribute" && metadata.GetString(t.Namespace) == "Android.App"))
                    {
                        return file;
                    }
                }
            }
            throw new InvalidOperationException("No app with activities in " + baseDir);
        }

        sealed class DeviceLoadContext : AssemblyLoadContext
        {
            readonly string baseDir;

            public DeviceLoadContext(string baseDir, string name) : base(name)
            {
                this.baseDir = baseDir;
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
                var path = Path.Combine(baseDir, assemblyName.Name + ".dll");
                if (assemblyName.Name.StartsWith("System.", StringComparison.Ordinal) || !File.Exists(path))
                {
                    return null;
                }
                return LoadFromAssemblyPath(path);
            }
        }
    }

    /// <summary>
    /// The device inside its load context: boots, runs the user's commands, switches off.
    /// </summary>
    public static class Engine
    {
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
        static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);
        static readonly TimeSpan HandlerLimit = TimeSpan.FromSeconds(5);

        public static Tuple<Func<bool, string>, Func<string, string>, Action> Boot(string deviceDir, string appPath)
        {
            DeviceState.Current = new DeviceState(deviceDir);
            var main = new MainThread();
            Activities.MainThread = main;
            main.Crash = Crash;
            main.Idle = () => Ui.Current?.Sync();
            main.WaitsOnUser = () => Ui.Current?.OpenDialog != null;
            var app = AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).LoadFromAssemblyName(AssemblyName.GetAssemblyName(appPath));
            Activities.LauncherActivity = app.GetTypes().First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            main.Invoke(() => Android.App.Application.Instance = new Android.App.Application());
            Activities.Launch();
            main.Settle(Quiet, Limit, HandlerLimit);
            return Tuple.Create<Func<bool, string>, Func<string, string>, Action>(Show, Run, Stop);
        }

        static string Run(string command)
        {
            command = command.Trim();
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command.Substring(0, space);
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            var main = Activities.MainThread;
            string error = null;
            switch (verb)
            {
                case "":
                case "screen":
                    break;
                case "tap":
                    main.Invoke(() => error = new Screen().Tap(rest));
                    break;
                case "type":
                    main.Invoke(() => error = new Screen().Type(rest));
                    break;
                case "toggle":
                    main.Invoke(() => error = new Screen().Toggle(rest));
                    break;
                case "date":
                    main.Invoke(() => error = new Screen().Date(rest));
                    break;
                case "row":
                    main.Invoke(() => error = int.TryParse(rest, out var number) ? new Screen().TapRow(number) : "row <number>");
                    break;
                case "back":
                    main.Invoke(() => error = new Screen().Back());
                    break;
                case "answer":
                    main.Invoke(() => error = new Screen().Answer(rest));
                    break;
                case "wait":
                    return Wait(rest);
                case "push":
                    main.Invoke(() => OneSignal.Device.Receive(Payload(rest)));
                    break;
                case "tap-push":
                    main.Invoke(() => OneSignal.Device.Open(Payload(rest)));
                    break;
                case "offline":
                case "online":
                    DeviceState.Current.IsConnected = verb == "online";
                    break;
                default:
                    error = "unknown command \"" + verb + "\"";
                    break;
            }
            main.Settle(Quiet, Limit, HandlerLimit);
            return (error == null ? "" : "! " + error + Environment.NewLine) + Show(true);
        }

        /// <summary>
        /// wait [seconds] text: polls the screen until it shows the text.
        /// </summary>
        static string Wait(string rest)
        {
            var seconds = 15;
            var space = rest.IndexOf(' ');
            if (space > 0 && int.TryParse(rest.Substring(0, space), out var given))
            {
                seconds = given;
                rest = rest.Substring(space + 1);
            }
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < deadline)
            {
                Activities.MainThread.Settle(TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                if (Show(false).Contains(rest))
                {
                    return Show(true);
                }
                Thread.Sleep(100);
            }
            return "! timed out waiting for \"" + rest + "\"" + Environment.NewLine + Show(true);
        }

        static string Show(bool takeEvents)
        {
            string shown = null;
            Activities.MainThread.Invoke(() => shown = new Screen().ToString());
            var events = takeEvents ? DeviceState.Current.TakeEvents() : DeviceState.Current.PeekEvents();
            var text = new StringBuilder(shown);
            foreach (var happened in events)
            {
                text.AppendLine("> " + happened);
            }
            return text.ToString();
        }

        /// <summary>
        /// push|tap-push body words [Key=value ...]: the trailing Key=value words are the
        /// notification's additional data; without any, OneSignal gives none (null).
        /// </summary>
        static OSNotificationPayload Payload(string rest)
        {
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            var data = new Dictionary<string, object>();
            while (words.Count > 0 && words.Last().IndexOf('=') > 0)
            {
                var pair = words.Last();
                data[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
                words.RemoveAt(words.Count - 1);
            }
            return new OSNotificationPayload
            {
                body = string.Join(" ", words),
                title = data.TryGetValue("Title", out var title) ? title.ToString() : null,
                additionalData = data.Count > 0 ? data : null
            };
        }

        static void Crash(Exception e)
        {
            DeviceState.Current.Event("crash: " + e.GetType().Name + ": " + e.Message);
            File.AppendAllText(Path.Combine(DeviceState.Current.Folder, "crash.log"), DateTime.Now.ToString("s") + " " + e + Environment.NewLine);
        }

        static void Stop()
        {
            var main = Activities.MainThread;
            main.Invoke(() => Activities.Pause());
            main.Settle(Quiet, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(1));
            main.Dispose();
            Activities.Reset();
        }
    }
}
