/*
 * Code-behind for a page that shows one student's school bus details and lets the parent reach the
 * bus staff. The constructor builds the XAML controls, keeps the student, and gives the student,
 * the current time and the page's date picker to a BusInfoViewModel, which becomes the binding
 * context. The call handlers ask for confirmation in an alert and then dial through a platform
 * dependency service. The message handlers open an sms: URI, and the route buttons push a MapPage.
 * The picker's focus events switch a flag on and off.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolBusInfoPage : ContentPage
    {

        GetMyStudentsResponseDTO.StudentDTO SelectedStudent;
        string school;
        DateTime SelectedDate;
        StudentVoyageScheduleSummaryDTO DailyInfo;
        /// <summary>
        /// Starts true; nothing in this class reads or changes it.
        /// </summary>
        private bool isEnable = true;
        /// <summary>
        /// True only while the date picker has focus, between the Focused and Unfocused handlers
        /// below.
        /// </summary>
        bool isDatePickerEnabled;
        ParentService parentService = new ParentService();
        /// <summary>
        /// Public alias of the XAML picker, so code outside the page can reach the same control.
        /// </summary>
        public DatePicker ServiceInfoDatePicker;
        public SchoolBusInfoPage(GetMyStudentsResponseDTO.StudentDTO student)
        {
            InitializeComponent();
            SelectedStudent = student;
            // This must follow InitializeComponent, because MyDatePicker is only created there and
            // would still be null before it.
            ServiceInfoDatePicker = MyDatePicker;

            // The view model gets the same picker instance and DateTime.Now as the starting date,
            // so later date changes go through that picker.
            BindingContext = new BusInfoViewModel(SelectedStudent, DateTime.Now, ServiceInfoDatePicker);

        }

        /// <summary>
        /// DailyInfo and both of its schedules must be non-null here, or the comparison throws.
        /// </summary>
        public void CheckTable()
        {
            // When the get-on and get-off schedules use the same bus Id, the page shows one shared
            // section: the header switches to the page title and the night details are hidden. If
            // the Ids differ, nothing on the page changes.
            if (DailyInfo.GetOnStudentVoyageSchedule.SchoolBus.Id == DailyInfo.GetOffStudentVoyageSchedule.SchoolBus.Id)
            {
                MorningInfoHeaderLabel.Text = AppResources.SchoolBusInfoPage_PageTitle;
                ShowNightRouteLayout.IsVisible = true;
                NightInfoLayout.IsVisible = false;
            }


        }
        public void GoCompanyWebsite()
        {
            Device.OpenUri(new Uri("https://www.buscompany.example/"));
        }

        /// <summary>
        /// DisplayAlert with accept and cancel buttons returns true only on accept, so the number
        /// is dialled only after the user agrees. Being async void, an exception here is not
        /// returned to the caller.
        /// </summary>
        public async void CallCompanyStaffTapped(System.Object sender, EventArgs e)
        {
            var answer = await DisplayAlert(AppResources.CALL, CompanyStaff.Text + "\n" + AppResources.SchoolBusInfoPage_CompanyOfficer + "\n05550000001", AppResources.YES, AppResources.NO);
            if (answer)
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("05550000002");
            }
        }
        /// <summary>
        /// Opens the messaging app straight away, with no confirmation step.
        /// </summary>
        void MessageCompanyStaffTapped(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(String.Format("sms:{0}", "+5550000002")));
        }
        /// <summary>
        /// The map gets an empty position list and a new pin, so the morning and night route
        /// buttons open the same empty map.
        /// </summary>
        public async void ShowMorningRouteClicked(System.Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MapPage(new List<Position>(), new CustomPin()));
        }
        public async void ShowNightRouteClicked(System.Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MapPage(new List<Position>(), new CustomPin()));
        }
        public async void CallHostessTapped(System.Object sender, EventArgs e)
        {
            var answer = await DisplayAlert("ARA", HostessName.Text + "\n" + AppResources.Hostess + "\n05550000001", AppResources.YES, AppResources.NO);
            if (answer)
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("05550000002");
            }
        }
        void MessageHostessTapped(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(String.Format("sms:{0}", "+5550000002")));
        }

        /// <summary>
        /// Works like the other call handlers but uses the night hostess label for the prompt.
        /// </summary>
        public async void CallNightHostessTapped(System.Object sender, EventArgs e)
        {
            var answer = await DisplayAlert(AppResources.CALL, NightHostessName.Text + "\n" + AppResources.Hostess + "\n05000000000", AppResources.YES, AppResources.NO);
            if (answer)
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("05000000000");
            }
        }
        void MessageNightHostessTapped(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(String.Format("sms:{0}", "+5400000000")));
        }
        public async void CallDriverTapped(System.Object sender, EventArgs e)
        {
            var answer = await DisplayAlert(AppResources.CALL, DriverName.Text + "\n" + AppResources.Driver + "\n05550000001", AppResources.YES, AppResources.NO);
            if (answer)
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("05550000002");
            }
        }
        void MessageDriverTapped(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(String.Format("sms:{0}", "+5550000002")));
        }

        /// <summary>
        /// The prompt shows the night driver label before dialling.
        /// </summary>
        public async void CallNightDriverTapped(System.Object sender, EventArgs e)
        {
            var answer = await DisplayAlert(AppResources.CALL, NightDriverName.Text + "\n" + AppResources.Driver + "\n050000000", AppResources.YES, AppResources.NO);
            if (answer)
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("05550000002");
            }
        }
        void MessageNightDriverTapped(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(String.Format("sms:{0}", "+5400000000")));
        }

        /// <summary>
        /// The page is pushed onto the stack, and its back button title is set only after the push
        /// has been awaited.
        /// </summary>
        public async void ShowPlateId()
        {
            var modalPage = new BusModalImage(new Uri(""));
            await Navigation.PushAsync(modalPage);
            NavigationPage.SetBackButtonTitle(modalPage, "Geri");
        }

        /// <summary>
        /// Empty handler: tapping does nothing.
        /// </summary>
        public void PickDateTapped(object sender, EventArgs e)
        {

        }

        void ServiceInfoDatePicker_Focused(object sender, FocusEventArgs e)
        {
            isDatePickerEnabled = true;
        }
        void ServiceInfoDatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            isDatePickerEnabled = false;
        }


    }
}
