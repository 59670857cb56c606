/*
 * Full name and phone number of one staff member.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class ResponsibleStaff
    {
        public string Fullname { get; set; }
        public string PhoneNumber { get; set; }
    }
}
