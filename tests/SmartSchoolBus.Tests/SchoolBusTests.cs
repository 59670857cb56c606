/*
 * Drives the parent app through one child's bus page. Each test starts a fresh app, registers,
 * opens the child's bus page, picks a date in MyDatePicker, and reads the screen text that Do and
 * Wait return. Dates come from Next, which keeps at least a week ahead of today, or from
 * Store.SchoolDay for the seeded cancellation. NoInformation counts empty-field labels so a test
 * can tell a full page from a blank one. The last test reaches into the running server's store to
 * take a bus's stops away.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBusApi;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// Issue 10: the school bus for a date, and its route on the map.
    /// </summary>
    public class SchoolBusTests
    {
        /// <summary>
        /// Ends by waiting for text the loaded bus page shows, so the page has arrived before a
        /// test picks a date.
        /// </summary>
        static void OpenAlisBus(AppUnderTest app)
        {
            app.Register();
            app.Do("row " + app.RowOf("Ali"));
            app.Do("tap School bus");
            app.Wait("Hakan Arslan");
        }

        /// <summary>
        /// The day at least a week ahead, clear of the seed's change requests (school days 2 and 4).
        /// </summary>
        static string Next(DayOfWeek day)
        {
            // Starting seven days out and stepping forward lands on the first matching day at
            // least a week away. From a Wednesday, Next(Monday) walks five more days to land
            // twelve days ahead; from a Monday the loop never runs and it returns exactly seven
            // days ahead.
            var date = DateTime.Today.AddDays(7);
            while (date.DayOfWeek != day)
            {
                date = date.AddDays(1);
            }
            // The invariant culture keeps the date command's text the same even while a test has
            // changed CurrentCulture.
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The surrounding quotes limit the count to whole label values, so the words inside longer
        /// text are not counted.
        /// </summary>
        static int NoInformation(string screen) => Regex.Matches(screen, "\"No information\"").Count;

        [Fact]
        public void TheBusPageShowsTheChosenDaysBusesAndCallsTheCompany()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisBus(app);
                app.Do("date MyDatePicker " + Next(DayOfWeek.Monday));
                var screen = app.Wait("Gül Şahin");
                Assert.Contains(" Monday\"", screen);
                foreach (var shown in new[] { "\"Anadolu Servis Taşımacılık\"", "\"K-7\"", "\"Caddebostan Sabah\"", "\"34 KBK 701\"", "HostessName \"Gül Şahin\"", "DriverName \"Osman Çelik\"",
                    "\"K-8\"", "\"Caddebostan Akşam\"", "\"34 KBK 702\"", "NightHostessName \"Derya Yıldız\"", "NightDriverName \"Murat Koç\"" })
                {
                    Assert.Contains(shown, screen);
                }
                Assert.Equal(0, NoInformation(screen));

                // The confirm dialog shows the number with a leading 0, and the call is placed
                // only after Yes.
                Assert.Contains("alert: Call 02163334455 ? [Yes][No]", app.Do("tap icon_phonenumber.png"));
                Assert.Contains("> call placed: tel:02163334455", app.Do("answer Yes"));
                screen = app.Do("tap icon_picture.png");
                Assert.Contains("page BusModalImage", screen);
                Assert.Contains("/files/bus-101.png", screen);
            }
        }

        [Fact]
        public void TheMorningRouteShowsTheChildsStopFirstThenTheOtherStopsTheSchoolAndTheRoad()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisBus(app);
                app.Do("date MyDatePicker " + Next(DayOfWeek.Monday));
                app.Wait("K-7");
                app.Do("tap SHOW");
                var map = app.Wait("polyline");
                Assert.Contains("page MapPage", map);
                // Each match runs from "marker" to the end of its line, and TrimEnd drops a
                // trailing carriage return. The array keeps screen order, which the next assert
                // checks.
                var markers = Regex.Matches(map, "marker [^\n]*").Select(m => m.Value.TrimEnd()).ToArray();
                Assert.Equal(new[]
                {
                    "marker icon \"2\" at 40.978,29.06",
                    "marker icon \"1\" at 40.964,29.062",
                    "marker icon \"3\" at 40.984,29.033",
                    "marker \"Kadıköy Bilim Koleji\" pin hue 210 at 40.9868,29.0362"
                }, markers);
                Assert.Matches(@"polyline \d+ points from 40.964,29.062 to 40.9868,29.0362", map);
            }
        }

        [Fact]
        public void DaysWithoutABusAndBusesWithoutStopsShowNoInformationAndNoRoute()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisBus(app);
                var saturday = app.Do("date MyDatePicker " + Next(DayOfWeek.Saturday));
                Assert.Contains("\"Anadolu Servis Taşımacılık\"", saturday);
                // The company is still shown, but ten field labels are empty here, against five on
                // the day below where only the evening bus is cancelled.
                Assert.Equal(10, NoInformation(saturday));
                Assert.Contains("alert: No route is known for this bus.", app.Do("tap SHOW"));
                app.Do("answer OK");

                // School day 4: the seed's request cancels Ali's evening bus; the morning bus stays.
                app.Do("date MyDatePicker " + Store.SchoolDay(4).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                var cancelled = app.Wait("You have cancelled the bus for this day.");
                Assert.Contains("\"K-7\"", cancelled);
                Assert.Equal(5, NoInformation(cancelled));

                // The company has not given the morning bus its stops yet.
                var store = (Store)typeof(RunningApi).GetField("store", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Api);
                // The change is made inside lock(store), so code that also locks the store never
                // sees it half done.
                lock (store)
                {
                    // Bus 101 stays in the store with an empty stops array, which makes SHOW
                    // report no route for a bus that otherwise exists.
                    store.Buses.Single(b => b.Id == 101).Stops = new LocationDTO[0];
                }
                Assert.Contains("alert: No route is known for this bus.", app.Do("tap SHOW"));
            }
        }
    }
}
