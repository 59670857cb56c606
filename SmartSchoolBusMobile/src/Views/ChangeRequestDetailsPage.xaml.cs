/*
 * Shows the details of a student's change request by handing the student, the request, the
 * notification flag and the message id to a ChangeRequestDetailsViewModel, which becomes the
 * binding context. When the page is opened from a notification, it adds a toolbar item that
 * replaces the app's main page with a new NavigationPage rooted at BottomBarMain.
 */
using System;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeRequestDetailsPage : ContentPage
    {
        GetMyStudentsResponseDTO.StudentDTO student;
        ModifiedRequestModel request;
        bool IsFromNotification;

        public ChangeRequestDetailsPage(GetMyStudentsResponseDTO.StudentDTO student, ModifiedRequestModel request, bool isFromNotification, string notificationMessageId)
        {
            InitializeComponent();
            this.student = student;
            this.request = request;
            this.IsFromNotification = isFromNotification;
            // Only notification launches get the main-page toolbar item.
            if (isFromNotification)
            {
                var toolbarMain = new ToolbarItem() { Text = AppResources.MAINPAGE };

                toolbarMain.Clicked += GotoMainPage;
                ToolbarItems.Add(toolbarMain);

            }

            this.BindingContext = new ChangeRequestDetailsViewModel(student, request, isFromNotification, notificationMessageId);
        }

        private void GotoMainPage(object sender, EventArgs e)
        {
            // Assigning MainPage replaces the whole navigation stack instead of pushing onto it,
            // so later back navigation starts from BottomBarMain.
            Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new BottomBarMain());
        }

        protected override bool OnBackButtonPressed()
        {
            // Passes back-button handling to the base page unchanged.
            return base.OnBackButtonPressed();
        }
    }
}
