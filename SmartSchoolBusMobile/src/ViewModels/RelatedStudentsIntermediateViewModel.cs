/*
 * Shows one student this parent picks up. The name and school come from the list entry at once;
 * detail and the receiver days then come from two service calls. Load runs from the constructor as
 * async void and awaits the detail call before the days call. Both calls must succeed before
 * anything is replaced, and otherwise a single alert reports the failure. On success the detail
 * values overwrite the list entry's, the authorization text is chosen and shown, and each day
 * becomes a row with a readable date.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// A student this parent picks up: whether always, and the days the parent is named receiver.
    /// </summary>
    public class RelatedStudentsIntermediateViewModel : ViewModelBase
    {
        readonly ParentService parentService = new ParentService();
        readonly GetMyStudentsResponseDTO.OtherStudentDTO student;
        string name;
        string surname;
        string studentSchoolName;
        string authorizationStatusText;
        bool isAuthorizationTextVisible;
        ObservableCollection<ModifiedGetAssignedDaysDTO> listOfMyDuties;
        bool isListVisible;
        bool isActivityIndicatorRunning;

        public RelatedStudentsIntermediateViewModel(GetMyStudentsResponseDTO.OtherStudentDTO student)
        {
            this.student = student;
            // Filled from the list entry so the header has text while Load is still waiting.
            Name = student.Name;
            Surname = student.Surname;
            StudentSchoolName = student.SchoolName;
            Load();
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string Surname
        {
            get { return surname; }
            set { SetProperty(ref surname, value); }
        }

        public string StudentSchoolName
        {
            get { return studentSchoolName; }
            set { SetProperty(ref studentSchoolName, value); }
        }

        public string AuthorizationStatusText
        {
            get { return authorizationStatusText; }
            set { SetProperty(ref authorizationStatusText, value); }
        }

        public bool IsAuthorizationTextVisible
        {
            get { return isAuthorizationTextVisible; }
            set { SetProperty(ref isAuthorizationTextVisible, value); }
        }

        public ObservableCollection<ModifiedGetAssignedDaysDTO> ListOfMyDuties
        {
            get { return listOfMyDuties; }
            set { SetProperty(ref listOfMyDuties, value); }
        }

        public bool IsListVisible
        {
            get { return isListVisible; }
            set { SetProperty(ref isListVisible, value); }
        }

        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set { SetProperty(ref isActivityIndicatorRunning, value); }
        }

        async void Load()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }
            // Keeps running across both calls and stops before the results are checked, so it also
            // stops on failure.
            IsActivityIndicatorRunning = true;
            var detail = await parentService.GetAssignedStudentDetailInfo(student.Id);
            var days = await parentService.GetAssignedDaysAsReceiver(student.Id);
            IsActivityIndicatorRunning = false;
            if (detail?.Status != EStatus.Success || days?.Status != EStatus.Success)
            {
                // The detail call's messages win when that call failed; otherwise the days call is
                // the one that failed. With detail at Success and days not, the days messages are
                // shown; with no messages at all, the generic error text is shown.
                var messages = detail?.Status != EStatus.Success ? detail?.Messages : days?.Messages;
                await Application.Current.MainPage.DisplayAlert("", messages?.FirstOrDefault() ?? AppResources.ServiceConnectionErrorText, AppResources.OK);
                return;
            }

            Name = detail.Data.StudentName;
            Surname = detail.Data.StudentSurname;
            StudentSchoolName = detail.Data.SchoolName;
            // PicksAllTheTime true picks the first text and false the second; the label stays
            // hidden until this point.
            AuthorizationStatusText = detail.Data.PicksAllTheTime ? AppResources.TrustedAuthorizationText1 : AppResources.TrustedAuthorizationText2;
            IsAuthorizationTextVisible = true;

            // A null Data gives an empty list, so IsListVisible ends false. Each DateString is the
            // short date, a space, then the local day name for the same date.
            ListOfMyDuties = new ObservableCollection<ModifiedGetAssignedDaysDTO>((days.Data ?? new SmartSchoolBus.Contract.DataTransferObjects.ParentManagement.GetAssignedDaysDTO[0]).Select(day => new ModifiedGetAssignedDaysDTO
            {
                Date = day.Date,
                Location = day.Location,
                Detail = day.Detail,
                DateString = new ShortDateStringCreator(day.Date).CreateShortDateString() + " " + new LocalDateName().getLocalDateName(day.Date)
            }));
            IsListVisible = ListOfMyDuties.Count > 0;
        }
    }
}
