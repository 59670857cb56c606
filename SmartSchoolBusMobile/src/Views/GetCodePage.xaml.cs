/*
 * Page that calls ValidateCodeViewModel.RemoveTimer and focuses the telephone entry each time it
 * appears; its focus handler asks a platform keyboard service to show the keyboard.
 */
using SmartSchoolBusMobile.ViewModels;
using System;
using SmartSchoolBusMobile.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.Interfaces;
using System.Threading.Tasks;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetCodePage : ContentPage
    {
        public GetCodePage()
        {
            
            InitializeComponent();

            
        }
        protected override void OnAppearing() {
            ValidateCodeViewModel.RemoveTimer();
            base.OnAppearing();
            TelephoneEntry.Focus();
        }


        private void TelephoneEntryFocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                // Waits about 100 ms before calling ShowKeyboard, and the await resumes inside the
                // lambda that was started on the main thread.
                await Task.Run(() => Task.Delay(100));
                DependencyService.Get<IKeyboardDependencyService>().ShowKeyboard();
            });

          
        }
    }
}
