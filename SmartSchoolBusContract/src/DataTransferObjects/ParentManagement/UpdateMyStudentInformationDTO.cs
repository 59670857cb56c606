/*
 * Updates the avatar file of the student with the given id.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class UpdateMyStudentInformationDTO
    {
        public int StudentId { get; set; }
        public FileDTO Avatar { get; set; }
    }
}
