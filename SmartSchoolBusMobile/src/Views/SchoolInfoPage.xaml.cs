/*
 * Shows school details for one student: the constructor keeps the student, hands it to a
 * SchoolInfoViewModel that becomes the page's binding context, and ties the activity indicator to
 * the SchoolLogo element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.ViewModels;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolInfoPage : ContentPage
    {
        ParentService parentService = new ParentService();
        GetMyStudentsResponseDTO.StudentDTO student;
        public SchoolInfoPage(GetMyStudentsResponseDTO.StudentDTO student)
        {
            // Must run first, since it builds the XAML-named elements used below.
            InitializeComponent();

            this.student = student;

            MyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            // Gives the indicator its own context, so "IsLoading" is read from SchoolLogo rather
            // than the page's view model.
            MyActivityIndicator.BindingContext = SchoolLogo;
            BindingContext = new SchoolInfoViewModel(student);
        }

        SchoolInfoDTO school;
        string _schoolName;
        string _school_PhoneNumber;
        string _address;
        string _website;
        string _schoolStaffName;
        string _schoolStaffPhone;
        string _schoolLogo;
    }
}
