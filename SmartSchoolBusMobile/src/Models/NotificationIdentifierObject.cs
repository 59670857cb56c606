namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// The ids a phone is reached by for pushes, handed from the platform to the app.
    /// </summary>
    public class NotificationIdentifierObject
    {
        public string DeviceIdentifier { get; set; }
        public string PushNotificationIdentifier { get; set; }
        public string OS { get; set; }
    }
}
