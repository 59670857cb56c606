/*
 * Shows a parent's notification messages in a list, lets the user open one to mark it read, load
 * further messages, or mark them all read. The page binds the collection passed in by the caller
 * and changes that same instance in place, so the caller's reference sees every addition and
 * clear. Tapping an item reads it through ParentService and then restyles it. The load-more tap
 * and ReadAllNotifications both go through GetNotifications, which fetches a MessageBoxDTO and
 * appends its messages. The Read All toolbar item appears only while at least one loaded message
 * is unread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPageWithNoMVVM : ContentPage
    {
        /// <summary>
        /// Shared with the caller and used as the list's item source; GetNotifications clears or
        /// appends to it, and its last Id is the paging cursor.
        /// </summary>
        ObservableCollection<ModifiedMessageDTO> notifications;
        /// <summary>
        /// Holds the most recently fetched box; it is replaced on each successful fetch.
        /// </summary>
        MessageBoxDTO notificationBox;
        private readonly ParentService parentService = new ParentService();
        public NotificationPageWithNoMVVM(ObservableCollection<ModifiedMessageDTO> notifications)
        {
            InitializeComponent();
            Title = AppResources.Notifications;
            this.notifications = notifications;
            NotificationList.ItemsSource = notifications;

            // An empty collection counts as all read, so no toolbar item is added.
            bool isAllRead = true;
            foreach (ModifiedMessageDTO notification in notifications)
            {
                if (notification.IsRead == false)
                {
                    isAllRead = false;
                    break;
                }
            }
            if (isAllRead == false)
            {
                ToolbarItems.Add(new ToolbarItem { Text = AppResources.ReadAll, Command = new Command(() => ReadAllNotifications()) });
            }
            else
            {
                ToolbarItems.Clear();
            }
        }
        private async void NotificationList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                ModifiedMessageDTO selectedNotification = (ModifiedMessageDTO)e.Item;
                // The tapped Id is paired with false here, whereas ReadAllNotifications passes
                // true.
                await parentService.ReadMesssage(selectedNotification.Id, false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(selectedNotification.Title, selectedNotification.Body, AppResources.OK);

                // These display fields change only after the alert is dismissed, and only on the
                // connected path.
                selectedNotification.IsRead = true;
                selectedNotification.ReadStatusColor = Xamarin.Forms.Color.FromHex("#3cba54");
                selectedNotification.FontIfBold = Xamarin.Forms.FontAttributes.None;
            }
            else
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
            // Clearing the selection removes the highlight whether or not the read succeeded.
            NotificationList.SelectedItem = null;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GetNotifications(true);
        }
        internal async void ReadAllNotifications()
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                MyActivityIndicator.IsRunning = true;
                // Sends Id 1 together with true, unlike the per-item call, which sends the real Id
                // and false.
                await parentService.ReadMesssage(1, true);
                // Not awaited, because GetNotifications is async void; it sets the indicator on
                // and off along its own path.
                GetNotifications(false);
                MyActivityIndicator.IsRunning = false;
            }
            else
            {
                MyActivityIndicator.IsRunning = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);

            }
        }

        /// <summary>
        /// With isFromLoadButton true, the last loaded Id is the cursor and results are appended.
        /// For example, a list ending at Id 42 requests GetMyMessages(42), and an empty list
        /// requests 0. With false, the list is cleared and fetched again from 0.
        /// </summary>
        async void GetNotifications(bool isFromLoadButton)
        {
            MyActivityIndicator.IsRunning = true;
            var lastMessageId = 0;
            if (isFromLoadButton)
            {
                lastMessageId = notifications.LastOrDefault()?.Id ?? 0;
            }
            else
            {
                notifications.Clear();
            }
            APIResponse<MessageBoxDTO> notificationBoxResponse = await parentService.GetMyMessages(lastMessageId);
            // When the response is null, Status becomes null, which falls through to default,
            // where the null check shows the connection error.
            switch (notificationBoxResponse?.Status)
            {
                case SmartSchoolBus.Contract.Enums.EStatus.ERROR:
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    break;
                default:
                    if (notificationBoxResponse == null)
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                        break;
                    }
                    notificationBox = notificationBoxResponse.Data;
                    if (notificationBox.Messages.Count() != 0)
                    {
                        foreach (MessageDTO notification in notificationBox.Messages)
                        {
                            // Only the server fields are copied. ReadStatusColor and FontIfBold
                            // keep their defaults, which the item-tapped handler sets after
                            // reading.
                            notifications.Add(new ModifiedMessageDTO()
                            {
                                Body = notification.Body,
                                CreatedOn = notification.CreatedOn,
                                Id = notification.Id,
                                IsRead = notification.IsRead,
                                Title = notification.Title,
                                Type = notification.Type,
                            });
                        }
                    }
                    bool isAllRead = true;
                    foreach (ModifiedMessageDTO notification in notifications)
                    {
                        if (notification.IsRead == false)
                        {
                            isAllRead = false;
                            break;
                        }
                    }
                    if (isAllRead == false)
                    {
                        // The item is cleared before it is added, so repeated loads never stack
                        // duplicate Read All buttons.
                        ToolbarItems.Clear();
                        ToolbarItems.Add(new ToolbarItem { Text = AppResources.ReadAll, Command = new Command(() => ReadAllNotifications()) });
                    }
                    else
                    {
                        ToolbarItems.Clear();
                    }
                    // This reassigns the same collection instance that was bound in the
                    // constructor.
                    NotificationList.ItemsSource = notifications;
                    MyActivityIndicator.IsRunning = false;

                    break;
            }
        }
    }
}
