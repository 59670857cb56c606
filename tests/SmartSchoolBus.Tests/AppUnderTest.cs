using System;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using SmartSchoolBus.Device;
using SmartSchoolBusApi;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// The app on a phone of its own, pointed at a backend stand-in of its own; both go when disposed.
    /// </summary>
    sealed class AppUnderTest : IDisposable
    {
        public const string ParentPhone = "5321234567";
        public const string Pin = "123456";

        AppUnderTest(RunningApi api, string deviceDir)
        {
            Api = api;
            DeviceDir = deviceDir;
            Environment.SetEnvironmentVariable("SMARTSCHOOLBUS_API_URL", api.BaseUrl + "/api");
            Environment.SetEnvironmentVariable("GOOGLE_MAPS_API_URL", api.BaseUrl);
            Phone = Phone.Start(deviceDir);
        }

        public RunningApi Api { get; }
        public string DeviceDir { get; }
        public Phone Phone { get; private set; }

        /// <summary>
        /// A new device and backend; the backend's SMS codes are good for smsCodeSeconds.
        /// </summary>
        public static AppUnderTest Start(int smsCodeSeconds = 180)
        {
            var deviceDir = Path.Combine(Path.GetTempPath(), "sbus-test-" + Guid.NewGuid().ToString("N"));
            return new AppUnderTest(ApiServer.StartAsync(smsCodeSeconds: smsCodeSeconds).Result, deviceDir);
        }

        /// <summary>
        /// Starts the app again on the same device, as a user does after leaving it.
        /// </summary>
        public string Restart()
        {
            Phone.Dispose();
            Phone = Phone.Start(DeviceDir);
            return Phone.Screen;
        }

        public string Do(string command) => Phone.Do(command);

        public string Screen() => Phone.Screen;

        public string Wait(string text) => Phone.Wait(text);

        /// <summary>
        /// Asks for an SMS code for the phone and returns the code the server sent.
        /// </summary>
        public string AskForCode(string phone = ParentPhone)
        {
            Do("type TelephoneEntry " + phone);
            Do("tap GET CODE");
            Assert.Contains("page ValidateCodePage", Wait("page ValidateCodePage"));
            return Api.LastSmsCode(phone);
        }

        /// <summary>
        /// Registers a parent (SMS code, then a PIN) and returns the first tab's screen once it shows
        /// the text (the seed's parent's first child by default).
        /// </summary>
        public string Register(string phone = ParentPhone, string shown = "Ali")
        {
            Do("type AccessCodeEntry " + AskForCode(phone));
            Do("tap APPROVE");
            Wait("page CreatePinPage");
            Do("type PinEntry " + Pin);
            Do("type PinEntryControl " + Pin);
            Do("tap SAVE");
            return Wait(shown);
        }

        /// <summary>
        /// A value the app keeps in Application.Properties.
        /// </summary>
        public string Property(string key) => (string)JObject.Parse(File.ReadAllText(Path.Combine(DeviceDir, "properties.json")))[key]["Value"];

        /// <summary>
        /// What the backend answers the signed-in parent, with the token the app keeps.
        /// </summary>
        public JObject Get(string pathAndQuery)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Property("access_token"));
                return JObject.Parse(client.GetStringAsync(Api.BaseUrl + "/api/" + pathAndQuery).Result);
            }
        }

        /// <summary>
        /// The number of the list row that shows the text.
        /// </summary>
        public int RowOf(string text)
        {
            var match = Regex.Match(Phone.Screen, @"(\d+)\. [^\n]*" + Regex.Escape(text));
            Assert.True(match.Success, "no row shows " + text);
            return int.Parse(match.Groups[1].Value);
        }

        public void Dispose()
        {
            Phone.Dispose();
            Api.Dispose();
            if (Directory.Exists(DeviceDir))
                Directory.Delete(DeviceDir, true);
        }
    }
}
