// Stand-in for Rg.Plugins.Popup: a page shown over the current one, and the stack of shown popups.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        protected virtual Task OnDisappearingAnimationBegin()
        {
            return Task.CompletedTask;
        }

        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static List<PopupPage> PopupStack { get; } = new List<PopupPage>();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            PopupStack.Add(page);
            return Task.CompletedTask;
        }
    }
}

// The app names these namespaces in usings without using a type from them.
namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}
