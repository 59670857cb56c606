/*
 * Drives the SMS code step. A countdown from the given seconds keeps entry enabled; when it ends,
 * entry is disabled, the resend command is enabled and an alert says the code expired. Resending
 * asks first, requests a new code, clears the typed one and restarts the countdown with the new
 * lifetime. Validation trades the phone and code for a token, stores the token and the parent's
 * name, saves the properties, stops the countdown and opens PIN creation. The countdown is static,
 * so a new instance replaces any countdown still running.
 */
using System.Threading.Tasks;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Registration's second step: the code from the SMS, valid while the countdown runs, traded
    /// for the parent's token. Once the code has expired a new one can be asked for.
    /// </summary>
    public class ValidateCodeViewModel : ViewModelBase
    {
        /// <summary>
        /// One countdown for the whole app, so leaving the page can stop it.
        /// </summary>
        static Timer timer;

        readonly ParentService parentService = new ParentService();
        readonly string telephone;
        string accessCode;
        string timerLabel;
        bool isResentEnabled;
        bool isEnabled = true;
        bool isIndicatorRunning;

        /// <summary>
        /// Used when the code is already known. The chained constructor runs first, so the
        /// countdown starts before the code is filled in.
        /// </summary>
        public ValidateCodeViewModel(string tel, string accessCode, int expiresIn) : this(tel, expiresIn)
        {
            AccessCode = accessCode;
        }

        public ValidateCodeViewModel(string tel, int expiresIn)
        {
            telephone = tel;
            // The commands are created before StartTimer, because StartTimer sets IsResentEnabled,
            // whose setter calls ChangeCanExecute on this command.
            ReSentAccessCodeCommand = new Command(async () => await ReSendAccessCode(), () => IsResentEnabled);
            ValidateCodeCommand = new Command(async () => await ValidateCode());
            StartTimer(expiresIn);
        }

        public string AccessCode
        {
            get { return accessCode; }
            set { SetProperty(ref accessCode, value); }
        }

        public string TimerLabel
        {
            get { return timerLabel; }
            set { SetProperty(ref timerLabel, value); }
        }

        public bool IsResentEnabled
        {
            get { return isResentEnabled; }
            set
            {
                SetProperty(ref isResentEnabled, value);
                // The resend button follows this flag through the command's CanExecute.
                ReSentAccessCodeCommand.ChangeCanExecute();
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetProperty(ref isEnabled, value); }
        }

        public bool IsIndicatorRunning
        {
            get { return isIndicatorRunning; }
            set { SetProperty(ref isIndicatorRunning, value); }
        }

        public Command ReSentAccessCodeCommand { get; }
        public Command ValidateCodeCommand { get; }

        public static void RemoveTimer()
        {
            timer?.Cancel();
            timer = null;
        }

        void StartTimer(int seconds)
        {
            // Cancels any countdown still running, so a restart after a resend leaves a single
            // timer.
            RemoveTimer();
            IsResentEnabled = false;
            IsEnabled = true;
            // Each tick's text is applied on the main thread, since TimerLabel is bound to the
            // page.
            timer = new Timer(seconds, time => Device.BeginInvokeOnMainThread(() => TimerLabel = time), () =>
            {
                // With IsEnabled false, ValidateCode refuses the code until a new one is asked
                // for.
                IsEnabled = false;
                IsResentEnabled = true;
                Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.CodeExpired, AppResources.OK);
            });
            timer.Start();
        }

        async Task ReSendAccessCode()
        {
            if (!await Application.Current.MainPage.DisplayAlert("", AppResources.GetNewSMSCode, AppResources.GetSMSAgain, AppResources.CANCEL))
                return;
            IsIndicatorRunning = true;
            var passCode = await GetCodeViewModel.SendCode(parentService, telephone);
            IsIndicatorRunning = false;
            // If sending fails, the old countdown and the typed code stay as they were.
            if (passCode == null)
                return;
            AccessCode = null;
            StartTimer(passCode.ExpiresInSeconds);
            await Application.Current.MainPage.DisplayAlert("", AppResources.SMSwillSend, AppResources.OK);
        }

        async Task ValidateCode()
        {
            // While a submission or a resend is in flight, a second tap does nothing.
            if (IsIndicatorRunning)
                return;
            if (!IsEnabled)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.CodeExpired, AppResources.OK);
                return;
            }
            if (string.IsNullOrWhiteSpace(AccessCode))
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.SMSValidationWarning, AppResources.OK);
                return;
            }
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }

            IsIndicatorRunning = true;
            var token = await parentService.GetToken(telephone, AccessCode);
            // A null token ends quietly with the spinner off; an empty access_token means the code
            // was refused.
            if (token == null)
            {
                IsIndicatorRunning = false;
                return;
            }
            if (string.IsNullOrEmpty(token.access_token))
            {
                IsIndicatorRunning = false;
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.SMSCodeIsWrong, AppResources.OK);
                return;
            }

            InDevicePropertyManager.SetProperty(InDevicePropertyManager.ACCESS_TOKEN, token.access_token);
            // The welcome text of the PIN page greets the parent by name.
            var information = await parentService.GetMyInformation();
            // The name is optional: if the information call returns no Data, only the token is
            // kept.
            if (information?.Data != null)
                InDevicePropertyManager.SetProperty(InDevicePropertyManager.NAME, information.Data.Name + " " + information.Data.Surname);
            // Writes the application's Properties dictionary to storage before moving on.
            await Application.Current.SavePropertiesAsync();
            IsIndicatorRunning = false;

            // Stopped before leaving; otherwise its end would still disable entry and show the
            // expiry alert over the PIN page.
            RemoveTimer();
            await Application.Current.MainPage.Navigation.PushAsync(new CreatePinPage());
        }
    }
}
