/*
 * Base for tab pages that show a bell. Its constructor starts loading the messages without
 * waiting. Once they arrive it stores them, sets the unread count and its flag, and enables
 * tapping; a tap pushes the inbox page with the stored collection. Derived view models also share
 * the service client and GetMyStudents, which checks the connection, runs the spinner around the
 * call, and turns any failure into an alert and a null result.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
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
    /// The bell of the tab pages: the count of unread messages, and the inbox it opens.
    /// </summary>
    public abstract class NotificationBellViewModel : ViewModelBase
    {
        /// <summary>
        /// Protected so that derived view models call the server through the same client.
        /// </summary>
        protected readonly ParentService parentService = new ParentService();
        /// <summary>
        /// Replaced, not filled, when messages arrive. The open command reads this field only when
        /// it runs, so a tap gets the collection loaded last.
        /// </summary>
        ObservableCollection<ModifiedMessageDTO> messages = new ObservableCollection<ModifiedMessageDTO>();
        bool isNotPageClickEnabled;
        bool isThereAnyNotification;
        int unReadNotificationCount;
        bool isActivityIndicatorRunning;
        Color noItemTextColor = Color.Gray;

        protected NotificationBellViewModel()
        {
            OpenNotificationsListCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new NotificationPageWithNoMVVM(messages)));
            // Runs from the base constructor, so it starts before any derived constructor body.
            LoadNotifications();
        }

        public Command OpenNotificationsListCommand { get; }

        /// <summary>
        /// The bell can be tapped once the messages have arrived.
        /// </summary>
        public bool IsNotPageClickEnabled
        {
            get { return isNotPageClickEnabled; }
            set { SetProperty(ref isNotPageClickEnabled, value); }
        }

        public bool IsThereAnyNotification
        {
            get { return isThereAnyNotification; }
            set { SetProperty(ref isThereAnyNotification, value); }
        }

        public int UnReadNotificationCount
        {
            get { return unReadNotificationCount; }
            set { SetProperty(ref unReadNotificationCount, value); }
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

        async void LoadNotifications()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
                return;
            var response = await parentService.GetMyMessages(0);
            // Offline or failed loads are silent: the bell stays untappable and shows no count.
            if (response?.Data == null)
                return;
            messages = new ObservableCollection<ModifiedMessageDTO>(response.Data.Messages.Select(ModifiedMessageDTO.From));
            UnReadNotificationCount = response.Data.UnreadMessageCount;
            // For example, an unread count of 3 sets the count to 3 and the flag to true; a count
            // of 0 sets the flag to false.
            IsThereAnyNotification = UnReadNotificationCount > 0;
            IsNotPageClickEnabled = true;
        }

        /// <summary>
        /// The parent's children and the students the parent picks up, or null after telling the
        /// user why not.
        /// </summary>
        protected async Task<GetMyStudentsResponseDTO> GetMyStudents()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return null;
            }
            // The spinner runs only around the service call.
            IsActivityIndicatorRunning = true;
            var response = await parentService.GetMyStudents();
            IsActivityIndicatorRunning = false;
            // The null-conditional makes a null response count as a failure too. A null response
            // shows the connection error text; otherwise the server's first message is shown, or
            // that same text when there is none.
            if (response?.Status != EStatus.Success)
            {
                await Application.Current.MainPage.DisplayAlert("", response?.Messages?.FirstOrDefault() ?? AppResources.ServiceConnectionErrorText, AppResources.OK);
                return null;
            }
            return response.Data;
        }
    }
}
