/*
 * Tests phone sign-in end to end: registering, the phone number rules, a wrong or expired SMS
 * code, unlocking with a stored PIN after Restart, and the keyboard on the PIN page. Each test
 * starts its own app. Register and AskForCode do the shared steps, and app.Api.LastSmsCode reads
 * the code the server sent.
 */
using System.IO;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class SignInTests
    {
        [Fact]
        public void RegisteringThePhoneOpensTheChildrenAndKeepsTheTokenAndPin()
        {
            using (var app = AppUnderTest.Start())
            {
                var screen = app.Register();
                Assert.Contains("page BottomBarMain", screen);
                Assert.Contains("Elif", screen);
                // After registration, properties.json in the device directory holds both an access
                // token and the PIN.
                var stored = File.ReadAllText(Path.Combine(app.DeviceDir, "properties.json"));
                Assert.Contains("access_token", stored);
                Assert.Contains(AppUnderTest.Pin, stored);
            }
        }

        [Fact]
        public void APhoneNumberIsTenDigitsWithoutTheLeadingZero()
        {
            using (var app = AppUnderTest.Start())
            {
                // Nine digits fail the length check. Ten digits with a leading 0 fail the other
                // check, so both rules are reached.
                app.Do("type TelephoneEntry 532123456");
                Assert.Contains("The phone number must have 10 digits.", app.Do("tap GET CODE"));
                app.Do("answer OK");
                app.Do("type TelephoneEntry 0532123456");
                Assert.Contains("Enter the phone number without the leading 0.", app.Do("tap GET CODE"));
                app.Do("answer OK");
                Assert.Contains("page GetCodePage", app.Screen());
                // Neither refused number led to an SMS, so the server holds no code for the phone.
                Assert.Null(app.Api.LastSmsCode(AppUnderTest.ParentPhone));
            }
        }

        [Fact]
        public void AWrongCodeStaysAndAnExpiredCodeCanBeSentAgain()
        {
            // A three-second code lifetime lets the test simply wait for the expiry alert.
            using (var app = AppUnderTest.Start(smsCodeSeconds: 3))
            {
                var first = app.AskForCode();
                // Types whichever of two codes differs from the one sent, so the code is wrong
                // whatever was sent.
                app.Do("type AccessCodeEntry " + (first == "1111" ? "2222" : "1111"));
                Assert.Contains("The code is wrong.", app.Do("tap APPROVE"));
                app.Do("answer OK");
                Assert.Contains("page ValidateCodePage", app.Screen());

                app.Wait("The code has expired.");
                app.Do("answer OK");
                Assert.Contains("Do you want a new code?", app.Do("tap Send again"));
                Assert.Contains("A new code will be sent by SMS.", app.Do("answer Send again"));
                app.Do("answer OK");
                var second = app.Api.LastSmsCode(AppUnderTest.ParentPhone);
                // The resend must produce a different code, and that code then passes and moves on
                // to choosing a PIN.
                Assert.NotEqual(first, second);

                app.Do("type AccessCodeEntry " + second);
                app.Do("tap APPROVE");
                Assert.Contains("page CreatePinPage", app.Wait("page CreatePinPage"));
            }
        }

        [Fact]
        public void AStoredPinUnlocksTheAppAndForgettingItRegistersAgain()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // Restart keeps the device directory, so the stored token and PIN lead to the
                // login page instead of phone entry.
                var screen = app.Restart();
                Assert.Contains("page LoginPage", screen);
                Assert.Contains("Welcome Ayşe Yılmaz", screen);

                app.Do("type PasswordEntry 654321");
                Assert.Contains("The PIN is wrong.", app.Do("tap SIGN IN"));
                app.Do("answer OK");
                app.Do("type PasswordEntry " + AppUnderTest.Pin);
                app.Do("tap SIGN IN");
                Assert.Contains("Ali", app.Wait("page BottomBarMain"));

                app.Restart();
                // Forgetting the PIN goes back to phone registration.
                Assert.Contains("page GetCodePage", app.Do("tap Forgot your PIN?"));
            }
        }

        [Fact]
        public void TheKeyboardOpensForThePinAndClosesWhenThePageGoes()
        {
            using (var app = AppUnderTest.Start())
            {
                app.Register();
                // The login page opens the keyboard for the PIN, and signing in, which leaves the
                // page, hides it.
                Assert.Contains("> keyboard shown", app.Restart());
                app.Do("type PasswordEntry " + AppUnderTest.Pin);
                Assert.Contains("> keyboard hidden", app.Do("tap SIGN IN"));
            }
        }
    }
}
