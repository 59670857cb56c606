/*
 * Covers the first tab and the inbox: the children list with each child's entry page, and the
 * bell's unread count, the paged message list, reading one message and reading all. Screens are
 * compared with the backend's own answers, which Messages fetches with the app's stored token, so
 * dates and read flags are checked against what the server holds. DateText rebuilds the app's date
 * text, a short US date and then the hour and minute, for those comparisons.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class ChildrenAndInboxTests
    {
        /// <summary>
        /// The entries a child's page offers; the first test and the offline test both walk through
        /// all of them.
        /// </summary>
        static readonly string[] Entries = { "Student", "School", "School bus", "Trusted people", "Change requests" };

        [Fact]
        public void TheFirstTabListsMyChildrenAndARowOpensItsFiveEntries()
        {
            using (var app = AppUnderTest.Start())
            {
                // Register waits for the first child's name, so the list has loaded.
                var screen = app.Register();
                // A row gives the image URL, first name, surname and school joined by " | ", and
                // the image is served from the backend's files.
                Assert.Contains("1. " + app.Api.BaseUrl + "/files/ali.png | Ali | Yılmaz | Kadıköy Bilim Koleji", screen);
                Assert.Contains("2. " + app.Api.BaseUrl + "/files/elif.png | Elif | Yılmaz | Kadıköy Bilim Koleji", screen);

                screen = app.Do("row 2");
                Assert.Contains("page StudentIntermediateInformationPage", screen);
                Assert.Contains("image StudentProfilePic " + app.Api.BaseUrl + "/files/elif.png", screen);
                // Each entry must show as a tappable label.
                Assert.All(Entries, entry => Assert.Contains("label \"" + entry + "\" (tap)", screen));
                Assert.Contains("page SchoolBusInfoPage", app.Do("tap School bus"));
            }
        }

        [Fact]
        public void OfflineEveryEntryWarnsInsteadOfOpening()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("row 1");
                // Going offline after the page has opened makes each tap meet the connection check
                // instead of loading a page.
                app.Do("offline");
                foreach (var entry in Entries)
                {
                    Assert.Contains("alert \"Warning\": No internet connection. [OK]", app.Do("tap " + entry));
                    // OK leaves the user on the same page, so the next entry can be tried.
                    Assert.Contains("page StudentIntermediateInformationPage", app.Do("answer OK"));
                }
            }
        }

        [Fact]
        public void AParentWithoutChildrenSeesTheEmptyText()
        {
            using (var app = AppUnderTest.Start())
            {
                // This phone's parent has no children, so Register waits for the empty text
                // instead of a child's name.
                var screen = app.Register("5364445566", "No student yet.");
                Assert.Contains("page BottomBarMain > StudentsListPage", screen);
                Assert.DoesNotContain("1. ", screen);
            }
        }

        [Fact]
        public void TheBellCountsTheUnreadAndOpeningAMessageShowsAndReadsIt()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // The bell's badge is a tappable label with the unread count, and it shows up
                // after loading.
                Assert.Contains("label \"3\" (tap)", app.Wait("label \"3\" (tap)"));
                var screen = app.Do("tap bell75.png");
                // The backend's newest message supplies the date expected on the first row.
                var newest = Messages(app).First();
                Assert.Contains("page NotificationPageWithNoMVVM \"Notifications\"", screen);
                Assert.Contains("1. " + DateText(newest["CreatedOn"]) + " | Change request created", screen);
                // A row 10 and no row 11 mean the first page holds exactly ten messages.
                Assert.Contains("10. ", screen);
                Assert.DoesNotContain("11. ", screen);

                app.Do("row " + app.RowOf("Elif will be picked up soon"));
                screen = app.Wait("alert \"Elif will be picked up soon\"");
                Assert.Contains("alert \"Elif will be picked up soon\": Bus K-7 is two stops away from Göztepe Parkı. [OK]", screen);
                app.Do("answer OK");
                // Opening the message must mark message 11 as read on the server.
                Assert.True((bool)Messages(app).Single(m => (int)m["Id"] == 11)["IsRead"]);
                app.Do("back");
                // Back on the tabs the badge has dropped by one, from 3 to 2.
                Assert.Contains("label \"2\" (tap)", app.Wait("label \"2\" (tap)"));
            }
        }

        [Fact]
        public void LoadMoreAppendsOlderMessagesOfflineATapWarnsAndReadAllReadsEvery()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                app.Do("tap bell75.png");
                app.Do("tap Load more");
                // Load more appends instead of replacing, so rows 11 and 12 follow the first ten.
                var screen = app.Wait("12. ");
                Assert.Contains("1. " + DateText(Messages(app).First()["CreatedOn"]) + " | Change request created", screen);
                // Messages(app, 3) returns the messages older than id 3; the first and last of
                // them must be rows 11 and 12.
                Assert.Contains("11. " + DateText(Messages(app, 3).First()["CreatedOn"]) + " | Ali got on the bus", screen);
                Assert.Contains("12. " + DateText(Messages(app, 3).Last()["CreatedOn"]) + " | Welcome", screen);
                Assert.Contains("toolbar: [Read all]\n", screen.Replace("\r", ""));

                app.Do("offline");
                // Offline, opening a message warns instead.
                Assert.Contains("alert \"Warning\": No internet connection. [OK]", app.Do("row 1"));
                app.Do("answer OK");
                app.Do("online");
                // The offline tap marked nothing as read, so the server still counts three unread.
                Assert.Equal(3, Messages(app).Count(m => !(bool)m["IsRead"]));

                screen = app.Do("tap Read all");
                // Read all disappears once every message is read, and row 10 is still listed.
                Assert.DoesNotContain("Read all", screen);
                Assert.Contains("10. ", screen);
                Assert.All(Messages(app), m => Assert.True((bool)m["IsRead"]));
            }
        }

        /// <summary>
        /// Formats a date from the backend as the app shows it, a US short date followed by a
        /// 24-hour time.
        /// </summary>
        static string DateText(JToken date) => ((DateTime)date).ToString("d", CultureInfo.GetCultureInfo("en-US")) + " " + ((DateTime)date).ToString("HH:mm");

        /// <summary>
        /// The parent's messages on the backend, newest first, older than the given id (0: the newest).
        /// </summary>
        static JArray Messages(AppUnderTest app, int lastSeenMessageId = 0) => (JArray)app.Get("GetMyMessages?lastSeenMessageId=" + lastSeenMessageId)["Data"]["Messages"];
    }
}
