/*
 * Unlocks the app with a six-character PIN for the user whose name and picture are already stored
 * on the device. The constructor keeps the notification context that opened the page, and InitXaml
 * fills the welcome text and picture from device properties. GoNextPage checks, in order, that the
 * entry is non-empty, has six characters, matches the stored PIN and that a connection exists. It
 * then replaces the app's MainPage with either the change-request detail page or the main
 * bottom-bar page. While that runs, the entry and the forgot-password link are disabled and
 * re-enabled afterwards.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using SmartSchoolBus.Contract;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Notification;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        string username;
        /// <summary>
        /// Id of the change request to fetch when the page was opened from a ChangeRequest
        /// notification.
        /// </summary>
        private int notificationId;
        public bool isFromNotification;
        int ChangeRequestId;
        ParentService parentService;
        ModifiedRequestModel requestInfo;
        /// <summary>
        /// Guards GoNextPage against a second tap while an earlier call is still awaiting, since
        /// async void handlers can overlap.
        /// </summary>
        bool isEnabled = true;
        string notificationMessageId = "";
        /// <summary>
        /// Compared with the ChangeRequest enum name to decide which page follows a successful
        /// login; any other value goes to the main page.
        /// </summary>
        string ENotificationTypeString = "";

        public LoginPage(bool IsFromNotification, int NotificationId, string eNotificationType, string notificationMessageId)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to named controls that only exist
            // once the XAML is loaded.
            InitXaml();
            isFromNotification = IsFromNotification;
            parentService = new ParentService();
            notificationId = NotificationId;
            this.notificationMessageId = notificationMessageId;
            ENotificationTypeString = eNotificationType;
        }


        void InitXaml()
        {
            username = (string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.NAME);
            // With no stored picture the bundled username icon is shown; otherwise the stored
            // string is parsed as a URI.
            if (string.IsNullOrEmpty((string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.PROFILEPIC)))
            {
                UserPicture.Source = "icon_username.png";
            }
            else
            {
                var uri = new Uri((string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.PROFILEPIC));
                {
                    // Remote picture is cached for 30 days, so it is not downloaded again on every
                    // login.
                    UserPicture.Source = new UriImageSource
                    {
                        CachingEnabled = true,
                        Uri = uri,
                        CacheValidity = new TimeSpan(30, 0, 0, 0)
                    };
                }
            }
            WelcomeText.Text = Resx.AppResources.LoginPage_WelcomeText + " " + username;
            PasswordEntry.Placeholder = Resx.AppResources.LoginPage_PasswordPlaceholder;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focusing the entry raises PasswordEntryFocused, which opens the keyboard as soon as
            // the page shows.
            PasswordEntry.Focus();
        }
        protected override void OnDisappearing()
        {
            // Closes the keyboard so it does not stay open over the next page.
            DependencyService.Get<IKeyboardDependencyService>().DisappearKeyboard();
            base.OnDisappearing();
        }

        private void PasswordEntryFocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Short asynchronous pause before asking the platform service to show the
                // keyboard.
                await Task.Run(() => Task.Delay(1));
                DependencyService.Get<IKeyboardDependencyService>().ShowKeyboard();
            });
        }

        public async void GoNextPage(object sender, EventArgs e)
        {

            if (isEnabled)
            {
                // Flag and controls are switched off before the first await, so a repeated
                // Completed or button event finds isEnabled false and does nothing.
                isEnabled = false;
                PasswordEntry.IsEnabled = false;
                ForgotPassword.IsEnabled = false;
                MyActivityIndicator.IsRunning = true;
                string enteredPassw = PasswordEntry.Text;

                if (!string.IsNullOrEmpty(enteredPassw))
                {

                    await Task.Delay(700); //for keyboard close effect
                    // ValidatePassword shows its own alert on failure, so a false result needs no
                    // message here and falls through to the re-enable steps.
                    if (ValidatePassword(enteredPassw))
                    {
                        if (enteredPassw == (string)App.Current.Properties[InDevicePropertyManager.PIN])
                        {
                            // Connectivity is checked only after the PIN matches; when offline a
                            // warning is shown and the user stays on this page.
                            if (InternetConnectionController.IsConnectionEstablished())
                            {
                                if (isFromNotification)
                                {
                                    if (ENotificationTypeString == ENotificationType.ChangeRequest.ToString()) // Eğer bildirim talep bildirimi ise
                                    {
                                        var response = await parentService.GetChangeRequestDetail(notificationId);
                                        // A null response and both error statuses show the same
                                        // notification error alert.
                                        if (response == null || response.Status == EStatus.BusinessError)
                                        {
                                            await DisplayAlert("", Resx.AppResources.NotificationDetailError, Resx.AppResources.OK);
                                        }
                                        else if (response.Status == EStatus.Error)
                                        {
                                            await DisplayAlert("", Resx.AppResources.NotificationDetailError, Resx.AppResources.OK);
                                        }
                                        else
                                        {
                                            // Copies the response fields into the model the detail
                                            // page takes; Status is read through Value, so it must
                                            // be present in a successful response.
                                            requestInfo = new ModifiedRequestModel()
                                            {
                                                Status = response.Data.Status.Value,
                                                Title = response.Data.Title,
                                                Context = response.Data.Context,
                                                CreatedOn = response.Data.CreatedOn,
                                                Id = response.Data.ChangeRequestId,
                                                RequestedDate = response.Data.RequestedDate,
                                                Type = response.Data.Type

                                            };
                                        }
                                        // A new, empty student object is passed along with the
                                        // request model, the notification flag and the message id.
                                        App.Current.MainPage = new NavigationPage(new ChangeRequestDetailsPage(new GetMyStudentsResponseDTO.StudentDTO(), requestInfo, isFromNotification, notificationMessageId));
                                    }
                                    else
                                    {
                                        App.Current.MainPage = new NavigationPage(new BottomBarMain());
                                    }
                                }
                                else
                                {
                                    App.Current.MainPage = new NavigationPage(new BottomBarMain());
                                }
                                
                            }
                            else
                            {
                                await DisplayAlert(Resx.AppResources.WARNING, Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                            }
                        }

                        else
                        {
                            await DisplayAlert("", Resx.AppResources.LoginPage_AlertDialogFalsePassword, Resx.AppResources.OK);
                        }
                    }
                }

                else
                {
                    await DisplayAlert("", Resx.AppResources.LoginPage_AlertDialogEmpty, Resx.AppResources.OK);
                }
                // Runs after every branch, including failed checks, so the user can try again.
                isEnabled = true;
                PasswordEntry.IsEnabled = true;
                ForgotPassword.IsEnabled = true;
                MyActivityIndicator.IsRunning = false;
            }
        }



        /// <summary>
        /// Accepts only an entry of exactly six characters, for example "12345" fails and "123456"
        /// passes; the characters themselves are not checked here.
        /// </summary>
        public bool ValidatePassword(string enteredPassword)
        {
            if (enteredPassword.Length != 6)
            {
                // The alert is not awaited, so false is returned at once while the dialog is still
                // showing.
                DisplayAlert("", Resx.AppResources.LoginPage_AlertDialogDigit, Resx.AppResources.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pushes the code-request page onto the current navigation stack instead of replacing
        /// MainPage, so the user can come back here.
        /// </summary>
        private async void GoForgotPassword(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new GetCodePage());
        }
    }

}
