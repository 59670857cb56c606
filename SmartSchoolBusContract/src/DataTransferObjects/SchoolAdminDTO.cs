/*
 * User data plus the admin's school id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class SchoolAdminDTO : UserDTO
    {
        public int SchoolId { get; set; }
    }
}
