/*
 * Shows one student's change requests and offers a way to add one: a toolbar item on iOS, a
 * floating button elsewhere. Each time the page appears it builds a new view model from the
 * student and the page's background colour, and it listens for refresh messages only while
 * visible. Adding opens a request page for today, and confirming the item menu's alert rebuilds
 * the view model.
 */
using System;
using Xamarin.Forms;

using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBusMobile.Resx;

namespace SmartSchoolBusMobile.Views
{
    public partial class ChangeRequestsListPage : ContentPage
    {
        /// <summary>
        /// Assigned at the end of the constructor and read by OnAppearing and both click handlers.
        /// </summary>
        GetMyStudentsResponseDTO.StudentDTO student;

        public ChangeRequestsListPage(GetMyStudentsResponseDTO.StudentDTO student)
        {
            InitializeComponent();
            // Both branches route taps to AddItemClicked, so only the look of the add control
            // differs by platform.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarItem Add_ToolBar_Item = new ToolbarItem
                {
                    Icon = "icon_addnew.png"
                };
                Add_ToolBar_Item.Clicked += AddItemClicked;
                ToolbarItems.Add(Add_ToolBar_Item);
            }
            else
            {
                var fab = new Refractored.FabControl.FloatingActionButtonView
                {
                    ImageName = "icon_addnew.png",
                    ColorNormal = Color.FromHex("#3A9BD5"),
                    ColorPressed = Color.FromHex("#3A9BD5")
                };
                fab.Clicked += AddItemClicked;

                // The button is placed near the lower right: x is ListLayout's X plus
                // MainStackLayout's width minus 80, and y is MainStackLayout's Y plus its height
                // minus 90. For example, a width of 400 at X 0 gives x = 320.
                ListLayout.Children.Add(
                    fab,
                    Constraint.RelativeToView(ListLayout, (Parent, sibling) => sibling.X + (MainStackLayout.Width - 80)),
                    Constraint.RelativeToView(MainStackLayout, (Parent, sibling) => sibling.Y + (MainStackLayout.Height - 90))
                );
            }

            this.student = student;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var color = base.BackgroundColor;
            // Rebuilt on every appearance, so returning from NewRequestPage shows the list freshly
            // loaded.
            BindingContext = new ViewModels.ChangeRequestsListViewModel(student, color);
            // While the page is shown a push reloads it too. The handler only fires for a string
            // sender with a bool argument under this message name. The argument is ignored.
            MessagingCenter.Subscribe<string, bool>(this, "RefreshContent", async (sender, args) =>
            {
                BindingContext = new ViewModels.ChangeRequestsListViewModel(student, color);

            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A covered or closed page stops reloading on pushes; OnAppearing subscribes again.
            MessagingCenter.Unsubscribe<string, bool>(this, "RefreshContent");
        }

        async void AddItemClicked(object sender, EventArgs e)
        {
            // Date drops the time, so the new request page starts at midnight today.
            await Navigation.PushAsync(new NewRequestPage(student, DateTime.Now.Date));
        }


        async void MenuItem_Clicked(object sender, EventArgs e)
        {
            var CancelConfirmation = await DisplayAlert(AppResources.WARNING,
                                                        AppResources.ChangeRequestsListPage_CancelRequestConfirmation,
                                                        AppResources.YES,
                                                        AppResources.NO);

            // Declining keeps the current binding; confirming swaps in a fresh view model,
            // reloading the list.
            if (CancelConfirmation)
            {
                var color = base.BackgroundColor;
                BindingContext = new ViewModels.ChangeRequestsListViewModel(this.student, color);
            }

            return;

        }
    }
}
