using System;
using SmartSchoolBus.Contract.DataTransferObjects;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A day on which the parent picks up another family's student: where, and with which bus.
    /// </summary>
    public class TemporaryDutyModel
    {
        public DateTime DutyDate { get; set; }
        public LocationDTO Location { get; set; }
        public string BusDriverName { get; set; }
        public string BusDriverPhone { get; set; }
        public string BusPlateID { get; set; }
        public string BusPhoto { get; set; }
    }
}
