/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyChangeRequestDetails : ContentPage
    {
        public MyChangeRequestDetails()
        {
            // Loads the page's XAML-declared controls; constructing the page does nothing else.
            InitializeComponent();
        }
    }
}
