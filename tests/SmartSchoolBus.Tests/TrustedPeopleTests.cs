/*
 * Tests a child's trusted people: viewing, calling, granting always-pickup, removing, and adding
 * someone by phone number or from the phone book. OpenAlisPeople registers, opens the child's list
 * and waits for a seeded name. Adding goes through the fab: a first Continue looks the number up
 * and either fills and locks the name or leaves it to be typed, and a second Continue adds the
 * person. Number rules, lost connection, a stopped service and contact-list picks must each end in
 * an alert with the page still usable.
 */
using System.IO;
using Xunit;

namespace SmartSchoolBus.Tests
{
    /// <summary>
    /// Issue 11: a child's trusted people, adding one by phone or from the phone book.
    /// </summary>
    public class TrustedPeopleTests
    {
        static void OpenAlisPeople(AppUnderTest app)
        {
            app.Register();
            app.Do("row " + app.RowOf("Ali"));
            app.Do("tap Trusted people");
            app.Wait("Zeynep");
        }

        /// <summary>
        /// Takes any text RowOf can match in a row, such as a first name or a surname, and returns
        /// the details screen.
        /// </summary>
        static string Open(AppUnderTest app, string person) => app.Do("row " + app.RowOf(person));

        [Fact]
        public void ATrustedPersonIsCalledMayAlwaysPickUpAndIsRemoved()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                var details = Open(app, "Zeynep");
                // The phone label is stored without the leading 0, and the call dialog adds it.
                Assert.Contains("label TrustedPerson_Phone \"5342223344\"", details);
                Assert.Contains("switch CanPickAllTimeSwitch off", details);
                Assert.Contains("alert: Call 05342223344 ? [Yes][No]", app.Do("tap icon_phonenumber.png"));
                Assert.Contains("> call placed: tel:05342223344", app.Do("answer Yes"));
                app.Do("back");

                Open(app, "Zeynep");
                // Toggling asks for confirmation; after Yes, an OK alert reports the result and
                // the status label changes.
                Assert.Contains("Zeynep Kaya may always pick up the student.", app.Do("toggle CanPickAllTimeSwitch"));
                app.Do("answer Yes");
                Assert.Contains("label AuthorizationStatus \"May always pick up.\"", app.Do("answer OK"));
                app.Do("back");
                // Reopening the details still shows the switch on, so the change outlived the
                // page.
                Assert.Contains("switch CanPickAllTimeSwitch on", Open(app, "Zeynep"));

                // Removal takes two OKs, one to confirm and one to dismiss the result, after which
                // the list shows without that person.
                Assert.Contains("Zeynep Kaya will be removed", app.Do("tap Remove from trusted people"));
                app.Do("answer OK");
                var list = app.Do("answer OK");
                Assert.Contains("page RelatedPeoplePage", list);
                Assert.Contains("Mehmet", list);
                Assert.DoesNotContain("Zeynep", list);
            }
        }

        [Fact]
        public void DecliningKeepsTheSwitchAndThePerson()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                Open(app, "Mehmet");
                // This person starts with the switch on, and answering No must leave it on with no
                // further alert.
                app.Do("toggle CanPickAllTimeSwitch");
                var details = app.Do("answer No");
                Assert.Contains("switch CanPickAllTimeSwitch on", details);
                Assert.DoesNotContain("alert", details);
                app.Do("tap Remove from trusted people");
                Assert.Contains("page RelatedPersonDetailsPage", app.Do("answer Cancel"));

                // Leaving and reopening the list reloads the person, so the check below sees the
                // stored value rather than the page's.
                app.Do("back");
                app.Do("back");
                app.Do("tap Trusted people");
                app.Wait("Mehmet");
                Assert.Contains("switch CanPickAllTimeSwitch on", Open(app, "Mehmet"));
            }
        }

        [Fact]
        public void AKnownUsersPhoneFillsTheirNameAndAddsThem()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                app.Do("tap fab");
                app.Do("type PhoneNumber 5364445566");
                var screen = app.Do("tap Continue");
                // A known user's name is filled from the lookup and is disabled, so it can't be
                // edited.
                Assert.Contains("entry Name2 \"Can\" placeholder \"Name\" (disabled)", screen);
                Assert.Contains("entry Surname2 \"Öztürk\" placeholder \"Surname\" (disabled)", screen);
                // Turned on before adding, so the new person may always pick up, as the reopened
                // details show.
                app.Do("toggle EveryTimeAuthorizationSwitch");
                Assert.Contains("alert: The person has been added to the trusted people. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");
                Assert.Contains("switch CanPickAllTimeSwitch on", Open(app, "Öztürk"));
            }
        }

        [Fact]
        public void AnUnknownPhoneNeedsANameAndCreatesThePerson()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                app.Do("tap fab");
                app.Do("type PhoneNumber 5359998877");
                var screen = app.Do("tap Continue");
                // The regex needs the line to end right after the placeholder, so here the empty
                // name is editable, with no (disabled) mark.
                Assert.Matches("entry Name2 \"\" placeholder \"Name\"\r?\n", screen);
                Assert.Contains("alert: Please fill in every field. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");
                app.Do("type Name2 Ayla");
                app.Do("type Surname2 Kaya");
                Assert.Contains("alert: The person has been added to the trusted people. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");
                var details = Open(app, "Ayla");
                Assert.Contains("label TrustedPerson_Phone \"5359998877\"", details);
                Assert.Contains("switch CanPickAllTimeSwitch off", details);
            }
        }

        [Fact]
        public void PhoneRulesAndSomeoneAlreadyAdded()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                app.Do("tap fab");
                // The leading-zero rule is checked with ten digits and the length rule with nine.
                app.Do("type PhoneNumber 0536444556");
                Assert.Contains("alert: Enter the phone number without the leading 0. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");
                app.Do("type PhoneNumber 536444556");
                Assert.Contains("alert: The phone number must have 10 digits. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");

                // The parent's own number passes the lookup, but adding it fails with the generic
                // error and the form stays open.
                app.Do("type PhoneNumber " + AppUnderTest.ParentPhone);
                app.Do("tap Continue");
                Assert.Contains("alert: Something went wrong. Please try again. [OK]", app.Do("tap Continue"));
                Assert.Contains("page ControlAddedPersonPage2", app.Do("answer OK"));

                // A number already on the list sends the page back to the list.
                app.Do("type PhoneNumber 5331112233");
                app.Do("tap Continue");
                Assert.Contains("alert: This person has already been added. [OK]", app.Do("tap Continue"));
                Assert.Contains("page RelatedPeoplePage", app.Do("answer OK"));
            }
        }

        [Fact]
        public void AContactFromThePhoneBookFillsThePhone()
        {
            using (var app = AppUnderTest.Start())
            {
                // Written before the page opens. Each line is a name, a tab and a number, with
                // spacing and prefixes as typed in a phone book.
                File.WriteAllText(Path.Combine(app.DeviceDir, "contacts.tsv"), "Can Öztürk\t+90 536 444 55 66\nAyla Kaya\t0535 999 88 77\n");
                OpenAlisPeople(app);
                app.Do("tap fab");
                Assert.Contains("> permission Contacts granted", app.Do("tap Choose from contacts"));
                Assert.Contains("Ayla Kaya", app.Wait("Can Öztürk"));
                // The search ignores case: "öz" keeps the contact whose surname starts with "Öz"
                // and drops the other.
                Assert.DoesNotContain("Ayla Kaya", app.Do("type SearchBar öz"));

                app.Do("offline");
                // Picking a contact looks its number up, so it is refused while offline.
                Assert.Contains("alert: No internet connection. [OK]", app.Do("row 1"));
                app.Do("answer OK");
                app.Do("online");
                var screen = app.Do("row 1");
                Assert.Contains("page ControlAddedPersonPage2", screen);
                // The +90 prefix and the spaces are gone, leaving the ten digits the number rules
                // require.
                Assert.Contains("entry PhoneNumber \"5364445566\"", screen);
            }
        }

        [Fact]
        public void APickedContactReachesOnlyTheOpenPage()
        {
            using (var app = AppUnderTest.Start())
            {
                // A number this short makes the pick fail.
                File.WriteAllText(Path.Combine(app.DeviceDir, "contacts.tsv"), "Kısa Numara\t0532 12\n");
                OpenAlisPeople(app);
                // A first form is opened and closed before the one the contact is picked for.
                app.Do("tap fab");
                app.Do("back");
                app.Do("tap fab");
                app.Do("tap Choose from contacts");
                app.Wait("Kısa Numara");
                Assert.Contains("alert: Something went wrong. Please try again. [OK]", app.Do("row 1"));
                var screen = app.Do("answer OK");
                Assert.Contains("page ControlAddedPersonPage2", screen);
                // Only the open form answers the pick: after its one alert is dismissed, no second
                // alert appears.
                Assert.DoesNotContain("alert", screen);
            }
        }

        [Fact]
        public void TheNumberIsLookedUpAgainAfterNoConnectionOrTheContactList()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                app.Do("tap fab");
                app.Do("type PhoneNumber 5364445566");
                app.Do("offline");
                // An offline lookup fails; once back online, the same Continue looks the number up
                // again.
                Assert.Contains("alert: No internet connection. [OK]", app.Do("tap Continue"));
                app.Do("answer OK");
                app.Do("online");
                Assert.Contains("entry Name2 \"Can\" placeholder \"Name\" (disabled)", app.Do("tap Continue"));

                // Opening the contact list and backing out without a pick must not block the next
                // lookup.
                app.Do("tap Choose from contacts");
                app.Do("back");
                var screen = app.Do("tap Continue");
                Assert.Contains("entry Name2 \"Can\" placeholder \"Name\" (disabled)", screen);
                Assert.DoesNotContain("alert", screen);
            }
        }

        [Fact]
        public void WithTheServiceDownTheNumberIsNeitherKnownNorNew()
        {
            using (var app = AppUnderTest.Start())
            {
                OpenAlisPeople(app);
                app.Do("tap fab");
                app.Do("type PhoneNumber 5364445566");
                // The server stops after the number is typed, so the lookup itself fails.
                app.Api.StopAsync().Wait();
                Assert.DoesNotContain("crash", app.Do("tap Continue"));
                var screen = app.Do("answer OK");
                Assert.Contains("page ControlAddedPersonPage2", screen);
                Assert.DoesNotContain("busy", screen);
                // The form stays, with no busy indicator and no name field, since the number is
                // neither known nor new.
                Assert.DoesNotContain("entry Name2", screen);
            }
        }
    }
}
