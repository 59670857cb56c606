/*
 * Shows one change request in two passes: the constructor fills the page from the list row it was
 * given, then LoadDetail fetches the request's detail and overwrites the same fields, adding the
 * requested and offered addresses. Both passes go through ShowRequest, which also decides whether
 * the request is a stop change and whether it can still be cancelled. The detail kept by the
 * second pass is what the map commands need, so they find no address until it has arrived.
 * Accepting an offer and cancelling both ask for confirmation, check the connection and call the
 * service; on success they load the detail again so the status and buttons follow the server.
 */
using System;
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
    /// One change request: what was asked, its status, and for a stop change the requested and
    /// any offered stop. The request can be cancelled while it is still open, and an offered stop
    /// can be accepted.
    /// </summary>
    public class ChangeRequestDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// All server calls of this page go through this one client.
        /// </summary>
        readonly ParentService parentService = new ParentService();
        /// <summary>
        /// Null when opened from a notification whose detail could not be fetched.
        /// </summary>
        readonly ModifiedRequestModel request;
        /// <summary>
        /// Set only by a successful LoadDetail. Before that it is null, and ShowOnMap then reports
        /// that no address is known.
        /// </summary>
        GetChangeRequestDetailResponseDTO detail;

        string requestedChangeTitle, requestedDate, createdOn, contextInfo, authorizationStatus, requestedAddress, offeredAddress;
        Color statusTextColor;
        /// <summary>
        /// Flags that show or enable parts of the page; they stay false until ShowRequest or
        /// LoadDetail sets them.
        /// </summary>
        bool isTypeOfAddressChange, isNewOfferAvaible, isAcceptButtonAvaible, isCancelEnabled;
        /// <summary>
        /// Starts true so the page opens with the spinner. Every path through the constructor or
        /// LoadDetail sets it false again.
        /// </summary>
        bool isActivityIndicatorRunning = true;

        public string RequestedChangeTitle { get { return requestedChangeTitle; } set { SetProperty(ref requestedChangeTitle, value); } }
        public string RequestedDate { get { return requestedDate; } set { SetProperty(ref requestedDate, value); } }
        public string CreatedOn { get { return createdOn; } set { SetProperty(ref createdOn, value); } }
        public string ContextInfo { get { return contextInfo; } set { SetProperty(ref contextInfo, value); } }
        public string AuthorizationStatus { get { return authorizationStatus; } set { SetProperty(ref authorizationStatus, value); } }
        public Color StatusTextColor { get { return statusTextColor; } set { SetProperty(ref statusTextColor, value); } }
        public bool IsTypeOfAddressChange { get { return isTypeOfAddressChange; } set { SetProperty(ref isTypeOfAddressChange, value); } }
        public string RequestedAddress { get { return requestedAddress; } set { SetProperty(ref requestedAddress, value); } }
        public bool IsNewOfferAvaible { get { return isNewOfferAvaible; } set { SetProperty(ref isNewOfferAvaible, value); } }
        public string OfferedAddress { get { return offeredAddress; } set { SetProperty(ref offeredAddress, value); } }
        public bool IsAcceptButtonAvaible { get { return isAcceptButtonAvaible; } set { SetProperty(ref isAcceptButtonAvaible, value); } }
        public bool IsCancelEnabled { get { return isCancelEnabled; } set { SetProperty(ref isCancelEnabled, value); } }
        public bool IsActivityIndicatorRunning { get { return isActivityIndicatorRunning; } set { SetProperty(ref isActivityIndicatorRunning, value); } }

        public Command ShowRequestedLocationOnMap { get; }
        public Command ShowOfferedLocationOnMap { get; }
        public Command AcceptTheNewOffer { get; }
        public Command CancelMyRequestCommand { get; }

        public ChangeRequestDetailsViewModel(GetMyStudentsResponseDTO.StudentDTO student, ModifiedRequestModel request, bool isFromNotification, string notificationMessageId)
        {
            this.request = request;
            // Both map commands share ShowOnMap; the flag says whether the offered stop is added.
            ShowRequestedLocationOnMap = new Command(async () => await ShowOnMap(false));
            ShowOfferedLocationOnMap = new Command(async () => await ShowOnMap(true));
            AcceptTheNewOffer = new Command(async () => await AcceptOffer());
            CancelMyRequestCommand = new Command(async () => await CancelRequest());

            int messageId;
            // The message is marked read only when the page came from a notification and its id
            // parses as a number; otherwise the read call is skipped.
            if (isFromNotification && int.TryParse(notificationMessageId, out messageId))
                MarkMessageRead(messageId);

            // Without a row there is no id to load, so the page shows only the error title and
            // stops the spinner.
            if (request == null)
            {
                IsActivityIndicatorRunning = false;
                RequestedChangeTitle = AppResources.NotificationDetailError;
                return;
            }
            // The list's row is shown at once; the detail then fills in the rest.
            ShowRequest(request.Title, request.RequestedDate, request.CreatedOn, request.Context, request.Status);
            // The discard starts LoadDetail without waiting, since a constructor cannot await; the
            // spinner shows while it runs.
            _ = LoadDetail();
        }

        async void MarkMessageRead(int messageId)
        {
            // Without a connection nothing is sent and the message stays unread.
            if (InternetConnectionController.IsConnectionEstablished())
                await parentService.ReadMesssage(messageId, false);
        }

        async Task LoadDetail()
        {
            // IsOnline has already shown the connection warning, so only the spinner needs
            // stopping.
            if (!await IsOnline())
            {
                IsActivityIndicatorRunning = false;
                return;
            }
            IsActivityIndicatorRunning = true;
            APIResponse<GetChangeRequestDetailResponseDTO> response = await parentService.GetChangeRequestDetail(request.Id);
            IsActivityIndicatorRunning = false;
            // A null response means the service could not be reached. An Error status or missing
            // data is shown with the general error text instead.
            if (response == null)
            {
                await Alert(AppResources.ServiceConnectionErrorText);
                return;
            }
            if (response.Status == EStatus.Error || response.Data == null)
            {
                await Alert(AppResources.ErrorText);
                return;
            }

            detail = response.Data;
            // The detail's status wins when it has one; otherwise the row's status is kept. For
            // example, a row that is PENDING and a detail with no status leave the page at
            // PENDING.
            EApprovementStatus status = detail.Status ?? request.Status;
            ShowRequest(detail.Title, detail.RequestedDate, detail.CreatedOn, detail.Context, status);
            // Each address prefers the plain text field, then the location's address, then the
            // no-info text.
            RequestedAddress = FirstText(detail.RequestedAddress, detail.RequestedLocation?.Address);
            OfferedAddress = FirstText(detail.OfferedAddress, detail.OfferedLocation?.Address);
            // An offer can be accepted only when the request was diverted and the detail carries
            // an offered location; the accept button follows the same rule.
            IsNewOfferAvaible = status == EApprovementStatus.DIVERTED && detail.OfferedLocation != null;
            IsAcceptButtonAvaible = IsNewOfferAvaible;
        }

        /// <summary>
        /// Both passes call this, so every field set here is overwritten when the detail arrives.
        /// It reads request.Type, which the constructor ensures is not null before either call.
        /// </summary>
        void ShowRequest(string title, DateTime requested, DateTime created, string context, EApprovementStatus status)
        {
            RequestedChangeTitle = title;
            RequestedDate = new ShortDateStringCreator(requested).CreateShortDateString();
            CreatedOn = new ShortDateStringCreator(created).CreateShortDateString();
            ContextInfo = context;
            // The status name is the resource key for its localized label; a status with no
            // matching key gives null.
            AuthorizationStatus = AppResources.ResourceManager.GetString(status.ToString(), AppResources.Culture);
            StatusTextColor = ModifiedRequestModel.StatusColorOf(status);
            // Only these three station-change types count as stop changes, which show the address
            // parts of the page.
            IsTypeOfAddressChange = request.Type == EChangeRequest.CHANGE_BUS_STATION_IN_MORNING
                || request.Type == EChangeRequest.CHANGE_BUS_STATION_AFTER_SCHOOL
                || request.Type == EChangeRequest.CHANGE_BUS_STATION_AND_RECEIVER_TRUSTED_PERSON;
            // Only a request nobody has closed yet can be cancelled.
            IsCancelEnabled = status == EApprovementStatus.PENDING || status == EApprovementStatus.SUBMITTED
                || status == EApprovementStatus.READ || status == EApprovementStatus.DIVERTED;
        }

        static string FirstText(string text, string otherText)
        {
            // Whitespace-only counts as blank. For example, "  " and "x" give "x", and two blank
            // values give the no-info text.
            return !string.IsNullOrWhiteSpace(text) ? text : !string.IsNullOrWhiteSpace(otherText) ? otherText : AppResources.NO_INFO_TEXT;
        }

        static Task Alert(string text)
        {
            // An untitled alert with one OK button; the task ends when the user closes it.
            return Application.Current.MainPage.DisplayAlert("", text, AppResources.OK);
        }

        static async Task<bool> IsOnline()
        {
            // The warning is shown here, so callers only need to stop when the result is false.
            if (InternetConnectionController.IsConnectionEstablished())
                return true;
            await Alert(AppResources.InternetConnectionWarning);
            return false;
        }

        /// <summary>
        /// With the offer, both the requested and the offered stop are shown.
        /// </summary>
        async Task ShowOnMap(bool withOffer)
        {
            // Both come from the fetched detail, so before LoadDetail succeeds both are null and
            // the not-found alert is shown.
            LocationDTO requested = detail?.RequestedLocation;
            LocationDTO offered = detail?.OfferedLocation;
            // The requested stop is always needed; the offered stop is needed only when the offer
            // is to be shown.
            if (requested == null || (withOffer && offered == null))
            {
                await Alert(AppResources.AdressInfo_NotFound);
                return;
            }
            // Checked after the addresses, so a missing address is reported even when offline.
            if (!await IsOnline())
                return;
            Page page = withOffer ? new ShowLocationPage(requested, offered) : new ShowLocationPage(requested);
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        async Task AcceptOffer()
        {
            // Without a request there is no id to reply to.
            if (request == null)
                return;
            // The user confirms first and the connection is checked after, so the network warning
            // only comes once the user has agreed.
            if (!await Application.Current.MainPage.DisplayAlert("", AppResources.ApproveNewLocation, AppResources.YES, AppResources.NO))
                return;
            if (!await IsOnline())
                return;

            IsActivityIndicatorRunning = true;
            // IsApproved true accepts the offered stop for this request's id.
            APIResponse response = await parentService.ReplyCompanyOfficerBusStopChangeRequest(
                new ReplyCompanyOfficerBusStopChangeRequestDTO { RepliedChangeRequestId = request.Id, IsApproved = true });
            IsActivityIndicatorRunning = false;
            // A null or empty (Status 0) response has already been reported by ParentService.
            if (response == null || response.Status == 0)
                return;
            // Any other non-success status is shown with the server's first message.
            if (response.Status != EStatus.Success)
            {
                await Alert(FirstMessage(response));
                return;
            }
            // Reloading brings back the server's new status, which updates the accept and cancel
            // buttons.
            await LoadDetail();
        }

        async Task CancelRequest()
        {
            if (request == null)
                return;
            if (!await Application.Current.MainPage.DisplayAlert("", AppResources.ConfirmCancelRequest, AppResources.YES, AppResources.NO))
                return;
            if (!await IsOnline())
                return;

            IsActivityIndicatorRunning = true;
            APIResponse response = await parentService.CancelChangeRequest(request.Id);
            IsActivityIndicatorRunning = false;
            // Unlike AcceptOffer, a null response is reported here with the connection error text.
            if (response == null)
            {
                await Alert(AppResources.ServiceConnectionErrorText);
                return;
            }
            if (response.Status != EStatus.Success)
            {
                await Alert(FirstMessage(response));
                return;
            }
            // The success alert is awaited first, so the reload starts only after the user closes
            // it.
            await Alert(AppResources.ChangeCancelledSuccesfully);
            await LoadDetail();
        }

        static string FirstMessage(APIResponse response)
        {
            // The server's first message, or the general error text when the list is null or
            // empty.
            return response.Messages != null && response.Messages.Count > 0 ? response.Messages[0] : AppResources.ErrorText;
        }
    }
}
