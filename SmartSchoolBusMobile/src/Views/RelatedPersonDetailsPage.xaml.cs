/*
 * Shows one trusted person linked to a student, and lets the parent delete that person, call them,
 * or switch whether they may pick the student up at any time. The constructor fills the labels,
 * avatar and switch from the passed DTO. The tap and toggle handlers call ParentService with the
 * student's Id and the person's Id. After a successful delete or authorization change, the page
 * sends a MessagingCenter "Hi2" message from this page type. The isNotified flag is shared between
 * InitXaml and the Toggled handler. It tells a switch change made by code apart from one made by
 * the user, so only user changes prompt and reach the server.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedPersonDetailsPage : ContentPage
    {
        /// <summary>
        /// Only the student's Id is read, as the first argument to both service calls.
        /// </summary>
        private GetMyStudentsResponseDTO.StudentDTO student;
        /// <summary>
        /// Replaced by the constructor argument; its Id, names, phone, avatar and CanPickAllTime
        /// drive the whole page.
        /// </summary>
        private TrustedPersonDTO trustedPerson = new TrustedPersonDTO();
        private ParentService parentService = new ParentService();
        /// <summary>
        /// True means the next Toggled event comes from code and must be absorbed without a prompt;
        /// the handler then resets it to false, so that user toggles are confirmed.
        /// </summary>
        private bool isNotified = true;

        public RelatedPersonDetailsPage(GetMyStudentsResponseDTO.StudentDTO student, TrustedPersonDTO trustedPerson)
        {
            // Must run before InitXaml, because the named controls it fills are created here.
            InitializeComponent();
            this.student = student;
            this.trustedPerson = trustedPerson;
            InitXaml();
        }

        private void InitXaml()
        {
            #region Profile Pic

            // When the assigned source ends up null, the bundled profile icon is used instead.
            TrustedPersonProfilePic.Source = trustedPerson.Avatar.Contents;
            if (TrustedPersonProfilePic.Source == null)
            {
                TrustedPersonProfilePic.Source = "icon_profile200.png";
            }

            #endregion

            #region Informations

            TrustedPerson_Name.Text = trustedPerson.Name;
            TrustedPerson_Surname.Text = trustedPerson.Surname;

            // A missing number shows the no-info text in red; CallTrusted_Tapped checks the same
            // null so this text is never dialled.
            if (trustedPerson.CellphoneNumber == null)
            {
                TrustedPerson_Phone.Text = AppResources.NO_INFO_TEXT;
                TrustedPerson_Phone.TextColor = Color.Red;
            }
            else
            {
                TrustedPerson_Phone.Text = trustedPerson.CellphoneNumber;
            }

            #endregion

            #region Authorization Status

            // Turning the switch on raises Toggled while isNotified is still true, and the handler
            // only clears the flag, so no prompt appears on page load.
            if (trustedPerson.CanPickAllTime == true)
            {
                CanPickAllTimeSwitch.IsToggled = true;
                AuthorizationStatus.Text = AppResources.TrustedAuthorizationText4;
            }
            else
            {
                CanPickAllTimeSwitch.IsToggled = false;
                AuthorizationStatus.Text = AppResources.TrustedAuthorizationText3;
                // If the switch was already off, setting it false raises no Toggled event, so the
                // flag is cleared here directly to arm prompts for the user.
                isNotified = false;
            }
            #endregion
        }

        #region Delete Trusted

        /// <summary>
        /// Asks for confirmation, then removes the person on the server; the spinner runs only
        /// while the request is pending and is stopped on every outcome.
        /// </summary>
        async void DeleteTrusted_Tapped(object sender, EventArgs e)
        {
            var result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", trustedPerson.Name + " " + trustedPerson.Surname + " " + AppResources.AppproveDelete, AppResources.OK, AppResources.CANCEL);
            if (result == true)
            {
                MyActivityIndicator.IsRunning = true;
                SmartSchoolBus.Contract.DataTransferObjects.APIResponse removeResult = await parentService.RemoveTrustedPerson(student.Id, trustedPerson.Id);
                // Error and InternetError both show the first server message; a null result or any
                // other status falls through to the generic error text.
                if (removeResult?.Status == EStatus.Error)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", removeResult.Messages[0], AppResources.OK);
                }
                else if (removeResult?.Status == EStatus.InternetError)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", removeResult.Messages[0], AppResources.OK);
                }
                else if (removeResult?.Status == EStatus.Success)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.DeletingReceiverSuccessful, AppResources.OK);
                    // The page is popped before the message is sent, so subscribers react after
                    // this page has left the navigation stack.
                    await Navigation.PopAsync();
                    MessagingCenter.Send<RelatedPersonDetailsPage>(this, "Hi2");
                }
                else
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                }
            }
        }
        #endregion

        #region Call Trusted

        private async void CallTrusted_Tapped(object sender, EventArgs e)
        {
            // A person with no number shows the no-info text, which is not dialled.
            if (trustedPerson.CellphoneNumber == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.PhoneNumber_NotFound, AppResources.OK);
                return;
            }
            // The displayed number is prefixed with "0" for both the prompt and the dialler, e.g.
            // a stored 123 is offered and dialled as 0123.
            var result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CALL + "0" + TrustedPerson_Phone.Text + " ?", AppResources.YES, AppResources.NO);
            if (result == true)
                DependencyService.Get<Interfaces.IDialarDependencyService>().MakeCall("0" + TrustedPerson_Phone.Text);
        }
        #endregion

        #region Toogle

        /// <summary>
        /// Both branches mirror each other: e.Value true asks to grant all-time pickup, false asks
        /// to limit it; user changes are confirmed and sent, code changes are swallowed through
        /// isNotified.
        /// </summary>
        private async void CanPickAllTimeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value == true)
            {
                // A false flag means the user flipped the switch, so the change needs
                // confirmation.
                if (!isNotified)
                {
                    var result = await DisplayAlert("", trustedPerson.Name + " " + trustedPerson.Surname + " " + AppResources.GiveEveryTimeAuthorization, AppResources.YES, AppResources.NO);
                    if (result == true)
                    {

                        #region Changing Authorization Meth

                        MyActivityIndicator.IsRunning = true;
                        // The spinner stops in every branch below, whatever status comes back.
                        var changeResult = await parentService.ChangePickAllTheTimeForTrustedPerson(student.Id, trustedPerson.Id, true);
                        
                        if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.Error)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", changeResult.Messages[0], AppResources.OK);
                        }
                        else if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.InternetError)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", changeResult.Messages[0], AppResources.OK);
                        }
                        else if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.Success)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ChangeRequestSuccesful, AppResources.OK);
                            // On success the label is updated to match the switch, which is
                            // already on, so no revert is needed.
                            AuthorizationStatus.Text = AppResources.TrustedAuthorizationText4;
                            MessagingCenter.Send<RelatedPersonDetailsPage>(this, "Hi2");
                        }
                        else
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                        }
                        // A change the server did not make puts the switch back without a prompt.
                        if (changeResult?.Status != SmartSchoolBus.Contract.Enums.EStatus.Success)
                        {
                            isNotified = true;
                            CanPickAllTimeSwitch.IsToggled = false;
                        }
                        #endregion

                        // Any revert above ran the handler synchronously and consumed its own
                        // flag, so this leaves the page ready for the next user toggle.
                        isNotified = false;
                    }
                    else
                    {
                        // Declining restores the switch; setting isNotified first makes the
                        // re-entered handler skip the prompt for that programmatic change.
                        isNotified = true;
                        CanPickAllTimeSwitch.IsToggled = false;
                    }
                }
                else
                {
                    // This was a programmatic change (revert or initial load), so it is absorbed
                    // and the flag is re-armed.
                    isNotified = false;
                }

            }
            else
            {
                if (!isNotified)
                {
                    // The user turned the switch off, so all-time pickup is withdrawn only after
                    // confirmation.
                    var result = await DisplayAlert("", trustedPerson.Name + " " + trustedPerson.Surname + " " + AppResources.GivePartialTimeAuthorization, AppResources.YES, AppResources.NO);
                    if (result == true)
                    {
                        #region Changing Authorization Meth

                        MyActivityIndicator.IsRunning = true;
                        // Sends false to limit pickup; the status checks below match the grant
                        // branch.
                        var changeResult = await parentService.ChangePickAllTheTimeForTrustedPerson(student.Id, trustedPerson.Id, false);
                        
                        if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.Error)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", changeResult.Messages[0], AppResources.OK);
                        }
                        else if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.InternetError)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", changeResult.Messages[0], AppResources.OK);
                        }
                        else if (changeResult?.Status == SmartSchoolBus.Contract.Enums.EStatus.Success)
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ChangeRequestSuccesful, AppResources.OK);
                            AuthorizationStatus.Text = AppResources.TrustedAuthorizationText3;
                            MessagingCenter.Send<RelatedPersonDetailsPage>(this, "Hi2");
                        }
                        else
                        {
                            MyActivityIndicator.IsRunning = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                        }
                        // A failed limit request turns the switch back on with the flag set, so
                        // the restore does not prompt again.
                        if (changeResult?.Status != SmartSchoolBus.Contract.Enums.EStatus.Success)
                        {
                            isNotified = true;
                            CanPickAllTimeSwitch.IsToggled = true;
                        }
                        #endregion

                        isNotified = false;
                    }
                    else
                    {
                        isNotified = true;
                        // Declining turns the switch back on with the flag set, so the re-entered
                        // handler skips the prompt.
                        CanPickAllTimeSwitch.IsToggled = true;
                    }
                }
                else
                {
                    // Absorbs a programmatic switch-off, such as a revert after a failed grant,
                    // and re-arms prompting.
                    isNotified = false;
                }
            }
        }
        #endregion
    }
}
