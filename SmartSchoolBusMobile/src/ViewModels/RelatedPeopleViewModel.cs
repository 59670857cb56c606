/*
 * Loads the people trusted for one student and lists them; choosing one pushes that person's
 * details page along with the student. Loading starts from the constructor as an async void call,
 * so the list and its flags arrive later through SetProperty notifications. When offline, it
 * alerts and loads nothing. A failed or missing response shows the server's first message, or the
 * generic connection error.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// The people trusted to pick up a student; a chosen one opens their details.
    /// </summary>
    public class RelatedPeopleViewModel : ViewModelBase
    {
        readonly ParentService parentService = new ParentService();
        readonly GetMyStudentsResponseDTO.StudentDTO student;
        ObservableCollection<TrustedPersonDTO> trustedPeopleList;
        TrustedPersonDTO selectedPeopleOnList;
        bool isRelatedPeopleListEmpty;
        bool isActivityIndicatorRunning;
        Color noItemTextColor = Color.Gray;

        public RelatedPeopleViewModel(GetMyStudentsResponseDTO.StudentDTO student)
        {
            this.student = student;
            // Not awaited: the constructor returns before the service answers.
            LoadTrustedPeople();
        }

        public ObservableCollection<TrustedPersonDTO> TrustedPeopleList
        {
            get { return trustedPeopleList; }
            set { SetProperty(ref trustedPeopleList, value); }
        }

        public TrustedPersonDTO SelectedPeopleOnList
        {
            get { return selectedPeopleOnList; }
            set
            {
                SetProperty(ref selectedPeopleOnList, value);
                // This check also ends the re-entry caused by clearing below: that inner set sees
                // null, so it only notifies and pushes nothing.
                if (value != null)
                {
                    // PushAsync is not awaited, so the selection is cleared straight away.
                    Application.Current.MainPage.Navigation.PushAsync(new RelatedPersonDetailsPage(student, value));
                    // Cleared, or tapping the same person again after coming back selects nothing new.
                    SelectedPeopleOnList = null;
                }
            }
        }

        public bool IsRelatedPeopleListEmpty
        {
            get { return isRelatedPeopleListEmpty; }
            set { SetProperty(ref isRelatedPeopleListEmpty, value); }
        }

        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set { SetProperty(ref isActivityIndicatorRunning, value); }
        }

        public Color NoItemTextColor
        {
            get { return noItemTextColor; }
            set { SetProperty(ref noItemTextColor, value); }
        }

        async void LoadTrustedPeople()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }
            IsActivityIndicatorRunning = true;
            var response = await parentService.GetTrustedPeople(student.Id);
            IsActivityIndicatorRunning = false;
            // A null response also takes this branch, because null differs from Success.
            if (response?.Status != EStatus.Success)
            {
                await Application.Current.MainPage.DisplayAlert("", response?.Messages?.FirstOrDefault() ?? AppResources.ServiceConnectionErrorText, AppResources.OK);
                return;
            }
            // A null Data is treated as nobody, which sets the empty flag below.
            TrustedPeopleList = new ObservableCollection<TrustedPersonDTO>(response.Data ?? new TrustedPersonDTO[0]);
            // Set only after a successful load, so after a failure it stays false.
            IsRelatedPeopleListEmpty = TrustedPeopleList.Count == 0;
        }
    }
}
