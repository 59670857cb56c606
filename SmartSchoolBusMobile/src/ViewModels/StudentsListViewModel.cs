/*
 * Lists the parent's children, loaded once from the constructor through the base class's
 * GetMyStudents. Choosing a child pushes that child's intermediate information page. When the call
 * gives null, nothing is set, so the list stays null and both visibility flags stay false.
 */
using System.Collections.ObjectModel;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// The parent's children; a chosen child opens its menu.
    /// </summary>
    public class StudentsListViewModel : NotificationBellViewModel
    {
        ObservableCollection<GetMyStudentsResponseDTO.StudentDTO> listOfPeople;
        GetMyStudentsResponseDTO.StudentDTO selectedStudentOnList;
        bool visibleIfNotEmpty;
        bool isStudentsListEmpty;

        public StudentsListViewModel()
        {
            LoadStudents();
        }

        public ObservableCollection<GetMyStudentsResponseDTO.StudentDTO> ListOfPeople
        {
            get { return listOfPeople; }
            set { SetProperty(ref listOfPeople, value); }
        }

        public GetMyStudentsResponseDTO.StudentDTO SelectedStudentOnList
        {
            get { return selectedStudentOnList; }
            set
            {
                SetProperty(ref selectedStudentOnList, value);
                if (value != null)
                    Application.Current.MainPage.Navigation.PushAsync(new StudentIntermediateInformationPage(value));
            }
        }

        public bool VisibleIfNotEmpty
        {
            get { return visibleIfNotEmpty; }
            set { SetProperty(ref visibleIfNotEmpty, value); }
        }

        public bool IsStudentsListEmpty
        {
            get { return isStudentsListEmpty; }
            set { SetProperty(ref isStudentsListEmpty, value); }
        }

        async void LoadStudents()
        {
            var students = await GetMyStudents();
            if (students == null)
                return;
            // A null Children array becomes an empty list, so the empty flag turns true instead of
            // the list staying null.
            ListOfPeople = new ObservableCollection<GetMyStudentsResponseDTO.StudentDTO>(students.Children ?? new GetMyStudentsResponseDTO.StudentDTO[0]);
            // The two flags are exact opposites, set together: with three children
            // VisibleIfNotEmpty is true and IsStudentsListEmpty is false; with none, the reverse.
            VisibleIfNotEmpty = ListOfPeople.Count > 0;
            IsStudentsListEmpty = ListOfPeople.Count == 0;
        }
    }
}
