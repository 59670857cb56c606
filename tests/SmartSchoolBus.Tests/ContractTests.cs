using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Notification;
using Xunit;

namespace SmartSchoolBus.Tests
{
    public class ContractTests
    {
        // The app sends these by name (a push's Type, a query's direction), so each must print as itself.
        [Fact]
        public void NamesSentAsTextPrintAsThemselves()
        {
            Assert.Equal("ChangeRequest", ENotificationType.ChangeRequest.ToString());
            Assert.Equal("Forward", EDirection.Forward.ToString());
            Assert.Equal("Reverse", EDirection.Reverse.ToString());
        }
    }
}
