/*
 * Loads the parent's students once, when constructed, through GetMyStudents of the base class, and
 * keeps only the other students this parent may pick up. It groups them by their parent's full
 * name into StudentGroup collections, each a list with a heading, which the page shows as a
 * grouped list. Two flags decide whether the list or the empty text is visible. Choosing a student
 * opens a page for that student.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// The students whose parents trust this parent to pick them up, grouped by their parent.
    /// </summary>
    public class MyResponsibleStudentsViewModel : NotificationBellViewModel
    {
        /// <summary>
        /// Null until loading succeeds. It is replaced as a whole, so the setter's notification
        /// refreshes the list.
        /// </summary>
        ObservableCollection<StudentGroup> listOfPeople;
        GetMyStudentsResponseDTO.OtherStudentDTO selectedStudentOnList;
        bool visibleIfNotEmpty;
        bool isRelatedStudentsListEmpty;

        public MyResponsibleStudentsViewModel()
        {
            // Not awaited. The base constructor has already started loading the bell's messages
            // before this runs.
            LoadStudents();
        }

        /// <summary>
        /// The students of one parent, under the parent's name.
        /// </summary>
        public class StudentGroup : ObservableCollection<GetMyStudentsResponseDTO.OtherStudentDTO>
        {
            public StudentGroup(string heading, System.Collections.Generic.IEnumerable<GetMyStudentsResponseDTO.OtherStudentDTO> students) : base(students)
            {
                Heading = heading;
            }

            public string Heading { get; }
        }

        public ObservableCollection<StudentGroup> ListOfPeople
        {
            get { return listOfPeople; }
            set { SetProperty(ref listOfPeople, value); }
        }

        public GetMyStudentsResponseDTO.OtherStudentDTO SelectedStudentOnList
        {
            get { return selectedStudentOnList; }
            set
            {
                SetProperty(ref selectedStudentOnList, value);
                // The navigation is started without being awaited.
                if (value != null)
                    Application.Current.MainPage.Navigation.PushAsync(new RelatedStudentsIntermediatePage(value));
            }
        }

        public bool VisibleIfNotEmpty
        {
            get { return visibleIfNotEmpty; }
            set { SetProperty(ref visibleIfNotEmpty, value); }
        }

        public bool IsRelatedStudentsListEmpty
        {
            get { return isRelatedStudentsListEmpty; }
            set { SetProperty(ref isRelatedStudentsListEmpty, value); }
        }

        async void LoadStudents()
        {
            var students = await GetMyStudents();
            // GetMyStudents has already told the user why. The list stays null and both flags stay
            // false, so neither the list nor the empty text shows.
            if (students == null)
                return;
            var others = students.Others ?? new GetMyStudentsResponseDTO.OtherStudentDTO[0];
            // The key is the name and surname joined by a space: "A" and "B" give the heading "A
            // B". Parents with the same full name share one group, and groups keep the order in
            // which they first appear.
            ListOfPeople = new ObservableCollection<StudentGroup>(others
                .GroupBy(student => student.ParentName + " " + student.ParentSurname)
                .Select(group => new StudentGroup(group.Key, group)));
            // After a successful load, exactly one of these two flags is true.
            VisibleIfNotEmpty = others.Length > 0;
            IsRelatedStudentsListEmpty = others.Length == 0;
        }
    }
}
