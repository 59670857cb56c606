/*
 * A route name, and a parent's name, surname and phone; this ParentDTO is separate from the outer
 * namespace's UserDTO-based one.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff
{
    public class RouteDTO
    {
        public string Name { get; set; }
    }

    public class ParentDTO
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string PhoneNumber { get; set; }
    }
}
