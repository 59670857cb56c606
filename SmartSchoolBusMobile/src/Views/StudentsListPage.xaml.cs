/*
 * Code-behind for the student list screen. The constructor builds the page and applies layout
 * tweaks. It then registers this device's push-notification identifier with the server through
 * ParentService and clears the stored launch-from-notification flag. Each time the page appears,
 * the layout setup runs again and a new StudentsListViewModel becomes the binding context. Other
 * handlers open the message and settings pages, remember which student's date image was tapped,
 * and track date picker focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.Localization;
using SmartSchoolBusMobile.ViewModels;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Utils;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentsListPage : ContentPage
    {
		/// <summary>
		/// True while the date picker has focus, false once it loses it.
		/// </summary>
		bool isDatePickerEnabled;
        /// <summary>
        /// Holds the StudentDTO bound to the image most recently tapped in PickDateTapped.
        /// </summary>
        StudentDTO SelectedStudent { get; set; }
        /// <summary>
        /// Width and height are copied from the page in Init, which runs during InitXaml.
        /// </summary>
        double width;
        double height;
        ParentService parentService;
        public StudentsListPage()
        {
            InitializeComponent();
            InitXaml();

            // Must be created before ControlAndSaveNotificationIdentifier runs, because that
            // method calls SaveDevice on it.
            parentService = new ParentService();
            // This is an async void method, so the constructor moves on after its first await
            // while the save request is still pending.
            ControlAndSaveNotificationIdentifier();

            ClearNotificationLocal();
        }

        private async void ClearNotificationLocal()
        {
            // Sets the stored flag to null and then persists the whole properties dictionary, so
            // the cleared value survives an app restart.
            Application.Current.Properties[InDevicePropertyManager.LAUNCH_FROM_NOTIFICATION] = null;
            await Application.Current.SavePropertiesAsync();
        }
        public async void ControlAndSaveNotificationIdentifier()
        {
            string deviceIdentifier = (string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.DEVICE_IDENTIFIER);
            string pushIdentifier = (string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.PUSHNOTIFICATION_IDENTIFIER);
            string OS = (string)InDevicePropertyManager.GetProperty(InDevicePropertyManager.OS);
            // Stays WEB for any OS value other than "Android" or "iOS". A null OS never reaches
            // SaveDevice, because the check below rejects it.
            EMobileOperationSystem operatingSystem = EMobileOperationSystem.WEB;
            if (OS == "Android")
            {
                operatingSystem = EMobileOperationSystem.ANDROID;
            }
            else if (OS == "iOS")
            {
                operatingSystem = EMobileOperationSystem.IOS;
            }

            var token = InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN);
            // All four stored values must be present. If any one is missing, the user sees the
            // generic warning instead of the device being saved.
            if (token != null && deviceIdentifier != null && pushIdentifier != null && OS != null)
            {
                var saveDeviceDto = new SaveDeviceDTO
                {
                    DeviceIdentifier = deviceIdentifier,
                    PushNotificationIdentifier = pushIdentifier,
                    OperatingSystem = operatingSystem
                };
                var saveResult = await parentService.SaveDevice(saveDeviceDto);
                // A false Data result from the server is treated as a failed registration and
                // shows the same warning.
                if (!saveResult.Data)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
                    return;
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
                return;
            }
        }
 

        void InitXaml()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Init();

            // Only on iOS: adds 12 points of top padding and a colored background, plus extra top
            // spacing on the list area and the list itself.
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.Padding = new Thickness(0, 12, 0, 0);
                this.BackgroundColor = Color.FromHex("3A9BD5");

                ListviewStackLayout.Padding = new Thickness(0, 10, 0, 0);

                StudentsListView.Margin = new Thickness(0, 8, 0, 0);
            }
        }


        async void MessageIconClicked()
        {
            // Pushes onto this page's navigation stack, so Back returns here.
            await Navigation.PushAsync(new MessagePanel());
        }

        async void SettingsIconClicked()
        {
            await Navigation.PushAsync(new SettingsPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs again on every appearance. It reapplies the same fixed values, so repeated
            // calls give the same layout.
            InitXaml();
			// Replaces any earlier view model each time the page becomes visible.
			BindingContext = new StudentsListViewModel();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
           
        }
        private void Init()
        {
            width = this.Width;
            height = this.Height;

        }

      

       
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

		public void PickDateTapped(object sender, EventArgs e)
        {
            // The cast expects the sender to be an Image whose BindingContext is a StudentDTO. Any
            // other sender or context throws InvalidCastException.
            Image image = (Image)sender;
            SelectedStudent = (StudentDTO)image.BindingContext;

			Device.BeginInvokeOnMainThread(() =>
            {
			}); 
        }

		public async void PickerDateSelected(object sender, DateChangedEventArgs e)
        {
            DatePicker datePicker = (DatePicker)sender;
        }
		void MyDatePicker_Focused(object sender, FocusEventArgs e)
		{
			isDatePickerEnabled = true;
		}
		void MyDatePicker_Unfocused(object sender, FocusEventArgs e)
		{
			isDatePickerEnabled = false;
		}
        void Button_Clicked(object sender, EventArgs e)
        {
        }
       
    }
}
