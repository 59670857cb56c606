/*
 * User data plus the staff member's school id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class SchoolStaffDTO : UserDTO
    {
        public int SchoolId { get; set; }
    }
}
