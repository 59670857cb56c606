/*
 * Shows a popup with a trusted person's full name and two night switches that are kept exclusive:
 * turning one on turns the other off, and turning one off turns the other on. Switch changes are
 * ignored until the page has appeared. After that, turning either switch on shows an alert.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace SmartSchoolBusMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Popup_AuthorityMenu : PopupPage // Derive from PopupPage
	{
		ParentDTO trustedPerson;
		/// <summary>
		/// Set only in OnAppearing, so toggle events raised before the popup is shown change
		/// nothing and show no alert.
		/// </summary>
		bool hasAppeared;
		string TrustedName = "";
		public Popup_AuthorityMenu (ParentDTO trustedPerson)
		{
			InitializeComponent ();
            this.trustedPerson = trustedPerson;
            TrustedPersonsName.Text = trustedPerson.Name + " " + trustedPerson.Surname;
            // Holds the displayed name, built as Name and Surname joined by one space.
            TrustedName = TrustedPersonsName.Text;
            
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            hasAppeared = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
        }
        protected override Task OnDisappearingAnimationBegin()
        {
            // Animates opacity to 1, so the content stays fully visible while the popup closes.
            return Content.FadeTo(1);
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        private async void NightEverydaySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (hasAppeared)
            {
                if (NightEverydaySwitch.IsToggled)
                {
                    // This raises NightNoneSwitch_Toggled, whose else branch sets this switch to
                    // true, the value it already has.
                    NightNoneSwitch.IsToggled = false;
                    await DisplayAlert("BİLDİRİM", "İsteğiniz bildirildi", "TAMAM");
                    
                }
                else
                {
                    // Turning this switch off turns the other on, so one of the two switches stays
                    // on.
                    NightNoneSwitch.IsToggled = true;
                    
                }
                
            }
            
        }

        private async void NightNoneSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (hasAppeared)
            {
                if (NightNoneSwitch.IsToggled)
                {
                    NightEverydaySwitch.IsToggled = false;
                    await DisplayAlert("UYARI", "Eklediğiniz kişiye öğrenciyi alma yetkisi vermek için SERVİS BİLGİLERİ sayfasına gidin", "TAMAM");

                }
                else
                {
                    // Same rule as the other handler: turning this switch off turns the everyday
                    // switch on.
                    NightEverydaySwitch.IsToggled = true;

                }
                
            }
            
        }
    }
}
