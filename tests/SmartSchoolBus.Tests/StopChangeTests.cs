/*
 * Tests day-specific stop change requests, and the details of existing requests, through the
 * Requests helpers. FreeSchoolDay picks a day without a request, Open reaches the request list,
 * New starts a request for a date, and Row and Date format the text the list and details show. A
 * new request picks its stop on the route map by address search, a tapped stop marker or a tapped
 * map point, then confirms. The details tests use the seeded morning stop change and the seeded
 * evening cancellation.
 */
using System;
using System.Globalization;
using SmartSchoolBusApi;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// Changing the bus stop for a day (J18), and a change request's details: its map, accepting an
    /// offered stop, cancelling (J19).
    /// </summary>
    public class StopChangeTests
    {
        [Fact]
        public void AStopFoundByAddressIsSentAsAMorningStopChange()
        {
            using (var app = AppUnderTest.Start())
            {
                var day = Requests.FreeSchoolDay();
                Requests.Open(app);
                Requests.New(app, day);
                app.Do("tap Another stop in the morning");
                var map = app.Wait("polyline");
                // On the morning map the child's own stop is marker 2, with its info window open.
                Assert.Contains("marker \"Ali Yılmaz\" icon \"2\" at 40.978,29.06 (info window open)", map);
                // Removing carriage returns lets this check find markers 1 and 3 on consecutive
                // lines whatever the line endings are.
                Assert.Contains("marker icon \"1\" at 40.964,29.062\n    marker icon \"3\" at 40.984,29.033\n", map.Replace("\r", ""));
                // Search results are numbered, so row 1 below picks the first one, and its full
                // address becomes the new stop.
                Assert.Contains("1. Bağdat Caddesi No:200", app.Do("type AddressSearch Bağdat"));
                Assert.Contains("New stop: Bağdat Cd. No:200, Suadiye, Kadıköy, İstanbul", app.Do("row 1"));
                Assert.Contains("Do you confirm the new stop?", app.Do("tap ConfirmStationButton"));
                app.Do("answer Yes");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                app.Wait("Morning stop change | Pending");
                // List rows read as date | kind | status, so this opens the request just made.
                app.Do("row " + app.RowOf(Requests.Row(day) + " | Morning stop change | Pending"));
                Assert.Contains("label \"Requested stop\"\n  label \"Bağdat Cd. No:200, Suadiye, Kadıköy, İstanbul\"", app.Wait("Bağdat Cd. No:200").Replace("\r", ""));
            }
        }

        [Fact]
        public void OnTheEveningRouteATappedStopOrMapPointIsTheNewStop_AndNothingPickedIsRefused()
        {
            using (var app = AppUnderTest.Start())
            {
                var day = Requests.FreeSchoolDay();
                Requests.Open(app);
                Requests.New(app, day);
                app.Do("tap Another stop in the evening");
                var map = app.Wait("polyline");
                // The evening map numbers the stops the other way round: the stop that was 3 in
                // the morning is 1 here.
                Assert.Contains("marker icon \"1\" at 40.984,29.033", map);
                Assert.Contains("marker \"Ali Yılmaz\" icon \"2\" at 40.978,29.06", map);
                // Confirming before anything is picked is refused.
                Assert.Contains("The address was not found.", app.Do("tap ConfirmStationButton"));
                app.Do("answer OK");
                Assert.Contains("New stop: 40.964, 29.062", app.Do("tap 3"));
                // A tapped map point replaces the stop tapped before it, and the request later
                // shows only this last pick.
                Assert.Contains("New stop: 40.97, 29.05", app.Do("tap map 40.97,29.05"));
                app.Do("tap ConfirmStationButton");
                app.Do("answer Yes");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                app.Wait("Evening stop change | Pending");
                app.Do("row " + app.RowOf(Requests.Row(day) + " | Evening stop change | Pending"));
                app.Wait("Requested stop");
                // The trailing space keeps a longer coordinate such as 29.055 from matching.
                Assert.Contains("region 40.97,29.05 ", app.Do("tap Show on the map"));
            }
        }

        [Fact]
        public void AWeekendHasNoEveningRoute_AndACancelledEveningHasNoStopToChange()
        {
            using (var app = AppUnderTest.Start())
            {
                // Starts two days out and steps to the next Saturday. From a Friday, the first
                // candidate is a Sunday and it walks on to eight days ahead; from a Thursday, the
                // first candidate is already Saturday.
                var saturday = DateTime.Today.AddDays(2);
                while (saturday.DayOfWeek != DayOfWeek.Saturday)
                    saturday = saturday.AddDays(1);
                Requests.Open(app);
                Requests.New(app, saturday);
                Assert.Contains("No route is known for this bus.", app.Do("tap Another stop in the evening"));
                app.Do("answer OK");
                // Going back from the refused evening pick lets a second request start for another
                // date.
                app.Do("back");
                Requests.New(app, Store.SchoolDay(4)); // the seed's request 2 cancels this evening
                Assert.Contains("You have cancelled the bus for this day.", app.Do("tap Another stop in the evening"));
            }
        }

        [Fact]
        public void TheOfferedStopIsShownOnTheMapAndAccepted()
        {
            using (var app = AppUnderTest.Start())
            {
                Requests.Open(app);
                app.Do("row " + app.RowOf("Morning stop change"));
                var details = app.Wait("Caddebostan Sahili, Kadıköy").Replace("\r", "");
                // The seeded request was created twenty hours ago, and the details show both dates
                // in the format Requests.Date gives.
                Assert.Contains("label \"Morning stop change\"\n  label \"Requested date\"\n  label \"" + Requests.Date(Store.SchoolDay(2)) + "\"", details);
                Assert.Contains("label \"Created on\"\n  label \"" + Requests.Date(DateTime.Now.AddHours(-20)) + "\"", details);
                Assert.Contains("The company offers Caddebostan Sahili instead.", details);
                Assert.Contains("label \"Another stop offered\"", details);
                Assert.Contains("label \"Bağdat Cd. No:200, Kadıköy\"", details);
                // The second Show on the map button draws both the requested stop and the offered
                // stop, each with its own pin hue.
                var map = app.Do("tap Show on the map #2");
                Assert.Contains("marker \"Requested stop\" pin hue 120 at 40.962,29.07", map);
                Assert.Contains("marker \"Offered stop\" pin hue 240 at 40.964,29.062", map);
                app.Do("back");
                Assert.Contains("Do you accept the offered stop?", app.Do("tap APPROVE"));
                app.Do("answer Yes");
                var approved = app.Wait("Approved");
                // Once the request is approved, neither the approve button nor the offered stop
                // remains.
                Assert.DoesNotContain("APPROVE", approved);
                Assert.DoesNotContain("Offered stop", approved);
                app.Do("back");
                Assert.Contains(Requests.Row(Store.SchoolDay(2)) + " | Morning stop change | Approved", app.Wait("Approved"));
            }
        }

        [Fact]
        public void CancellingAsksFirst_AndACancelledRequestOffersNoCancel()
        {
            using (var app = AppUnderTest.Start())
            {
                Requests.Open(app);
                app.Do("row " + app.RowOf("Evening bus cancelled"));
                app.Wait("Pending");
                Assert.Contains("Do you want to cancel this request?", app.Do("tap Cancel"));
                // Answering No leaves the request pending.
                Assert.Contains("label \"Pending\"", app.Do("answer No"));
                app.Do("tap Cancel");
                app.Do("answer Yes");
                app.Wait("Your request has been cancelled.");
                var cancelled = app.Do("answer OK");
                Assert.Contains("label \"Cancelled\"", cancelled);
                // A cancelled request has no tappable Cancel, both right after cancelling and when
                // reopened from the list.
                Assert.DoesNotContain("label \"Cancel\" (tap)", cancelled);
                app.Do("back");
                app.Do("row " + app.RowOf("Evening bus cancelled | Cancelled"));
                Assert.DoesNotContain("label \"Cancel\" (tap)", app.Wait("label \"Cancelled\""));
            }
        }
    }
}
