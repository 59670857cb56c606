/*
 * Splits a student list into two arrays. Children holds plain StudentDTO entries. Others holds
 * OtherStudentDTO entries, which add the parent's name and surname to every StudentDTO field.
 */
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Helper;
using static SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.GetMyStudentsResponseDTO;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetMyStudentsResponseDTO
    {
        public StudentDTO[] Children { get; set; }


        public OtherStudentDTO[] Others { get; set; }

        public class StudentDTO
        {
            public int Id { get; set; }
            /// <summary>
            /// Null when the student has no class id; ClassInformation is a separate text field
            /// that is not derived from it.
            /// </summary>
            public int? ClassId { get; set; }
            public string ClassInformation { get; set; }
            public string StudentNo { get; set; }
            public string Name { get; set; }
            public string Surname { get; set; }
            public string SchoolName { get; set; }
            public int SchoolId { get; set; }
            public FileDTO Photo { get; set; }
            public EPickAuthorizationType PickAuthorizationType { get; set; }

            /// <summary>
            /// Nested inside StudentDTO, so from outside it is named
            /// GetMyStudentsResponseDTO.StudentDTO.EPickAuthorizationType. EVERYDAY is 0 and
            /// SPECIFIED_DAYS is 1, so a new StudentDTO starts as EVERYDAY.
            /// </summary>
            public enum EPickAuthorizationType
            {
                EVERYDAY,
                SPECIFIED_DAYS
            }
        }

        public class OtherStudentDTO : StudentDTO
        {
            public string ParentName { get; set; }
            public string ParentSurname { get; set; }
        }
    }
}
