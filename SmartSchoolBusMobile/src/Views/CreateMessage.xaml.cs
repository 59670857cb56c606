/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and binds it to a new view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.ViewModels;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateMessage : ContentPage
    {
        public CreateMessage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the child elements the XAML creates already exist
            // and inherit this context.
            this.BindingContext = new CreateMessageViewModel();
        }

        void SendButtonTapped()
        {

        }

    }
}
