/*
 * Shows a form for adding a person by name, surname and phone number, checks the fields on save,
 * and then alerts, notifies listeners and closes both this page and the one below it. The two
 * switches are kept opposite: each Toggled handler sets the other switch to the inverse value. The
 * chain stops once a value no longer changes. The student and date given to the constructor are
 * stored but not read in this class.
 */
using System;
using SmartSchoolBus.Contract;
using SmartSchoolBus.Contract.DataTransferObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SmartSchoolBusMobile.Interfaces;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveUser : ContentPage
    {
        private StudentDTO currentStudent;
        private DateTime selectedDate;
        private string phoneNumber;

        /// <summary>
        /// Lets the particular-day handler skip its alert the first time that switch turns on, such
        /// as when the constructor turns it on.
        /// </summary>
        bool IsFirst = true;
        public SaveUser(StudentDTO student, DateTime selectedDate, string phoneNumber)
        {
            InitializeComponent();
            currentStudent = student;
            this.selectedDate = selectedDate;
            this.phoneNumber = phoneNumber;
            PhoneNumber.Text = phoneNumber;
            Name.Focus();
            ParticularDaySwitch.IsToggled = true;
        }
        protected override void OnDisappearing()
        {
            DependencyService.Get<IKeyboardDependencyService>().DisappearKeyboard();
            base.OnDisappearing();
        }
        //Telefon numarasının geçerli olup olmadığını kontrol ediyor
        private string IsTelephoneValid(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return "Lütfen telefon numaranızı giriniz";
            }
            else if (phoneNumber[0] == '0')
            {
                return "Telefon numaranızı başına \"0\" koymadan giriniz";
            }
            else if (phoneNumber.Length != 10)
            {
                return "Lütfen geçerli bir telefon numarası giriniz";
            }
            else if (Int64.TryParse(phoneNumber, out long parsedPhone) == false)
            {
                return "Telefon numaranızı doğru girdiğinizden emin olun";
            }
            else return null;
        }
        private async void Save_Clicked(object sender, EventArgs e)
        {
            // Only null is rejected here, so an empty phone field gets through and is caught by
            // the empty check in IsTelephoneValid.
            if ((Name.Text != null) && (Surname.Text != null) && (PhoneNumber.Text != null))
            {
                if (IsTelephoneValid(PhoneNumber.Text) == null)
                {
                    await DisplayAlert("BİLDİRİM", Name.Text + " " + Surname.Text + " akşam öğrenciyi alma yetkisi olan kişiler arasına eklendi", "TAMAM");
                    MessagingCenter.Send("NightSwitchControl", "OpenIfNewTrustedAdded");
                    // Drops the page directly beneath this one so the PopAsync below lands two
                    // levels back. This needs at least two pages on the stack.
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                    await Navigation.PopAsync();

                }
                else
                {
                    // Runs the validation again to get the same message it returned just above.
                    await DisplayAlert("UYARI", IsTelephoneValid(PhoneNumber.Text), "TAMAM");

                }
            }
            else
            {
                await DisplayAlert("UYARI", "Boş alanları doldurun!", "TAMAM");
            }

        }

        private async void ParticularDaySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {
                AlwaysRelatedSwitch.IsToggled = false;
                if (IsFirst == false)
                {
                    await DisplayAlert("UYARI", "Eklediğiniz kişiye öğrenciyi alma yetkisi vermek için SERVİS BİLGİLERİ sayfasına gidin", "TAMAM");
                }
                IsFirst = false;
            }
            if (!e.Value)
            {
                AlwaysRelatedSwitch.IsToggled = true;
            }
        }

        private void AlwaysRelatedSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {
                ParticularDaySwitch.IsToggled = false;
            }
            if (!e.Value)
            {
                ParticularDaySwitch.IsToggled = true;
            }
        }

    }
}
