using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Lists all change requests of one student, in the server's order. The page builds a new one
    /// each time it appears, so the list is loaded once, in the constructor.
    /// </summary>
    public class ChangeRequestsListViewModel : ViewModelBase
    {
        readonly ParentService parentService = new ParentService();
        readonly GetMyStudentsResponseDTO.StudentDTO student;
        readonly Color pageBackground;

        bool isActivityIndicatorRunning = true;
        bool isNoChangeRequest;
        Color noItemTextColor;
        ModifiedRequestModel selectedRequestOnList;

        public ObservableCollection<ModifiedRequestModel> ListOfChangeRequests { get; } = new ObservableCollection<ModifiedRequestModel>();
        public bool IsActivityIndicatorRunning { get { return isActivityIndicatorRunning; } set { SetProperty(ref isActivityIndicatorRunning, value); } }
        public bool IsNoChangeRequest { get { return isNoChangeRequest; } set { SetProperty(ref isNoChangeRequest, value); } }

        /// <summary>
        /// The page's own background until the list is known to be empty, so the "no request"
        /// text never shows while loading.
        /// </summary>
        public Color NoItemTextColor { get { return noItemTextColor; } set { SetProperty(ref noItemTextColor, value); } }

        /// <summary>
        /// Choosing a row opens its details; the selection is then cleared so the same row can be
        /// chosen again.
        /// </summary>
        public ModifiedRequestModel SelectedRequestOnList
        {
            get { return selectedRequestOnList; }
            set
            {
                // The list writes the same row back while it follows the change; that is no new
                // choice.
                if (value == selectedRequestOnList)
                    return;
                SetProperty(ref selectedRequestOnList, value);
                if (value != null)
                    OpenDetails(value);
            }
        }

        public ChangeRequestsListViewModel(GetMyStudentsResponseDTO.StudentDTO student, Color pageBackground)
        {
            this.student = student;
            this.pageBackground = pageBackground;
            NoItemTextColor = pageBackground;
            _ = LoadChangeRequests();
        }

        async Task LoadChangeRequests()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                IsActivityIndicatorRunning = false;
                await Application.Current.MainPage.DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }

            // DateTime.MinValue asks for every request, not only those after a last-seen date.
            APIResponse<GetMyStudentChangeRequestResponseDTO[]> response = await parentService.GetMyStudentChangeRequest(student.Id, DateTime.MinValue);
            IsActivityIndicatorRunning = false;
            if (response == null)
            {
                await Application.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                return;
            }
            if (response.Status == EStatus.Error)
            {
                await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                return;
            }

            foreach (var request in response.Data ?? new GetMyStudentChangeRequestResponseDTO[0])
            {
                ListOfChangeRequests.Add(new ModifiedRequestModel
                {
                    Id = request.Id,
                    CreatedOn = request.CreatedOn,
                    Type = request.Type,
                    Status = request.Status,
                    Title = request.Title,
                    RequestedDate = request.RequestedDate,
                    Context = request.Context
                });
            }
            IsNoChangeRequest = ListOfChangeRequests.Count == 0;
            NoItemTextColor = IsNoChangeRequest ? Color.Gray : pageBackground;
        }

        async void OpenDetails(ModifiedRequestModel request)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ChangeRequestDetailsPage(student, request, false, ""));
            SelectedRequestOnList = null;
        }
    }
}
