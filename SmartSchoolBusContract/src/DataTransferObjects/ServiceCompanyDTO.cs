/*
 * Service company record: id, name, phone number and location; the sysadmin variant builds on it.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ServiceCompanyDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public LocationDTO Location { get; set; }
    }
}
