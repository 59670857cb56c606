using System.Linq;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Registration's first step: the phone number, which gets a code by SMS.
    /// </summary>
    public class GetCodeViewModel : ViewModelBase
    {
        readonly ParentService parentService = new ParentService();
        string telephone;
        bool isIndicatorRunning;

        public GetCodeViewModel()
        {
            GetCodeCommand = new Command(async () => await GetCode());
        }

        public string Telephone
        {
            get { return telephone; }
            set { SetProperty(ref telephone, value); }
        }

        public bool IsIndicatorRunning
        {
            get { return isIndicatorRunning; }
            set { SetProperty(ref isIndicatorRunning, value); }
        }

        public Command GetCodeCommand { get; }

        async Task GetCode()
        {
            if (IsIndicatorRunning)
                return;
            var warning = ValidateTelephone(Telephone);
            if (warning != null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, warning, AppResources.OK);
                return;
            }
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }

            IsIndicatorRunning = true;
            var passCode = await SendCode(parentService, Telephone);
            IsIndicatorRunning = false;
            if (passCode != null)
                await Application.Current.MainPage.Navigation.PushAsync(new ValidateCodePage(Telephone, passCode.ExpiresInSeconds));
        }

        /// <summary>
        /// Has a code sent by SMS to the phone. Returns how long it is good for, or null once the
        /// user has been told why not.
        /// </summary>
        internal static async Task<PassCodeDTO> SendCode(ParentService parentService, string telephone)
        {
            var response = await parentService.SendAccountActivationCode(telephone, new AuthenticationService().GenerateCaptcha()) as APIResponse<PassCodeDTO>;
            // A null response has already been reported by the service.
            if (response == null)
                return null;
            if (response.Status != EStatus.Success || response.Data == null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, response.Messages?.FirstOrDefault() ?? AppResources.ErrorText, AppResources.OK);
                return null;
            }
            return response.Data;
        }

        /// <summary>
        /// The number is typed without its leading 0: ten digits. Returns the message for a wrong
        /// number, or null.
        /// </summary>
        static string ValidateTelephone(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return AppResources.PhoneValidator_IsNullOrEmpty;
            if (phoneNumber[0] == '0')
                return AppResources.PhoneValidator_ZeroCheck;
            if (phoneNumber.Length != 10)
                return AppResources.PhoneValidator_ValidCheck;
            if (!long.TryParse(phoneNumber, out _))
                return AppResources.PhoneValidator_CorrectnessCheck;
            return null;
        }
    }
}
