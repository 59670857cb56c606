/*
 * School record with website, phone, location and student count, plus lists of company officers
 * and school staff.
 */
using System.Collections.Generic;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class SchoolDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Website { get; set; }
        public LocationDTO Location { get; set; }    
        public string PhoneNumber { get; set; }      
        public int NumberOfStudents { get; set; }
        public List<CompanyOfficerDTO> CompanyOfficers { get; set; }
        public List<SchoolStaffDTO> SchoolStaffs { get; set; }
    }
}
