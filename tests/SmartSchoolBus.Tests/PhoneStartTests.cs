/*
 * Checks which page the app opens on, judged by what its device folder holds: an empty folder
 * starts at phone-number entry, and a pin kept in properties.json starts at the PIN login. Both
 * starts share the same folder, which is deleted at the end.
 */
using System;
using System.IO;
using SmartSchoolBus.Device;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class PhoneStartTests
    {
        [Fact]
        public void StartsOnGetCodePageThenOnLoginPageOnceAPinIsStored()
        {
            var deviceDir = Path.Combine(Path.GetTempPath(), "phone-start-" + Guid.NewGuid().ToString("N"));
            using (var phone = Phone.Start(deviceDir))
            {
                var screen = phone.Screen;
                Assert.Contains("page GetCodePage", screen);
                Assert.Contains("entry TelephoneEntry \"\" placeholder \"5XX - XXX - XX - XX\"", screen);
                Assert.Contains("entry TelephoneEntry \"5321234567\"", phone.Do("type TelephoneEntry 5321234567"));
            }

            // Application.Properties as the device keeps them, with a PIN the app stored.
            File.WriteAllText(Path.Combine(deviceDir, "properties.json"), "{ \"pin\": { \"Type\": \"System.String, System.Private.CoreLib\", \"Value\": \"123456\" } }");
            using (var phone = Phone.Start(deviceDir))
            {
                // The same folder, now with a stored pin, opens at the login page.
                Assert.Contains("page LoginPage", phone.Screen);
            }
            Directory.Delete(deviceDir, true);
        }
    }
}
