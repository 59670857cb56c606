/*
 * Sets this page's localized title and platform-specific colors, then binds it to a new view model
 * each time it appears.
 */
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyResponsibleStudents : ContentPage
    {
        public MyResponsibleStudents()
        {
            InitializeComponent();

            PageTitle.Text = AppResources.MyResponsibleStudents_PageTitle;

            // On iOS the page gets 12 units of top padding and a blue background; elsewhere only
            // the layout background is set, to white.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 12, 0, 0);
                BackgroundColor = Color.FromHex("3A9BD5");
                MainRelativeLayout.BackgroundColor = Color.FromHex("#3a9bd5");
            }
            else
            {
                MainRelativeLayout.BackgroundColor = Color.White;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            PageTitle.Text = AppResources.MyResponsibleStudents_PageTitle;

            // Each appearance replaces the previous binding context, so bound data is rebuilt
            // rather than reused.
            BindingContext = new MyResponsibleStudentsViewModel();
        }
    }
}
