/*
 * User data plus an array of school ids.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class CompanyOfficerStaffDTO : UserDTO
    {
        public int[] SchoolIds { get; set; }
    }
}
