/*
 * Registers a device for push notifications with its identifiers and language, and an operating
 * system value that may be null.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class SaveDeviceDTO
    {
        public string DeviceIdentifier { get; set; }
        public string PushNotificationIdentifier { get; set; }
        public EMobileOperationSystem? OperatingSystem { get; set; }
        public string Language { get; set; }
    }
}
