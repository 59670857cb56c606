/*
 * User data plus the security user's school id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class SchoolSecurityDTO : UserDTO
    {
        public int SchoolId { get; set; }
    }
}
