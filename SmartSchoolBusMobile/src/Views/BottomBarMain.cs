using SmartSchoolBusMobile.Resx;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace SmartSchoolBusMobile.Views
{
    /// <summary>
    /// The main page after sign-in: tabs at the bottom for my children, the students I pick up and
    /// the settings. Each tab draws its own header, so the navigation bar is hidden.
    /// </summary>
    public class BottomBarMain : Xamarin.Forms.TabbedPage
    {
        public BottomBarMain()
        {
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            NavigationPage.SetHasNavigationBar(this, false);

            Children.Add(new StudentsListPage { Title = AppResources.StudentsListPage_PageTitle });
            Children.Add(new MyResponsibleStudents { Title = AppResources.MyResponsibleStudents_PageTitle });
            Children.Add(new SettingsPage());
        }
    }
}
