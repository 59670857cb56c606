/*
 * Tests the pages reached from a child's row: student details with the photo picker, school info
 * with its call, website and map actions, and the bus page's date label under several phone
 * cultures. OpenAli registers, opens the child's row and taps the named entry. Several tests
 * switch the device offline or stop the API server. They check that each failure ends in an alert
 * and leaves nothing stored and no busy indicator.
 */
using System;
using System.Globalization;
using SmartSchoolBusApi;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// Issue 9: a child's details and photo, the school's info, calling, the phone's language.
    /// </summary>
    public class StudentSchoolAndCultureTests
    {
        static void OpenAli(AppUnderTest app, string entry)
        {
            app.Register();
            app.Do("row " + app.RowOf("Ali"));
            app.Do("tap " + entry);
        }

        [Fact]
        public void StudentDetailsShowTheChildAndKeepANewPhotoFromTheGallery()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAli(app, "Student");
                // Waiting for the student number means the details have arrived before the other
                // labels are read.
                var screen = app.Wait("Student_No \"1024\"");
                Assert.Contains("label Student_Name \"Ali\"", screen);
                Assert.Contains("label Student_Surname \"Yılmaz\"", screen);
                Assert.Contains("label Student_School \"Kadıköy Bilim Koleji\"", screen);
                Assert.Contains("label Student_Class \"3-A\"", screen);
                Assert.Contains("/files/ali.png", screen);

                // Tapping the picture opens the gallery picker, which picks a photo straight away.
                Assert.Contains("> photo picked", app.Do("tap StudentProfilePic"));
                app.Do("back");
                app.Do("tap Student");
                // Reopening the page reloads the student, whose picture now points at an uploaded
                // file named student-11- followed by digits.
                Assert.Matches(@"image StudentProfilePic http://\S+/files/student-11-\d+\.jpg", app.Wait("student-11-"));
            }
        }

        [Fact]
        public void APhotoPickedWithoutInternetIsNotStored()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAli(app, "Student");
                app.Wait("1024");
                // While offline, the picked photo is refused before anything is sent.
                app.Do("offline");
                Assert.Contains("No internet connection.", app.Do("tap StudentProfilePic"));
                app.Do("answer OK");
                app.Do("online");
                app.Do("back");
                app.Do("tap Student");
                // Waiting for the old picture shows the page has reloaded, and the uploaded name
                // must then be absent.
                Assert.DoesNotContain("student-11-", app.Wait("/files/ali.png"));
            }
        }

        [Fact]
        public void SchoolInfoShowsTheSchoolCallsItOpensItsWebsiteAndItsPlace()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAli(app, "School");
                var screen = app.Wait("Selin Aydın");
                Assert.Contains("label SchoolNameLabel \"Kadıköy Bilim Koleji\"", screen);
                // The label keeps the number without its leading 0, and the call dialog adds it.
                Assert.Contains("label SchoolPhoneNumber \"2164445566\"", screen);
                Assert.Contains("label SchoolAddress \"Rasimpaşa Mah. Okul Sk. No:5, Kadıköy, İstanbul\"", screen);
                Assert.Contains("label SchoolWebAddress \"https://kadikoybilim.example\"", screen);
                Assert.Contains("/files/school-logo.png", screen);

                Assert.Contains("alert: Call 02164445566 ? [Yes][No]", app.Do("tap icon_phonenumber"));
                Assert.Contains("> call placed: tel:02164445566", app.Do("answer Yes"));
                Assert.Contains("> opened https://kadikoybilim.example/", app.Do("tap SchoolWebAddress"));
                screen = app.Do("tap icon_map2");
                Assert.Contains("page ShowLocationPage", screen);
                // The map page centres on the school's coordinates with the given radius.
                Assert.Contains("region 40.9868,29.0362 radius 1609 m", screen);
                // The marker title may be any text, and \r?\n accepts either line ending.
                Assert.Matches("marker \"[^\n]+\" at 40\\.9868,29\\.0362\r?\n", screen);
            }
        }

        [Fact]
        public void DecliningACallCallsNobodyAndThePlaceNeedsTheInternet()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAli(app, "School");
                app.Wait("Selin Aydın");
                // This icon calls a different number from the school's phone label.
                Assert.Contains("alert: Call 05327654321 ? [Yes][No]", app.Do("tap icon_phonenumber.png"));
                Assert.DoesNotContain("call placed", app.Do("answer No"));

                app.Do("offline");
                // The map needs the internet, and the page stays open after the alert.
                Assert.Contains("alert: No internet connection. [OK]", app.Do("tap icon_map2"));
                Assert.Contains("page SchoolInfoPage", app.Do("answer OK"));
            }
        }

        /// <summary>
        /// The bus page shows the chosen day in the phone's language and asks the server for that
        /// day: school day 4 is the seed's evening-bus cancellation for Ali. A German phone gets the
        /// app's English culture.
        /// </summary>
        [Fact]
        public void DatesFollowThePhonesLanguage()
        {
            var day = Store.SchoolDay(4);
            var shown = new[] { ("tr-TR", "dd.MM.yyyy"), ("fr-FR", "dd/MM/yyyy"), ("de-DE", "M/d/yyyy") };
            // The machine's culture is saved before the loop and put back in finally, so a failing
            // iteration never leaves its culture behind for the next iteration or for later tests.
            var machine = CultureInfo.CurrentCulture;
            foreach (var (culture, pattern) in shown)
            {
                CultureInfo.CurrentCulture = new CultureInfo(culture);
                try
                {
                    using (var app = AppUnderTest.Start())
                    {
                        OpenAli(app, "School bus");
                        app.Wait("Hakan Arslan");
                        app.Do("date MyDatePicker " + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                        var screen = app.Wait("You have cancelled the bus for this day.");
                        Assert.Contains("label \"You have cancelled the bus for this day.\"", screen);
                        // Formatting with the invariant culture lets the pattern alone decide the
                        // separators. For de-DE the expected pattern is M/d/yyyy, and the trailing
                        // space is where the weekday follows.
                        Assert.Contains("label SelectedDateLabel \"" + day.ToString(pattern, CultureInfo.InvariantCulture) + " ", screen);
                    }
                }
                finally
                {
                    CultureInfo.CurrentCulture = machine;
                }
            }
        }

        [Fact]
        public void SchoolInfoThatCouldNotBeFetchedHasNoPlaceOrWebsiteToOpen()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("row " + app.RowOf("Ali"));
                // The server stops after the child's row has opened but before School is tapped,
                // so only the school info fetch fails.
                app.Api.StopAsync().Wait();
                app.Do("tap School");
                // The service can't be reached: two alerts say so.
                app.Wait("[OK]");
                app.Do("answer OK");
                app.Wait("[OK]");
                app.Do("answer OK");
                // With no school info, the map and website actions raise alerts instead of opening
                // anything.
                Assert.Contains("alert: The address was not found. [OK]", app.Do("tap icon_map2"));
                app.Do("answer OK");
                Assert.Contains("alert: No website is known. [OK]", app.Do("tap SchoolWebAddress"));
            }
        }

        [Fact]
        public void APhotoThatCouldNotBeSentStopsTheSpinner()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAli(app, "Student");
                app.Wait("1024");
                // The server stops while the details page is showing, so only the upload fails.
                app.Api.StopAsync().Wait();
                app.Do("tap StudentProfilePic");
                Assert.Contains("alert: Something went wrong. Please try again. [OK]", app.Wait("Something went wrong"));
                var screen = app.Do("answer OK");
                // After the alert is answered, neither another alert nor the busy indicator
                // remains.
                Assert.DoesNotContain("alert", screen);
                Assert.DoesNotContain("busy", screen);
            }
        }
    }
}
