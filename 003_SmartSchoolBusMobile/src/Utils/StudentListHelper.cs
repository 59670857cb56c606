using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using System.Collections.ObjectModel;
using System.Linq;

namespace SmartSchoolBusMobile.Utils
{
    public static class StudentListHelper
    {
        public static ObservableCollection<Grouping<string, GetMyStudentsResponseDTO.StudentDTO>> StudentsGrouped { get; set; }
        public static ObservableCollection<GetMyStudentsResponseDTO.StudentDTO> AllStudents { get; set; }

        /// <summary>
        /// Runs once on first use of the class. AllStudents must already be non-null by then, and
        /// every Name non-empty, or the initializer throws.
        /// </summary>
        static StudentListHelper()
        {
            // Groups are keyed by the first character of the name, in name order. Example: "Ali"
            // and "Ayşe" fall under "A".
            var listGrouped = AllStudents.OrderBy(student => student.Name).GroupBy(student => student.Name[0].ToString()).Select(_studentGroup => new Grouping<string, GetMyStudentsResponseDTO.StudentDTO>(_studentGroup.Key, _studentGroup));
            StudentsGrouped = new ObservableCollection<Grouping<string, GetMyStudentsResponseDTO.StudentDTO>>(listGrouped);
        }
    }
}
