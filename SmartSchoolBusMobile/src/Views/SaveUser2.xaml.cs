/*
 * Collects a name, surname, phone and identity number for a new trusted person of one student,
 * checks them, and sends them through ParentService when a connection exists. The constructor
 * stores the student and the phone it is given and puts that phone into the phone field.
 * Save_Clicked2 checks that every field is filled, then the phone via IsTelephoneValid, then the
 * identity number via IsSsnValid, and only then copies the fields into newTrustedPerson and calls
 * the service. On success it leaves both this page and the one beneath it.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    // This page for save new user.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveUser2 : ContentPage
    {
        /// <summary>
        /// Only its Id is used, as the first argument to CreateAndAddTrustedPerson.
        /// </summary>
        private GetMyStudentsResponseDTO.StudentDTO currentStudent;

        // New trusted person.
        NewTrustedPersonInfoDTO newTrustedPerson = new NewTrustedPersonInfoDTO();

        private string phone;
        private bool IsFirst = true;

        // Current parent service.
        private ParentService parentManagementService = new ParentService();

        // Constructor of page.
        public SaveUser2(GetMyStudentsResponseDTO.StudentDTO student, string phone)
        {
            InitializeComponent();
            currentStudent = student;
            this.phone = phone;

            Name2.Focus();
            InitXaml();
        }

        // For design of page.
        private void InitXaml()
        {
            PhoneNumber2.Text = phone;
        }

        // This method is called when the page disappears.
        protected override void OnDisappearing()
        {
            // Resolves the keyboard service registered for the running platform so the keyboard is
            // closed when the page leaves the screen.
            var keyboardService = DependencyService.Get<IKeyboardDependencyService>();
            keyboardService.DisappearKeyboard();

            base.OnDisappearing();
        }

        // This method return error message if phone number is not valid.
        // If phone number is valid return null.
        private string IsTelephoneValid(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return AppResources.PhoneValidator_IsNullOrEmpty;

            // The leading-zero check comes before the length check, so "0532123456" gets the zero
            // message even though it has 10 characters.
            if (phoneNumber[0] == '0')
                return AppResources.PhoneValidator_ZeroCheck;

            if (phoneNumber.Length != 10)
                return AppResources.PhoneValidator_ValidCheck;

            long parsedPhone;
            // Parsing is the last test, so a 10-character value not starting with '0' passes only
            // if long.TryParse accepts it; "532abc4567" fails here.
            if (long.TryParse(phoneNumber, out parsedPhone))
                return null;

            return AppResources.PhoneValidator_CorrectnessCheck;
        }

        // Save new trusted person button clicked event.
        private async void Save_Clicked2(object sender, EventArgs e)
        {
            // Whitespace-only text counts as filled, since only null or empty is rejected.
            if (!string.IsNullOrEmpty(Name2.Text) && !string.IsNullOrEmpty(Surname2.Text) && !string.IsNullOrEmpty(PhoneNumber2.Text) && !string.IsNullOrEmpty(IdentityNumber2.Text)) // Form all area is not null.
            {
                // Check phone.
                if (IsTelephoneValid(PhoneNumber2.Text) == null)
                {
                    // Check id number.
                    if(!IsSsnValid(IdentityNumber2.Text))
                    {
                        await DisplayAlert(AppResources.WARNING, AppResources.SaveUser2_IDCheckMessage, AppResources.OK);
                    }
                    else
                    {

                        // The same newTrustedPerson object serves every click, so a retry after a
                        // failed save overwrites its fields before sending again.
                        newTrustedPerson.Name = Name2.Text;
                        newTrustedPerson.Surname = Surname2.Text;
                        newTrustedPerson.CellPhoneNumber = PhoneNumber2.Text;
                        newTrustedPerson.SSN = IdentityNumber2.Text;

                        if (InternetConnectionController.IsConnectionEstablished())
                        {
                            MyActivityIndicator.IsRunning = true;

                            // The result of this call is used only through its Status.
                            var addResult = await parentManagementService.CreateAndAddTrustedPerson(currentStudent.Id, newTrustedPerson);

                            // Only EStatus.Fail counts as failure; every other status is handled
                            // as success.
                            if (addResult.Status == EStatus.Fail) // Adding trusted person is not successful.
                            {
                                MyActivityIndicator.IsRunning = false;
                                await DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
                            }
                            else // Users is added.
                            {
                                MyActivityIndicator.IsRunning = false;
                                // Once the alert is dismissed, the page just below this one is
                                // removed and this page is popped, so the user lands two levels
                                // back; the stack needs at least two pages for the removal index
                                // to exist.
                                await DisplayAlert(AppResources.NOTIFICATION, AppResources.SaveUser2_TrustedPersonAddedMessage, AppResources.OK);

                                // Remove page from stack.
                                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);

                                // redirect page.
                                await Navigation.PopAsync();

                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                        }
                    }
                    
                }
                else
                {
                    // Error about incorrectness of telephone.
                    await DisplayAlert(AppResources.WARNING, IsTelephoneValid(PhoneNumber2.Text), AppResources.OK);

                    // The phone message is fetched a second time by calling IsTelephoneValid again
                    // with the same text.
                    return;
                }
               
            }
            else // Some area is null.
            {
                await DisplayAlert(AppResources.WARNING, AppResources.ControlAddedPersonPage2_FillBlanks, AppResources.OK);
            }
        }

        /// <summary>
        /// Expects a non-null string, as ssn.Length is read at once. It rebuilds the last two
        /// digits from the first nine and accepts only an exact match.
        /// </summary>
        public static bool IsSsnValid(string ssn)
        {
            bool result = false;
            // Any other length, or text that long.TryParse rejects, returns false.
            if (ssn.Length == 11) // id number has 11 digits.
            {
                long ssnValue;
                if (!long.TryParse(ssn, out ssnValue))
                    return false;
                long remainingDigits, firstNineDigits;

                #region seperate id
                // Dividing by 100 drops the two check digits and leaves the first nine as a
                // number.
                remainingDigits = ssnValue / 100;
                // firstNineDigits stays whole so the two computed check digits can be
                // appended and compared with the whole input.
                firstNineDigits = ssnValue / 100;

                // Digits are taken from the right, so d1 is the ninth digit and d9 the first; for
                // 123456789, d1 is 9 and d9 is 1.
                long d1 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d2 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d3 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d4 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d5 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d6 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d7 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d8 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                long d9 = remainingDigits % 10; remainingDigits = remainingDigits / 10;
                #endregion

                // For 123456789 the odd-indexed digits sum to 25 and the even ones to 20; (25*3 +
                // 20) % 10 is 5, so digit10 is (10-5)%10 = 5.
                long digit10 = (10 - ((d1 + d3 + d5 + d7 + d9) * 3 + (d2 + d4 + d6 + d8)) % 10) % 10;
                // Continuing: (20+5)*3 + 25 is 100, 100 % 10 is 0, and (10-0)%10 gives digit11 =
                // 0.
                long digit11 = (10 - ((d2 + d4 + d6 + d8 + digit10) * 3 + (d1 + d3 + d5 + d7 + d9)) % 10) % 10;

                // 123456789*100 + 5*10 + 0 = 12345678950, so that input is valid; changing either
                // of its last two digits makes it fail.
                result = firstNineDigits * 100 + digit10 * 10 + digit11 == ssnValue;
            }
            return result;
        }
    }
}
