/*
 * Lets a user add a trusted person for a selected student through two taps of one Continue button.
 * The first tap with a given phone number validates it and asks the parent service whether a
 * parent with that number exists. It then shows the name fields, filled and locked for a known
 * parent or left open for a new one. A second tap with the unchanged number either links the
 * existing person or creates a new one, then closes the page and sends a "Hi" message. The number
 * can be typed or received from the contacts page by message; APIPhone and isUserExist carry the
 * lookup result between taps, and leaving the page clears APIPhone.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlAddedPersonPage2 : ContentPage
    {
        /// <summary>
        /// Student the trusted person is added to; only its Id is sent to the service.
        /// </summary>
        private GetMyStudentsResponseDTO.StudentDTO student;
        /// <summary>
        /// Created anew on every Continue tap, so it is set before any service call.
        /// </summary>
        private ParentManagementBaseService parentManagementBaseService;
        /// <summary>
        /// One instance is reused across attempts to create a new person, and every field is
        /// overwritten before each call.
        /// </summary>
        private NewTrustedPersonInfoDTO newTrustedPerson = new NewTrustedPersonInfoDTO();
        private bool isFirstStep = true;
        /// <summary>
        /// Number the shown name fields belong to; Continue compares the entry against it to choose
        /// between lookup and saving.
        /// </summary>
        private string APIPhone = "";
        /// <summary>
        /// Result of the last lookup, true when a parent was found; it picks which save call the
        /// second step makes.
        /// </summary>
        private bool isUserExist;
        public ControlAddedPersonPage2(GetMyStudentsResponseDTO.StudentDTO SelectedStudent)
        {

            student = SelectedStudent;
            // The controls are built before subscribing, so PhoneNumber exists when the first
            // number message arrives.
            InitializeComponent();
            SubscribeToNextPage();

        }

        public void SubscribeToNextPage()
        {
            // Contact numbers arrive by message with the key "PhoneNumberHandler" from a sender
            // typed as string. The subscription is made once per page instance and removed when
            // the page is closed.
            MessagingCenter.Subscribe<string, string>(this, "PhoneNumberHandler", async (sender, args) =>
            {
                string phoneNumber = args;

                phoneNumber = phoneNumber.Replace(" ", string.Empty);
                var digits = phoneNumber.ToCharArray();
                string clearPhone = "";

                try
                {
                    // Keeps only the last 10 characters of the spaceless number, in order: at i =
                    // 9 it reads digits[Length - 10], at i = 0 the final character. For "+90 532
                    // 123 45 67" the spaceless 13 characters give "5321234567", so a country
                    // prefix or leading zero is dropped.
                    for (int i = 9; i >= 0; i--)
                    {
                        clearPhone = clearPhone + digits.GetValue(digits.Length - 1 - i);
                    }
                }
                catch (Exception)
                {
                    // A number shorter than 10 characters fails on the first read, since index
                    // Length - 10 is negative. For 7 characters it reads index -3, so the alert
                    // shows, clearPhone stays empty and the entry is cleared.
                    await DisplayAlert("", Resx.AppResources.ErrorText, Resx.AppResources.OK);
                }
                PhoneNumber.Text = clearPhone;
            });
        }

        /// <summary>
        /// Returns null when the number is valid, otherwise the message of the first failing check.
        /// "0532123456" stops at the leading zero, "532123456" at the length check, and
        /// "53212345a7" at parsing.
        /// </summary>
        private string IsTelephoneValid(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return Resx.AppResources.PhoneValidator_IsNullOrEmpty;
            }
            if (phoneNumber[0] == '0')
            {
                return Resx.AppResources.PhoneValidator_ZeroCheck;
            }
            if (phoneNumber.Length != 10)
            {
                return Resx.AppResources.PhoneValidator_ValidCheck;
            }
            long number;
            // Parsing only confirms the text is digits alone, with no sign or spaces; the parsed
            // value is discarded.
            if (Int64.TryParse(phoneNumber, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                return null;
            }
            return Resx.AppResources.PhoneValidator_CorrectnessCheck;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Hiding the name section on leave means the fields show again only after the next
            // lookup. APIPhone is cleared with it, so the next tap looks the number up again.
            UserEntryLayout.IsVisible = false;
            APIPhone = "";
            // Under ContactListPage the page stays in the stack and still takes the picked
            // number; once closed it is out of the stack and stops listening.
            if (!Navigation.NavigationStack.Contains(this))
            {
                MessagingCenter.Unsubscribe<string, string>(this, "PhoneNumberHandler");
            }
        }

        private async void GoContactsPage(object sender, EventArgs e)
        {
            // The status is read after the request. Any result other than Granted shows the alert
            // on the main thread and keeps the user on this page.
            await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", Resx.AppResources.GiveContactPermission, Resx.AppResources.OK);
                });
                return;
            }
            else
            {
                await Navigation.PushAsync(new ContactListPage());
            }
        }

        private async void Continue_Clicked(object sender, EventArgs e)
        {
            // The service is chosen on each tap from the configuration flag, either the dummy or
            // the real parent service.
            if (ConfigurationReader.IS_DUMMY_MODE)
            {
                parentManagementBaseService = new DummyParentService();
            }
            else
            {
                parentManagementBaseService = new ParentService();
            }
            // The step is decided from the entry on every tap. After a lookup of "5321234567",
            // tapping again with the same text saves, while changing any character sends the next
            // tap back to the lookup.
            if (APIPhone != PhoneNumber.Text)
            {
                isFirstStep = true;
            }
            else
            {
                isFirstStep = false;
            }
            if (isFirstStep)
            {
                // A null entry means nothing was ever typed. An empty string passes this check,
                // and IsTelephoneValid then reports it as empty.
                if (PhoneNumber.Text != null)
                {
                    // Validation runs twice on failure: once to decide here, and again in the else
                    // branch to get the message shown.
                    if (IsTelephoneValid(PhoneNumber.Text) == null)
                    {
                        var PhoneNumberText = PhoneNumber.Text;

                        if (InternetConnectionController.IsConnectionEstablished())
                        {
                            MyActivityIndicator.IsRunning = true;
                            var ApiResponse = await parentManagementBaseService.DoesParentExist(PhoneNumberText);
                            // A null response was already reported by the service; the number is
                            // looked up again on the next tap.
                            if (ApiResponse == null)
                            {
                                MyActivityIndicator.IsRunning = false;
                                return;
                            }
                            // Success means a parent with this number exists. The names come from
                            // Data and are locked so they cannot be edited; a null Data leaves
                            // both fields empty.
                            if (ApiResponse.Status == SmartSchoolBus.Contract.Enums.EStatus.Success)
                            {
                                UserEntryLayout.IsVisible = true;
                                Name2.Text = ApiResponse.Data?.Name;
                                Name2.IsEnabled = false;
                                Surname2.Text = ApiResponse.Data?.Surname;
                                Surname2.IsEnabled = false;
                                MyActivityIndicator.IsRunning = false;
                                isFirstStep = false;
                                isUserExist = true;
                            }
                            else
                            {
                                // Every status other than Success is handled as an unknown person,
                                // whose name and surname the user must type.
                                isFirstStep = false;
                                UserEntryLayout.IsVisible = true;
                                Name2.IsEnabled = true;
                                Surname2.IsEnabled = true;
                                MyActivityIndicator.IsRunning = false;
                                isUserExist = false;
                            }
                        }
                        else
                        {
                            // Returning here leaves APIPhone unchanged, so the next tap repeats
                            // the lookup.
                            await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                            return;
                        }
                        // Set only after a lookup, so the next tap with the same number goes to the
                        // second step.
                        APIPhone = PhoneNumberText;
                    }
                    else
                    {
                        await DisplayAlert("", IsTelephoneValid(PhoneNumber.Text), Resx.AppResources.OK);
                        return;
                    }
                }
                else
                {
                    await DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_FillBlanks, Resx.AppResources.OK);
                    return;
                }
            }
            else
            {
                // Only the last lookup's result decides between linking an existing person and
                // creating a new one.
                if (isUserExist == true)
                {
                    if (PhoneNumber.Text != null)
                    {
                        if (IsTelephoneValid(PhoneNumber.Text) == null)
                        {
                            var PhoneNumberText = PhoneNumber.Text;

                            if (InternetConnectionController.IsConnectionEstablished())
                            {
                                MyActivityIndicator.IsRunning = true;
                                // For an existing person only the student Id, the number and the
                                // switch state are sent; the locked names are not.
                                var ApiResponse = await parentManagementBaseService.AddTrustedPerson(student.Id, PhoneNumberText, EveryTimeAuthorizationSwitch.IsToggled);
                                if (ApiResponse == null || ApiResponse.Status == SmartSchoolBus.Contract.Enums.EStatus.Fail)
                                {
                                    // MessageId 2 is treated as already added and closes the
                                    // page. Any other failure, with another MessageId or none,
                                    // stops the spinner, shows the error and keeps the page open.
                                    if (ApiResponse?.MessageId != 2)
                                    {
                                        MyActivityIndicator.IsRunning = false;
                                        await DisplayAlert("", Resx.AppResources.ErrorText, Resx.AppResources.OK);
                                    }
                                    else
                                    {
                                        MyActivityIndicator.IsRunning = false;
                                        await DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_UserExistsMessage, Resx.AppResources.OK);
                                        await Navigation.PopAsync();
                                        // Sent after the page is popped, with this page as sender,
                                        // so pages subscribed to "Hi" from this type can react to
                                        // the change.
                                        MessagingCenter.Send(this, "Hi");
                                    }
                                }
                                else
                                {
                                    MyActivityIndicator.IsRunning = false;
                                    await DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_TrustedAddedMessage, Resx.AppResources.OK);
                                    await Navigation.PopAsync();
                                    MessagingCenter.Send(this, "Hi");
                                }

                            }
                            else
                            {
                                await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                            }
                        }
                        else
                        {
                            await DisplayAlert("", IsTelephoneValid(PhoneNumber.Text), Resx.AppResources.OK);
                            return;
                        }
                    }
                    else
                    {
                        await DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_FillBlanks, Resx.AppResources.OK);
                        return;
                    }
                }
                else
                {
                    // A new person needs all three fields non-empty, because the names are sent
                    // along with the number.
                    if (!string.IsNullOrEmpty(Name2.Text) && !string.IsNullOrEmpty(Surname2.Text) && !string.IsNullOrEmpty(PhoneNumber.Text))
                    {
                        if (IsTelephoneValid(PhoneNumber.Text) == null)
                        {
                            newTrustedPerson.Name = Name2.Text;
                            newTrustedPerson.Surname = Surname2.Text;
                            newTrustedPerson.CellPhoneNumber = PhoneNumber.Text;
                            // SSN is always sent as an empty string, since the page has no field
                            // for it.
                            newTrustedPerson.SSN = string.Empty;
                            // CanPickAllTime follows the switch at the moment of the tap.
                            if (EveryTimeAuthorizationSwitch.IsToggled)
                            {
                                newTrustedPerson.CanPickAllTime = true;
                            }
                            else
                            {
                                newTrustedPerson.CanPickAllTime = false;
                            }

                            if (InternetConnectionController.IsConnectionEstablished())
                            {
                                MyActivityIndicator.IsRunning = true;
                                var ApiResponse = await parentManagementBaseService.CreateAndAddTrustedPerson(student.Id, newTrustedPerson);

                                // Any failure, including a null response, shows the generic error
                                // and keeps the page open. Unlike the existing-person branch, no
                                // MessageId is checked.
                                if (ApiResponse == null || ApiResponse.Status == SmartSchoolBus.Contract.Enums.EStatus.Fail)
                                {
                                    MyActivityIndicator.IsRunning = false;
                                    await DisplayAlert("", Resx.AppResources.ErrorText, Resx.AppResources.OK);
                                }
                                else
                                {
                                    MyActivityIndicator.IsRunning = false;
                                    await DisplayAlert("", Resx.AppResources.SaveUser2_TrustedPersonAddedMessage, Resx.AppResources.OK);
                                    await Navigation.PopAsync();
                                    MessagingCenter.Send(this, "Hi");
                                }
                            }
                            else
                            {
                                await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                            }
                        }
                        else
                        {
                            await DisplayAlert("", IsTelephoneValid(PhoneNumber.Text), Resx.AppResources.OK);
                            return;
                        }
                    }
                    else
                    {
                        await DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_FillBlanks, Resx.AppResources.OK);
                        return;
                    }
                }
                // Reached whenever the second step ends without an early return, whether saving
                // succeeded, failed or found no connection. This keeps APIPhone equal to the
                // entry, so a retry goes straight to saving again without a new lookup.
                APIPhone = PhoneNumber.Text;
            }

        }
    }
}
