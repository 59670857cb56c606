/*
 * Search result row for a student: id, names, avatar file and class name.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolSecurity
{
    public class SearchStudentDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public FileDTO Avatar { get; set; }
        public string ClassName { get; set; }
    }
}
