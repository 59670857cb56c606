/*
 * A page where the user types a PIN twice. On save, it checks that both entries are filled, six
 * characters long and equal. If a connection is found, it stores the PIN and a logged-in flag in
 * the application properties, saves them and replaces the main page with BottomBarMain. On
 * appearing, it calls ValidateCodeViewModel.RemoveTimer and focuses the PIN entry, and focusing
 * that entry asks a platform service to show the keyboard. On disappearing, it asks that service
 * to hide the keyboard.
 */
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatePinPage : ContentPage
    {
        ParentService parentService;
        /// <summary>
        /// Re-entry guard: while a save is running, further taps of the save button are ignored
        /// until the flag is set back at the end of that pass.
        /// </summary>
        private bool IsEnable = true;
        #region Constructor

        public CreatePinPage()
        {
            InitializeComponent();
            parentService = new ParentService();
        }

        #endregion

        #region Page Events
        protected override void OnAppearing()
        {
            ValidateCodeViewModel.RemoveTimer();
            base.OnAppearing();
            // The focus call is posted to the main thread after a one-millisecond awaited delay,
            // so it runs after OnAppearing has returned.
            Device.BeginInvokeOnMainThread(async () => {
                await Task.Run(() => Task.Delay(1));
                PinEntry.Focus();
            });
        }

        protected override void OnDisappearing()
        {
            DependencyService.Get<IKeyboardDependencyService>().DisappearKeyboard();
            base.OnDisappearing();
        }

        private void PinEntryFocused(object sender, FocusEventArgs e)
        {
            // Focusing the entry triggers an explicit keyboard show through the dependency
            // service, after the same short delay on the main thread.
            Device.BeginInvokeOnMainThread(async () => {
                await Task.Run(() => Task.Delay(1));
                DependencyService.Get<IKeyboardDependencyService>().ShowKeyboard();
            });
        }

        public async void SavePinClicked(object sender, EventArgs e)
        {
            if(IsEnable)
            {
                IsEnable = false;
                var pin = PinEntry.Text;
                var pinControl = PinEntryControl.Text;
                // An empty field shows the fill-blanks alert. A failed check shows its own alert
                // inside ValidatePassword, and a missing connection shows the internet warning.
                if (!string.IsNullOrEmpty(pin) && !string.IsNullOrEmpty(pinControl))
                {
                    if (ValidatePassword(pin, pinControl))
                    {
                        if (InternetConnectionController.IsConnectionEstablished())
                        {                     
                            // Example: "123456" in both fields passes, is stored under the PIN key
                            // with the logged-in flag, and both are saved before the main page is
                            // swapped.
                            Application.Current.Properties[InDevicePropertyManager.PIN] = pin;
                            Application.Current.Properties[InDevicePropertyManager.IS_LOGINED] = true;
                            await Application.Current.SavePropertiesAsync();
                            Application.Current.MainPage = new NavigationPage(new BottomBarMain());
                        }
                        else
                        {
                            await this.DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                        }
                    }
                }
                else
                {
                    await this.DisplayAlert("", Resx.AppResources.ControlAddedPersonPage2_FillBlanks, Resx.AppResources.OK);
                }
                // Runs on every path through the guarded block, so the button works again after
                // any alert.
                IsEnable = true;
            }

        }

        #endregion
        #region helper

        public bool ValidatePassword(string enteredPin, string enteredControlPin)
        {
            // Only length and equality are checked: "12345" fails here, while "123456" against
            // "123457" fails below. The alerts are not awaited, so false returns at once.
            if (enteredPin.Length != 6 || enteredControlPin.Length != 6)
            {
                this.DisplayAlert("", Resx.AppResources.PinMustBe6Digit, Resx.AppResources.OK);
                return false;
            }
            if (!enteredPin.Equals(enteredControlPin))
            {
                this.DisplayAlert("", Resx.AppResources.EnterCorrectPin, Resx.AppResources.OK);
                return false;
            }
            return true;
        }
        #endregion
    }
}
