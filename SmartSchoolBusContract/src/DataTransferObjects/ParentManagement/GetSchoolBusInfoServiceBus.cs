using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    /// <summary>
    /// One bus serving the student, with its hostess and driver.
    /// </summary>
    public class GetSchoolBusInfoServiceBus
    {
        public int Id { get; set; }
        public string No { get; set; }
        public string Name { get; set; }
        public string PlateNumber { get; set; }
        public FileDTO Photo { get; set; }
        public GetSchoolBusInfoServiceBusStaff Hostess { get; set; }
        public GetSchoolBusInfoServiceBusStaff Driver { get; set; }
    }
}
