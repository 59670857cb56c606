/*
 * Drives the app end to end through a child's change requests. Each test starts its own phone and
 * backend with AppUnderTest, signs in and opens the list with Requests.Open, then types, taps,
 * toggles and answers dialogs while it checks the screen text the phone reports. The Requests
 * class holds the shared steps and the date text. A row assertion built with Requests.Row matches
 * the list only when both sides format the day in the same invariant way. Tests that need a clash
 * use the seed's request day from Store.SchoolDay(2), and tests that need none use FreeSchoolDay.
 */
using System;
using System.Globalization;
using SmartSchoolBusApi;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// A child's change requests (J14), cancelling the bus for a day (J15), naming who meets the child
    /// (J16) and an occasional receiver for a day (J17).
    /// </summary>
    public class ChangeRequestTests
    {
        [Fact]
        public void TheListShowsAChildsRequestsOpensOneAndStartsANewOneToday()
        {
            // Disposing removes the phone, the backend and the device folder even when an
            // assertion inside fails.
            using (var app = AppUnderTest.Start())
            {
                // Open registers first, so the text it returns already shows the seeded rows.
                var list = Requests.Open(app);
                // A list row is the day text from Row followed by the request type and status,
                // each joined by " | ".
                Assert.Contains(Requests.Row(Store.SchoolDay(2)) + " | Morning stop change | Another stop offered", list);
                Assert.Contains(Requests.Row(Store.SchoolDay(4)) + " | Evening bus cancelled | Pending", list);
                // RowOf reads the row number off the screen, so the test does not depend on where
                // the list puts the row.
                Assert.Contains("page ChangeRequestDetailsPage", app.Do("row " + app.RowOf("Morning stop change")));
                // The details load after the page opens, so the test waits for one address and
                // then checks that the other is on the same screen.
                Assert.Contains("Bağdat Cd. No:200, Kadıköy", app.Wait("Caddebostan Sahili, Kadıköy"));
                app.Do("back");
                // The fab opens a new request, and before any date is picked it shows today.
                var today = app.Do("tap fab");
                Assert.Contains("page NewRequestPage", today);
                // This page separates the date from the day's name with three spaces, where Row
                // uses one.
                Assert.Contains(Requests.Date(DateTime.Today) + "   " + DateTime.Today.DayOfWeek, today);
            }
        }

        [Fact]
        public void AChildWithoutRequestsIsToldSo()
        {
            using (var app = AppUnderTest.Start())
            {
                // Register lands on the children list, and the second child is chosen by its name
                // so the row number comes from the screen.
                app.Register();
                app.Do("row " + app.RowOf("Elif"));
                // The empty text shows that this child has no request, while the first child's
                // list has rows.
                Assert.Contains("No change request yet.", app.Do("tap Change requests"));
            }
        }

        [Fact]
        public void CancellingTheMorningBusForADayListsTheRequest()
        {
            using (var app = AppUnderTest.Start())
            {
                // A free day keeps the cancel from clashing with a seed request, so no warning
                // dialog comes between Yes and the success alert.
                var day = Requests.FreeSchoolDay();
                Requests.Open(app);
                Requests.New(app, day);
                // Toggling the switch does not send anything yet; it first asks for confirmation,
                // and the prompt names the morning bus.
                Assert.Contains("the student won't use the morning bus", app.Do("toggle MorningBusUsageSwitch"));
                app.Do("answer Yes");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                // After OK the list reloads, and waiting on the type text makes sure the new row
                // is there before its day and status are checked.
                Assert.Contains(Requests.Row(day) + " | Morning bus cancelled | Pending", app.Wait("Morning bus cancelled"));
            }
        }

        [Fact]
        public void AServerWarningAsksAgain_OkResendsIt_CancelSendsNothing()
        {
            using (var app = AppUnderTest.Start())
            {
                var day = Store.SchoolDay(2); // the seed's request 1 is on this day
                Requests.Open(app);
                Requests.New(app, day);
                // Cancelling the whole day on a day that already has a request makes the server
                // answer with a warning.
                app.Do("toggle AllDayCancelSwitch");
                app.Do("answer Yes");
                app.Wait("There is already a change request for this date.");
                // Cancel sends nothing and turns the switch back off, which leaves the page as it
                // was before.
                Assert.Contains("switch AllDayCancelSwitch off", app.Do("answer Cancel"));
                app.Do("toggle MorningBusUsageSwitch");
                app.Do("answer Yes");
                app.Wait("There is already a change request for this date.");
                // OK resends the same request as confirmed, and this time the server creates it.
                app.Do("answer OK");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                var list = app.Wait("Morning bus cancelled");
                Assert.Contains(Requests.Row(day) + " | Morning bus cancelled | Pending", list);
                // Only the resent morning cancel exists, because the all-day cancel dropped at
                // Cancel never became a request.
                Assert.DoesNotContain("Bus cancelled all day", list);
            }
        }

        [Fact]
        public void CancellingTheEveningBusNamesWhoMeetsTheChild()
        {
            using (var app = AppUnderTest.Start())
            {
                var day = Requests.FreeSchoolDay();
                Requests.Open(app);
                Requests.New(app, day);
                // The evening switch leads to the page that chooses who meets the child, instead
                // of sending at once.
                app.Do("toggle NightBusUsageSwitch");
                app.Do("answer Yes");
                // The heading carries the day in Date's form, and waiting for a listed person's
                // name makes sure the people have loaded.
                Assert.Contains(Requests.Date(day) + " choose who meets the student.", app.Wait("Zeynep"));
                // The confirmation prompt names the person whose switch was turned on.
                Assert.Contains("Mehmet Yılmaz may pick up", app.Do("toggle TrustedPersonSwitch"));
                app.Do("answer Yes");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                app.Wait("Evening bus cancelled");
                // RowOf escapes its text, so the pipes and slashes in the row text match
                // literally.
                app.Do("row " + app.RowOf(Requests.Row(day) + " | Evening bus cancelled | Pending"));
                Assert.Contains("Receiver: Mehmet Yılmaz.", app.Wait("Receiver"));
            }
        }

        /// <summary>
        /// ReceiverPeoplePage shows a warning as it shows a failure and goes back to the list: its
        /// "confirm and resend" branch is for EStatus.CONFIRM, which is the same value as WARNING.
        /// </summary>
        [Fact]
        public void AServerWarningOnTheReceiverPageGoesBackToTheListWithoutARequest()
        {
            using (var app = AppUnderTest.Start())
            {
                // This day has a seed request, so sending draws the warning.
                var day = Store.SchoolDay(2);
                Requests.Open(app);
                Requests.New(app, day);
                app.Do("toggle NightBusUsageSwitch");
                app.Do("answer Yes");
                app.Wait("Zeynep");
                app.Do("toggle TrustedPersonSwitch");
                app.Do("answer Yes");
                // The warning comes as an alert titled Warning with a single OK button and no
                // choice to confirm.
                Assert.Contains("alert \"Warning\": There is already a change request for this date.", app.Wait("There is already"));
                // OK goes straight back to the list instead of resending.
                var list = app.Do("answer OK");
                Assert.Contains("page ChangeRequestsListPage", list);
                // Waiting for a seed row lets the reloaded list appear before the test checks that
                // no evening row was added for the day.
                Assert.DoesNotContain(Requests.Row(day) + " | Evening bus cancelled", app.Wait("Morning stop change"));
            }
        }

        [Fact]
        public void AnOccasionalReceiverIsNamedForADay()
        {
            using (var app = AppUnderTest.Start())
            {
                var day = Requests.FreeSchoolDay();
                Requests.Open(app);
                Requests.New(app, day);
                // This entry opens the grouped receivers page, not a switch on the request page.
                app.Do("tap Someone else picks up");
                var groups = app.Wait("May always pick up");
                // Carriage returns are removed so the expected layout matches on any platform, and
                // the numbering runs on across both groups, 1 and then 2.
                Assert.Contains("group \"Picks up on given days\"\n    1. Zeynep | Kaya | switch TrustedPersonSwitch off\n    group \"May always pick up\"\n    2. Mehmet | Yılmaz\n", groups.Replace("\r", ""));
                Assert.Contains("Zeynep Kaya may pick up", app.Do("toggle TrustedPersonSwitch"));
                app.Do("answer Yes");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                app.Wait("Picked up by a trusted person");
                // A request for an occasional receiver is listed as picked up by a trusted person.
                app.Do("row " + app.RowOf(Requests.Row(day) + " | Picked up by a trusted person | Pending"));
                Assert.Contains("Receiver: Zeynep Kaya.", app.Wait("Receiver"));
            }
        }

        [Fact]
        public void AServerWarningForAnOccasionalReceiverIsResentWhenConfirmed()
        {
            using (var app = AppUnderTest.Start())
            {
                // This day has a seed request, so the send draws the warning.
                var day = Store.SchoolDay(2);
                Requests.Open(app);
                Requests.New(app, day);
                app.Do("tap Someone else picks up");
                app.Wait("Zeynep");
                app.Do("toggle TrustedPersonSwitch");
                app.Do("answer Yes");
                app.Wait("There is already a change request for this date.");
                // Cancel keeps the user on the grouped page with the switch off, ready to try
                // again.
                var screen = app.Do("answer Cancel");
                Assert.Contains("page GroupedReceiversPage", screen);
                Assert.Contains("switch TrustedPersonSwitch off", screen);
                app.Do("toggle TrustedPersonSwitch");
                app.Do("answer Yes");
                app.Wait("There is already a change request for this date.");
                // OK resends the request as confirmed, which this page does, unlike the receiver
                // page in the test above.
                app.Do("answer OK");
                app.Wait("Your request has been created.");
                app.Do("answer OK");
                Assert.Contains(Requests.Row(day) + " | Picked up by a trusted person | Pending", app.Wait("Picked up by a trusted person"));
            }
        }

        /// <summary>
        /// A list the user has closed no longer reloads on a push (offline it warned from the page
        /// left behind); a list shown again after a new request still reloads on one.
        /// </summary>
        [Fact]
        public void APushReloadsOnlyTheListInView()
        {
            using (var app = AppUnderTest.Start())
            {
                // Opening the list and then leaving it means that list no longer reloads when a
                // push arrives.
                Requests.Open(app);
                app.Do("back");
                app.Do("push Ali's evening request was cancelled");
                // The test goes offline before it dismisses the push alert, so a reload by the
                // closed list would show the connection warning.
                app.Do("offline");
                Assert.DoesNotContain("No internet connection.", app.Do("answer OK"));
                app.Do("online");
                // Opening the list again and coming back from a new request must restore its
                // reload on a push.
                app.Do("tap Change requests");
                app.Do("tap fab");
                app.Do("back");
                // Waiting for the pending row makes sure the reopened list has loaded.
                app.Wait("Evening bus cancelled | Pending");
                // Cancels request 2 on the backend and not through the app, so only a reload can
                // show the new status.
                app.Get("CancelChangeRequest?changeRequestId=2");
                app.Do("push Ali's evening request was cancelled");
                app.Do("answer OK");
                Assert.Contains("Evening bus cancelled | Cancelled", app.Wait("Evening bus cancelled | Cancelled"));
            }
        }
    }

    /// <summary>
    /// Steps and dates the change-request tests share.
    /// </summary>
    static class Requests
    {
        /// <summary>
        /// Signs in and opens Ali's change requests.
        /// </summary>
        public static string Open(AppUnderTest app)
        {
            // Uses the default parent, whose first child has the seed requests.
            app.Register();
            app.Do("row " + app.RowOf("Ali"));
            app.Do("tap Change requests");
            // Waits for a seed row, so callers get the list only after it has loaded.
            return app.Wait("Morning stop change");
        }

        /// <summary>
        /// Opens a new request from the list and picks its day.
        /// </summary>
        public static string New(AppUnderTest app, DateTime day)
        {
            app.Do("tap fab");
            // The picker is given the year-month-day form in the invariant culture, so the command
            // reads the same whatever the machine's culture.
            return app.Do("date MyDatePicker " + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A weekday 8 to 10 days ahead: it has buses, no seed request and no same-day cut-off.
        /// </summary>
        public static DateTime FreeSchoolDay()
        {
            // Saturday adds two days and Sunday one, so the result is 8 to 10 days ahead and falls
            // on a Monday whenever it starts on a weekend.
            var day = DateTime.Today.AddDays(8);
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            return day;
        }

        /// <summary>
        /// The invariant culture keeps the slashes and the month-first order on any machine; Row
        /// adds the day's name after one space.
        /// </summary>
        public static string Date(DateTime day) => day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// A day as a row of the list shows it: the date and the day's name.
        /// </summary>
        public static string Row(DateTime day) => Date(day) + " " + day.DayOfWeek;
    }
}
