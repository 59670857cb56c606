/*
 * A date with its location and a detail text.
 */
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class GetAssignedDaysDTO
    {
        public DateTime Date { get; set; }
        public LocationDTO Location { get; set; }
        public string Detail { get; set; }
    }
}
