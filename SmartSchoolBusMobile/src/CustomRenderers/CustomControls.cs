using Xamarin.Forms;

namespace SmartSchoolBusMobile.CustomRenderers
{
    // Controls the XAML names so a platform can render them its own way; this platform renders
    // them as their base controls.
    public class CustomSearchBar : SearchBar
    {
    }

    public class CustomListview : ListView
    {
    }

    public class CustomDatePicker : DatePicker
    {
    }

    public class CustomEntry : Entry
    {
    }

    public class KeyboardResizingAwareContentPage : ContentPage
    {
    }
}
