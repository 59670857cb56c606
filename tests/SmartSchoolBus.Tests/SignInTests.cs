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
                var stored = System.IO.File.ReadAllText(System.IO.Path.Combine(app.DeviceDir, "properties.json"));
                Assert.Contains("access_token", stored);
                Assert.Contains(AppUnderTest.Pin, stored);
            }
        }
    }
}
