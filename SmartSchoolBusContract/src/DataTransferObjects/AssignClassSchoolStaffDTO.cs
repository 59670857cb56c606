/*
 * Request body linking one class to one school staff member by id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class AssignClassSchoolStaffDTO
    {
        public int ClassId { get; set; }
        public int SchoolStaffId { get; set; }
    }
}
