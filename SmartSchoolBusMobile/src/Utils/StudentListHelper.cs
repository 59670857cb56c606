/*
 * Keeps a static student list. Every assignment to AllStudents rebuilds StudentsGrouped: students
 * are sorted by Name and grouped by its first character. For example, Ali, Can and Ayşe become
 * group A (Ali, Ayşe) and group C (Can).
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using System.Collections.ObjectModel;
using System.Linq;

namespace SmartSchoolBusMobile.Utils
{
    public static class StudentListHelper
    {
        /// <summary>
        /// Replaced with a new collection on each regroup, so code holding the previous instance
        /// keeps the old groups.
        /// </summary>
        public static ObservableCollection<Grouping<string, GetMyStudentsResponseDTO.StudentDTO>> StudentsGrouped { get; set; }
        private static ObservableCollection<GetMyStudentsResponseDTO.StudentDTO> allStudents;
        /// <summary>
        /// Assigning null makes the regroup throw, since OrderBy rejects a null source.
        /// </summary>
        public static ObservableCollection<GetMyStudentsResponseDTO.StudentDTO> AllStudents { get { return allStudents; } set { allStudents = value; GroupStudents(); } }

        /// <summary>
        /// Runs each time AllStudents is set, so StudentsGrouped follows the list. Every Name must
        /// be non-empty, or it throws.
        /// </summary>
        static void GroupStudents()
        {
            var listGrouped = AllStudents.OrderBy(student => student.Name).GroupBy(student => student.Name[0].ToString()).Select(_studentGroup => new Grouping<string, GetMyStudentsResponseDTO.StudentDTO>(_studentGroup.Key, _studentGroup));
            StudentsGrouped = new ObservableCollection<Grouping<string, GetMyStudentsResponseDTO.StudentDTO>>(listGrouped);
        }
    }
}
