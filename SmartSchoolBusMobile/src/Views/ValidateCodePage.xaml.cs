/*
 * Code-entry page that hands the phone number, optional access code and expiry value to a
 * ValidateCodeViewModel as its binding context, then focuses the code entry whenever it shows.
 */
using SmartSchoolBusMobile.Localization;
using SmartSchoolBusMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateCodePage : ContentPage
    {
        public ValidateCodePage(string telephone, string accessCode, int expiresIn)
        {
            InitializeComponent();
            this.BindingContext = new ValidateCodeViewModel(telephone, accessCode, expiresIn);
        }

        /// <summary>
        /// Same as above but without an access code.
        /// </summary>
        public ValidateCodePage(string telephone, int expiresIn)
        {
            InitializeComponent();
            this.BindingContext = new ValidateCodeViewModel(telephone, expiresIn);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including on return to this page.
            AccessCodeEntry.Focus();
        }
    }
}
