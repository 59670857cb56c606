// Stands in for what a phone keeps for the app: its data folder (Application.Properties, the default
// SharedPreferences, the OneSignal ids), the phone book, the photo gallery, the network, the soft
// keyboard, and the things the user sees happen outside the app's pages (device events).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace SmartSchoolBus.Device
{
    internal sealed class DeviceState
    {
        /// <summary>
        /// A mid-grey 8x8 JPEG: the one photo in the gallery.
        /// </summary>
        const string PlaceholderJpeg = "/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAAIAAgBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAAA/AD//2Q==";

        readonly object gate = new object();
        readonly List<string> events = new List<string>();

        public DeviceState(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            if (!File.Exists(ContactsFile))
            {
                File.WriteAllText(ContactsFile, "# The phone book: name<TAB>number, one a line.\nAyse Yilmaz\t5321112233\nMehmet Demir\t5334445566\n");
            }
            Directory.CreateDirectory(Path.Combine(Folder, "gallery"));
            if (!File.Exists(GalleryPhoto))
            {
                File.WriteAllBytes(GalleryPhoto, Convert.FromBase64String(PlaceholderJpeg));
            }
        }

        /// <summary>
        /// The device of the phone that runs in this load context.
        /// </summary>
        public static DeviceState Current { get; set; }

        public string Folder { get; }

        public string PropertiesFile => Path.Combine(Folder, "properties.json");

        public string ContactsFile => Path.Combine(Folder, "contacts.tsv");

        public string GalleryPhoto => Path.Combine(Folder, "gallery", "photo1.jpg");

        string PreferencesFile => Path.Combine(Folder, "shared_prefs.json");

        string OneSignalFile => Path.Combine(Folder, "onesignal.json");

        public bool IsConnected { get; set; } = true;

        public bool KeyboardShown { get; set; }

        /// <summary>
        /// Records what the user would notice outside the app's page: a call placed, a browser
        /// opened, the keyboard, a crash.
        /// </summary>
        public void Event(string text)
        {
            lock (gate)
            {
                events.Add(text);
            }
        }

        public List<string> PeekEvents()
        {
            lock (gate)
            {
                return events.ToList();
            }
        }

        public List<string> TakeEvents()
        {
            lock (gate)
            {
                var taken = events.ToList();
                events.Clear();
                return taken;
            }
        }

        public Dictionary<string, string> ReadPreferences()
        {
            lock (gate)
            {
                if (!File.Exists(PreferencesFile))
                {
                    return new Dictionary<string, string>();
                }
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(PreferencesFile)) ?? new Dictionary<string, string>();
            }
        }

        public void WritePreferences(Dictionary<string, string> preferences)
        {
            lock (gate)
            {
                WriteFile(PreferencesFile, JsonConvert.SerializeObject(preferences, Formatting.Indented));
            }
        }

        /// <summary>
        /// The phone book's rows: one per number, as the contacts provider gives them.
        /// </summary>
        public List<string[]> ReadContacts()
        {
            return File.ReadAllLines(ContactsFile)
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
                .Select(line => line.Split('\t'))
                .Where(cells => cells.Length >= 2)
                .ToList();
        }

        /// <summary>
        /// The ids OneSignal gives this install: the player id is made once and kept.
        /// </summary>
        public (string PlayerId, string PushToken) OneSignalIds()
        {
            lock (gate)
            {
                if (File.Exists(OneSignalFile))
                {
                    var kept = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(OneSignalFile));
                    return (kept["playerId"], kept["pushToken"]);
                }
                var ids = new Dictionary<string, string>
                {
                    ["playerId"] = Guid.NewGuid().ToString(),
                    ["pushToken"] = "push-token-" + Guid.NewGuid().ToString("N")
                };
                WriteFile(OneSignalFile, JsonConvert.SerializeObject(ids, Formatting.Indented));
                return (ids["playerId"], ids["pushToken"]);
            }
        }

        public static void WriteFile(string path, string text)
        {
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, text, new UTF8Encoding(false));
            File.Move(temporary, path, true);
        }
    }
}
