/*
 * Shows details of one temporary duty for one student by binding the page to a view model built
 * from the duty and student passed in at construction.
 */
namespace SmartSchoolBusMobile.Views
{
    using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
    using SmartSchoolBusMobile.Models;
    using SmartSchoolBusMobile.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDutyDetailsPage : ContentPage
    {
        /// <summary>
        /// Kept so OnAppearing can build a new view model from the same inputs.
        /// </summary>
        GetMyStudentsResponseDTO.OtherStudentDTO student;
        TemporaryDutyModel duty;

        public MyDutyDetailsPage(TemporaryDutyModel duty, GetMyStudentsResponseDTO.OtherStudentDTO student)
        {
            InitializeComponent();
            this.student = student;
            this.duty = duty;
            this.BindingContext = new MyDutyDetailsViewModel(duty, student);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each time the page appears, bindings switch to a new view model instance, replacing
            // the one set in the constructor.
            BindingContext = new MyDutyDetailsViewModel(duty, student);
        }
    }
}
