/*
 * School record with id, name, phone, map location, website and logo file;
 * GetCompanyOfficerStaffSchoolDTO hides the last two.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement
{
    public class SchoolDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public LocationDTO Location { get; set; }
        public string WebSite { get; set; }
        public FileDTO Logo { get; set; }
    }
}
