/*
 * Covers the Receiver tab, where a parent sees other children they may pick up, and the Settings
 * tab's e-mail and photo. Each test registers through AppUnderTest and drives the tab by its
 * visible labels. Where something is saved, it reads the result back from the backend with the
 * app's token. Receiver rows are grouped under the child's parent, and a child's page lists pickup
 * days whose meeting place can open on a map.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class ReceiverAndProfileTests
    {
        [Fact]
        public void TheReceiverTabListsDenizUnderHisParentAndOpensHisDaysAndMeetingPlace()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Receiver");
                var screen = app.Wait("Deniz");
                // The group title names the child's parent, and the rows follow the children
                // list's layout.
                Assert.Contains("group \"Emre Demir\"\n    1. " + app.Api.BaseUrl + "/files/deniz.png | Deniz | Demir | Kadıköy Bilim Koleji", screen);

                app.Do("row 1");
                screen = app.Wait("after school.");
                // The first day assigned for student 13 is read from the backend, so the row's
                // date matches the server.
                var day = (DateTime)app.Get("GetAssignedDaysAsReceiver?studentId=13")["Data"][0]["Date"];
                Assert.Contains("page RelatedStudentsIntermediatePage", screen);
                Assert.Contains("label \"Deniz\"\n  label \"Demir\"", screen);
                Assert.Contains("label \"Kadıköy Bilim Koleji\"", screen);
                Assert.Contains("label \"You may pick up this student on the days below.\"", screen);
                // A day row gives the short US date, the day's name and then the pickup text.
                Assert.Contains("1. " + day.ToString("d", CultureInfo.GetCultureInfo("en-US")) + " " + day.DayOfWeek + " | Deniz Demir: picked up by Ayşe Yılmaz after school.", screen);

                // Tapping row 1's place icon shows the meeting address with a choice to open it on
                // the map.
                Assert.Contains("alert: Meeting address: \nKoşuyolu Parkı, Kadıköy [Show on the map][Close]", app.Do("tap 1. icon_importantplace"));
                // The map centres its region on the place's coordinates and puts a marker there;
                // the marker's title is not checked, and the pattern allows either line ending.
                screen = app.Do("answer Show on the map");
                Assert.Contains("page ShowLocationPage", screen);
                Assert.Contains("region 41.012,29.038", screen);
                Assert.Matches("marker \"[^\n]+\" at 41\\.012,29\\.038\r?\n", screen);
            }
        }

        [Fact]
        public void ADayWithoutAnAddressSaysItWasNotFound()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Receiver");
                app.Do("row 1");
                // Row 2 is a day with a pickup at school, and waiting on its text makes sure both
                // rows have loaded.
                Assert.Contains("2. ", app.Wait("picked up by Ayşe Yılmaz at school."));
                // That day has no meeting address, so the alert says it was not found.
                Assert.Contains("alert: The address was not found. [OK]", app.Do("tap 2. icon_importantplace"));
            }
        }

        [Fact]
        public void AReceiverWhoMayAlwaysPickUpIsToldSoAndHasNoDays()
        {
            using (var app = AppUnderTest.Start())
            {
                // This parent may always pick up a child, so Register waits for the tabs instead
                // of a name.
                app.Register("5331112233", "page BottomBarMain");
                app.Do("tap Receiver");
                Assert.Contains("group \"Ayşe Yılmaz\"", app.Wait("Elif"));
                app.Do("row " + app.RowOf("Elif"));
                var screen = app.Wait("You may always");
                Assert.Contains("label \"You may always pick up this student.\"", screen);
                // A receiver who may always pick up gets no list of days.
                Assert.DoesNotContain("Days you pick up", screen);
            }
        }

        [Fact]
        public void AParentWhoIsNoReceiverSeesTheEmptyText()
        {
            using (var app = AppUnderTest.Start())
            {
                // This parent is a receiver for no child, so Register waits for the tabs.
                app.Register("5364445566", "page BottomBarMain");
                app.Do("tap Receiver");
                var screen = app.Wait("You are not a receiver");
                Assert.Contains("label \"You are not a receiver for any student.\"", screen);
                Assert.DoesNotContain("1. ", screen);
            }
        }

        [Fact]
        public void SettingsShowsMyInformationAndSavesANewEmail()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Settings");
                // Waiting for the name label makes sure the user's information has loaded.
                var screen = app.Wait("NameLabel");
                Assert.Contains("entry EmailEntry \"ayse.yilmaz@example.com\"", screen);
                Assert.Contains("label PhoneNumber \"5321234567\"", screen);
                Assert.Contains("label NameLabel \"Ayşe Yılmaz\"", screen);

                app.Do("type EmailEntry ayse.new@example.com");
                app.Do("tap SAVE");
                Assert.Contains("alert: Your information has been updated. [OK]", app.Wait("Your information has been updated."));
                // The new address is confirmed on the server.
                Assert.Equal("ayse.new@example.com", (string)app.Get("GetMyInformation")["Data"]["Email"]);
            }
        }

        [Fact]
        public void APhotoFromTheGalleryIsSavedAndTheNextStartShowsIt()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Settings");
                app.Do("tap Change photo");
                // The chosen photo is shown as a picture until it is saved.
                Assert.Contains("image UserImage (picture)", app.Wait("(picture)"));
                app.Do("tap SAVE");
                Assert.Contains("alert: Your information has been updated. [OK]", app.Wait("Your information has been updated."));
                app.Do("answer OK");
                var photo = (string)app.Get("GetMyInformation")["Data"]["Avatar"]["Contents"];
                // The saved photo is kept in the backend's files under a name that starts with
                // parent-1-.
                Assert.StartsWith(app.Api.BaseUrl + "/files/parent-1-", photo);

                // After a restart the first screen shows the saved photo's URL.
                Assert.Contains("image UserPicture " + photo, app.Restart());
            }
        }

        [Fact]
        public void AMalformedEmailIsRefusedAndOfflineNothingIsSent()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Settings");
                app.Do("type EmailEntry ayse@");
                // An address with nothing after @ is rejected with a warning.
                Assert.Contains("alert \"Warning\": Enter a valid e-mail address. [OK]", app.Do("tap SAVE"));
                app.Do("answer OK");

                app.Do("offline");
                app.Do("type EmailEntry ayse.new@example.com");
                Assert.Contains("alert \"Warning\": No internet connection. [OK]", app.Do("tap SAVE"));
                app.Do("online");
                // The server still has the old address, so neither attempt reached it.
                Assert.Equal("ayse.yilmaz@example.com", (string)app.Get("GetMyInformation")["Data"]["Email"]);
            }
        }

        [Fact]
        public void APhotoLeftUnsavedIsNotSentWithALaterEmailChange()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Settings");
                app.Wait("NameLabel");
                app.Do("tap Change photo");
                app.Wait("(picture)");
                // Leaving Settings without saving drops the chosen photo.
                app.Do("tap Receiver");
                app.Do("tap Settings");
                app.Do("type EmailEntry ayse.new@example.com");
                app.Do("tap SAVE");
                Assert.Contains("alert: Your information has been updated. [OK]", app.Wait("Your information has been updated."));
                var me = app.Get("GetMyInformation")["Data"];
                Assert.Equal("ayse.new@example.com", (string)me["Email"]);
                // The avatar is still the seed's photo.
                Assert.EndsWith("/files/ayse.png", (string)me["Avatar"]["Contents"]);
            }
        }

        [Fact]
        public void WithTheServiceDownSavingSaysItWentWrong()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap Settings");
                app.Wait("NameLabel");
                // Stopping the backend after the page has loaded makes only the save fail.
                app.Api.StopAsync().Wait();
                app.Do("type EmailEntry ayse.new@example.com");
                app.Do("tap SAVE");
                // A failed save shows the general error instead of the connection warning.
                Assert.Contains("alert \"Warning\": Something went wrong. Please try again. [OK]", app.Wait("Something went wrong"));
            }
        }
    }
}
