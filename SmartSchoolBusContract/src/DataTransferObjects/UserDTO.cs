using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// Base of every user of the system: parents, staff, drivers, hostesses and students.
    /// </summary>
    public class UserDTO
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
        public FileDTO Avatar { get; set; }
    }
}
