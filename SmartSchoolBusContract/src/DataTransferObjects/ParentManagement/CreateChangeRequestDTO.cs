/*
 * A parent's change request for a student on a date: change type, location, trusted person id,
 * culture string and a checked flag.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class CreateChangeRequestDTO
    {
        public EChangeRequest Type { get; set; }
        public DateTime Date { get; set; }
        public LocationDTO Location { get; set; }
        public int TrustedPersonId { get; set; }
        public int StudentId { get; set; }
        public string Culture { get; set; }
        public bool IsChecked { get; set; }
    }
}
