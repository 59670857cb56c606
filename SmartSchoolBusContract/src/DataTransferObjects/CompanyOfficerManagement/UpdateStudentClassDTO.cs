/*
 * Moves a student, given by id, into the class with the given id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class UpdateStudentClassDTO
    {
        public int StudentId { get; set; }
        public int ClassId { get; set; }
    }
}
