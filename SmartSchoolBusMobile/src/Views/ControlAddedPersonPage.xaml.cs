/*
 * Collects a phone number for a given student and selected date, checks it with a validator that
 * returns null on success or an alert message on failure, and only then pushes a SaveUser page
 * carrying all three values.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlAddedPersonPage : ContentPage
    {
        StudentDTO student;
        DateTime selectedDate;
        public ControlAddedPersonPage(StudentDTO student,DateTime selectedDate)
        {
            InitializeComponent();
            this.student = student;
            this.selectedDate = selectedDate;
        }

        /// <summary>
        /// Rules run in order and the first failure's message is returned: empty, leading zero,
        /// length other than 10, then non-digits; for example "05321234567" stops at the
        /// leading-zero rule, while "5321234567" passes.
        /// </summary>
        private string IsTelephoneValid(string phoneNumber)
        {

            if (string.IsNullOrEmpty(phoneNumber))
            {
                return "Lütfen telefon numaranızı giriniz";
            }
            // Indexing the first character is safe only because the empty check above returns
            // first.
            if(phoneNumber[0] == '0')
            {
                return "Telefon numaranızı başına \"0\" koymadan giriniz";
            }
            if (phoneNumber.Length != 10)

            {
                return "Lütfen geçerli bir telefon numarası giriniz";
            }
            long number;
            // Parsing catches letters, signs and spaces that a numeric keyboard may still allow.
            bool result = long.TryParse(phoneNumber, NumberStyles.None, CultureInfo.InvariantCulture, out number);
            if(result)
            {
                return null;
            }
            else
            {
                return "Telefon numaranızı doğru girdiğinizden emin olun";
            }

        }
        async void Continue_Clicked(System.Object sender, System.EventArgs e)
        {
            // A null entry gets the fill-in alert, while an empty string reaches the validator's
            // own empty message.
            if (this.PhoneNumber.Text != null)
            {
                if(IsTelephoneValid(this.PhoneNumber.Text) == null)
                {
                    await Navigation.PushAsync(new SaveUser(student,selectedDate,this.PhoneNumber.Text)); // Gerekli Bilgiler Gönderiliyor
                }
                else
                {
                    await DisplayAlert("UYARI", IsTelephoneValid(this.PhoneNumber.Text), "TAMAM");
                    return;
                }
            }
            else
            {
                await DisplayAlert("UYARI", "Boş alanları doldurun!", "TAMAM");
            }
        }
    }
}
