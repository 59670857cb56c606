/*
 * Student and school names, plus a pick-up flag, for an assigned student.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{ 
    public class AssignedStudentResponseDTO 
    {
        public string StudentName { get; set; }
        public string StudentSurname { get; set; }
        public string SchoolName { get; set; }
        public bool PicksAllTheTime { get; set; }
    }
}
