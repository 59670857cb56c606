/*
 * Shows the people related to one student by binding the page to a RelatedPeopleViewModel built
 * from that student. An add button (a toolbar item on iOS, a floating button on other platforms)
 * pushes ControlAddedPersonPage2 for the same student. The page listens for "Hi" from
 * ControlAddedPersonPage2 and "Hi2" from RelatedPersonDetailsPage, and rebuilds its view model on
 * either message. Both subscriptions are dropped when the page leaves the navigation stack or the
 * hardware back button is pressed.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedPeoplePage : ContentPage
    {
        /// <summary>
        /// Starts as an empty student and is replaced by the constructor argument, so
        /// AddItemClicked passes the student this page was opened for.
        /// </summary>
        GetMyStudentsResponseDTO.StudentDTO student = new GetMyStudentsResponseDTO.StudentDTO();
        public RelatedPeoplePage(GetMyStudentsResponseDTO.StudentDTO student)
        {
            InitializeComponent();

          

            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarItem addItem = new ToolbarItem
                {
                Icon = "icon_addnew.png",
               
                   
                };
                addItem.Clicked += AddItemClicked;
                ToolbarItems.Add(addItem);
            }
            else
            {
                var fab = new Refractored.FabControl.FloatingActionButtonView();
                fab.ImageName = "icon_addnew.png";
                fab.ColorNormal = Color.FromHex("#3A9BD5");
                fab.ColorPressed = Color.FromHex("#3A9BD5");
                fab.Clicked += AddItemClicked;
                // The button sits 80 units in from MainStackLayout's right edge and 90 up from its
                // bottom; for example, a 400 by 700 layout at the origin puts it at (320, 610).
                ListLayout.Children.Add(fab, Constraint.RelativeToView(ListLayout, (parent, sibling) => { return (sibling.X + MainStackLayout.Width - 80); }), Constraint.RelativeToView(MainStackLayout, (parent, sibling) => { return (sibling.Y + MainStackLayout.Height - 90); }));
            }

            // The handlers capture the constructor parameter rather than the field, so every
            // rebuild uses the student given at construction.
            MessagingCenter.Subscribe<ControlAddedPersonPage2>(this, "Hi", (sender) => 
            {
                this.BindingContext = new RelatedPeopleViewModel(student);
            });

            MessagingCenter.Subscribe<RelatedPersonDetailsPage>(this, "Hi2", (sender) =>
            {
                this.BindingContext = new RelatedPeopleViewModel(student);
            });
            this.student = student;
            BindingContext = new RelatedPeopleViewModel(student);
        }
        private async void AddItemClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ControlAddedPersonPage2(student));
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Under a person's page the page stays in the stack and keeps listening; once closed,
            // by any way, it is out of the stack and stops.
            if (!Navigation.NavigationStack.Contains(this))
            {
                MessagingCenter.Unsubscribe<ControlAddedPersonPage2>(this, "Hi");
                MessagingCenter.Unsubscribe<RelatedPersonDetailsPage>(this, "Hi2");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Hardware back removes the subscriptions here as well.
            MessagingCenter.Unsubscribe<ControlAddedPersonPage2>(this, "Hi");
            MessagingCenter.Unsubscribe<RelatedPersonDetailsPage>(this, "Hi2");

            // The unsubscribes above run whether or not the base call lets back navigation
            // proceed.
            return base.OnBackButtonPressed();
        }
    }
}
