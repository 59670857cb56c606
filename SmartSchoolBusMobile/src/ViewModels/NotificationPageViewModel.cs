/*
 * Backs the inbox page with a message collection handed in by the caller, so messages appended
 * here land in that same collection. A tap checks connectivity, reports the message as read to
 * ParentService, shows it in an alert and then restyles its row. Load more asks for the page that
 * follows the last listed message and appends what comes back.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// The inbox: a tapped message is shown and marked read; "load more" appends older messages.
    /// </summary>
    public class NotificationPageViewModel : ViewModelBase
    {
        readonly ParentService parentService = new ParentService();
        readonly Page page;
        bool isActivityIndicatorRunning;

        public NotificationPageViewModel(ObservableCollection<ModifiedMessageDTO> notifications, Page page)
        {
            NotificationList = notifications;
            this.page = page;
        }

        public ObservableCollection<ModifiedMessageDTO> NotificationList { get; }

        /// <summary>
        /// Computed from the collection, so it raises no change by itself; LoadMoreTapped raises it
        /// after appending.
        /// </summary>
        public bool IsListNotEmpty => NotificationList.Count > 0;

        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set { SetProperty(ref isActivityIndicatorRunning, value); }
        }

        public async void notificationItemTapped(ModifiedMessageDTO notification)
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await page.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }
            await parentService.ReadMesssage(notification.Id, false);
            await page.DisplayAlert(notification.Title, notification.Body, AppResources.OK);
            // Set only after the alert is dismissed, so the row takes its read style once the
            // message has been seen.
            notification.IsRead = true;
            notification.ReadStatusColor = Color.FromHex("#3cba54");
            notification.FontIfBold = FontAttributes.None;
        }

        public async void LoadMoreTapped()
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await page.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }
            IsActivityIndicatorRunning = true;
            // The paging point is the Id of the last listed message, or 0 when the list is empty.
            // With a last Id of 57, the call gets 57.
            var response = await parentService.GetMyMessages(NotificationList.LastOrDefault()?.Id ?? 0);
            // Cleared before the result is checked, so the spinner also stops when the call fails.
            IsActivityIndicatorRunning = false;
            if (response?.Data == null)
            {
                await page.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                return;
            }
            foreach (var message in response.Data.Messages)
                NotificationList.Add(ModifiedMessageDTO.From(message));
            OnPropertyChanged(nameof(IsListNotEmpty));
        }
    }
}
