/*
 * Covers push notifications: saving this phone's push ids on the backend, a push that arrives
 * while a list is in view, and tapping a push. A tapped push opens the app at the PIN login before
 * it goes where the push's Type and Param lead. A tap-push command carries the text followed by
 * optional Type, Param and MessageId pairs. Unlock types the stored PIN and waits for the page
 * expected next. The backend is queried with the app's own token to compare saved devices, request
 * details and read flags.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class PushTests
    {
        [Fact]
        public void TheChildrenTabSavesThisPhoneWithTheIdsOneSignalGave()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("screen");
                // Single fails if registration saved no device or more than one.
                var device = ((JArray)app.Get("Devices")["Data"]).Single();
                // The saved push identifier must be the player id kept in the device folder's
                // OneSignal file.
                Assert.Equal(OneSignalIds(app)["playerId"], device["PushNotificationIdentifier"]);
                Assert.Equal(app.Property("device_identifier"), device["DeviceIdentifier"]);
                Assert.Equal(1, (int)device["OperatingSystem"]); // ANDROID
            }
        }

        [Fact]
        public void WithoutAPushIdTheWarningShowsAndNoDeviceIsSaved()
        {
            using (var app = AppUnderTest.Start())
            {
                // OneSignal has no player id for this install yet.
                File.WriteAllText(Path.Combine(app.DeviceDir, "onesignal.json"), "{ \"playerId\": null, \"pushToken\": null }");
                // Restarting makes the app read the changed OneSignal file.
                app.Restart();
                // Registration still reaches the tabs, where the warning shows because there is no
                // push id to save.
                Assert.Contains("alert \"Warning\": Something went wrong. Please try again. [OK]", app.Register());
                Assert.Empty(app.Get("Devices")["Data"]);
            }
        }

        [Fact]
        public void APushInFrontShowsItsTextAndAfterOkTheRequestsReload()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("row " + app.RowOf("Ali"));
                app.Do("tap Change requests");
                app.Wait("Evening bus cancelled | Pending");
                // Cancels request 2 on the backend only, so the list keeps the old status until it
                // reloads.
                app.Get("CancelChangeRequest?changeRequestId=2");

                var screen = app.Do("push Ali's evening request was cancelled");
                Assert.Contains("alert: Ali's evening request was cancelled [OK]", screen);
                // While the alert is up the list still says Pending, because only OK reloads it.
                Assert.Contains("Evening bus cancelled | Pending", screen);
                app.Do("answer OK");
                Assert.Contains("Evening bus cancelled | Cancelled", app.Wait("Evening bus cancelled | Cancelled"));
            }
        }

        [Fact]
        public void TappingAChangeRequestPushOpensItAfterThePinAndMarksItsMessageRead()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // Tapping a push first opens the PIN login, whatever the push points to.
                Assert.Contains("page LoginPage", app.Do("tap-push Another stop is offered Type=ChangeRequest Param=1 MessageId=10"));
                var screen = Unlock(app, "Another stop offered");
                app.Do("screen");
                var detail = app.Get("GetChangeRequestDetail?changeRequestId=1")["Data"];
                Assert.Contains("page ChangeRequestDetailsPage", screen);
                Assert.Contains("toolbar: [Home]", screen);
                Assert.Contains("label \"Morning stop change\"", screen);
                // Dates are compared in the short US form with the request as the backend holds
                // it.
                Assert.Contains("label \"Requested date\"\n  label \"" + ShortDate(detail["RequestedDate"]) + "\"", screen);
                Assert.Contains("label \"Created on\"\n  label \"" + ShortDate(detail["CreatedOn"]) + "\"", screen);
                Assert.Contains("label \"Another stop offered\"", screen);
                // The MessageId carried by the push is the message marked as read.
                Assert.True((bool)app.Get("GetMyMessages?lastSeenMessageId=0")["Data"]["Messages"].Single(m => (int)m["Id"] == 10)["IsRead"]);

                // Home goes to the tabs, and a later restart also lands on the tabs after the PIN,
                // so the push's target does not open again.
                Assert.Contains("page BottomBarMain > StudentsListPage", app.Do("tap Home"));
                app.Restart();
                Assert.Contains("page BottomBarMain > StudentsListPage", Unlock(app, "page BottomBarMain"));
            }
        }

        [Fact]
        public void AfterThePinAnotherPushOpensTheTabsAndAnUnknownRequestSaysSo()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // A Type other than ChangeRequest leads to the tabs.
                app.Do("tap-push Ali was delivered Type=STUDENT_DELIVERED Param=0 MessageId=11");
                Assert.Contains("page BottomBarMain > StudentsListPage", Unlock(app, "page BottomBarMain"));

                // Param 99 names a request the backend doesn't have.
                app.Do("tap-push Approved Type=ChangeRequest Param=99 MessageId=12");
                Assert.Contains("alert: The notification could not be opened. [OK]", Unlock(app, "could not be opened"));
                var screen = app.Do("answer OK");
                // After OK the details page stays open, with the error as its text.
                Assert.Contains("page ChangeRequestDetailsPage", screen);
                Assert.Contains("label \"The notification could not be opened.\"", screen);
            }
        }

        [Fact]
        public void APushTappedWithoutDataOrWithItsTypeAloneOpensTheTabsAfterThePin()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // With no data, or with a Type but no Param, the tap still ends on the tabs after
                // the PIN.
                Assert.Contains("page LoginPage", app.Do("tap-push Ali got on the bus"));
                Assert.Contains("page BottomBarMain > StudentsListPage", Unlock(app, "page BottomBarMain"));

                Assert.Contains("page LoginPage", app.Do("tap-push Ali was delivered Type=STUDENT_DELIVERED"));
                Assert.Contains("page BottomBarMain > StudentsListPage", Unlock(app, "page BottomBarMain"));
            }
        }

        /// <summary>
        /// Enters the PIN on the login page and returns the screen once it shows the expected text.
        /// </summary>
        static string Unlock(AppUnderTest app, string shown)
        {
            app.Do("type PasswordEntry " + AppUnderTest.Pin);
            app.Do("tap GoNextPageLabel");
            return app.Wait(shown);
        }

        /// <summary>
        /// A date only, in the form the details page shows it.
        /// </summary>
        static string ShortDate(JToken date) => ((DateTime)date).ToString("d", CultureInfo.GetCultureInfo("en-US"));

        /// <summary>
        /// Reads the ids kept in the device folder's OneSignal file directly.
        /// </summary>
        static JObject OneSignalIds(AppUnderTest app) => JObject.Parse(File.ReadAllText(Path.Combine(app.DeviceDir, "onesignal.json")));

        [Fact]
        public void AChangeRequestPushWhileTheServiceIsDownSaysItCouldNotBeOpened()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap-push Approved Type=ChangeRequest Param=1 MessageId=10");
                // Stopping the backend after the tap but before the PIN makes the detail load
                // fail, which gives the same alert as an unknown request.
                app.Api.StopAsync().Wait();
                Assert.Contains("alert: The notification could not be opened. [OK]", Unlock(app, "could not be opened"));
            }
        }
    }
}
