/*
 * A parent's name, surname and phone number.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement
{
    public class ParentDTO
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string PhoneNumber { get; set; }
    }
}
