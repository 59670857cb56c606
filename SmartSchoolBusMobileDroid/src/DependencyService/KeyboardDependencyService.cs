/*
 * Shows or hides the soft keyboard for the shared code through Android's InputMethodManager. Both
 * methods act only when Forms.Context is an Activity and the manager can be obtained; otherwise
 * they return without effect. Showing targets the activity's currently focused view. Hiding uses
 * the window token of that view, which is null when nothing has focus.
 */
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Views.InputMethods;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(SmartSchoolBusMobile.Droid.DependencyService.KeyboardDependencyService))]

namespace SmartSchoolBusMobile.Droid.DependencyService
{
    public class KeyboardDependencyService : SmartSchoolBusMobile.Interfaces.IKeyboardDependencyService
    {
        public void ShowKeyboard()
        {
            Context ctx = Forms.Context;
            var inputMethodManager = ctx.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && ctx is Android.App.Activity)
            {
                var activity = ctx as Android.App.Activity;
                var token = activity.CurrentFocus?.WindowToken;
                // Shows the keyboard for the focused view; one already open stays open.
                inputMethodManager.ShowSoftInput(activity.CurrentFocus, ShowFlags.Forced);
            }
        }

        public void DisappearKeyboard()
        {
            Context ctx = Forms.Context;
            var inputMethodManager = ctx.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && ctx is Android.App.Activity)
            {
                var activity = ctx as Android.App.Activity;
                var token = activity.CurrentFocus?.WindowToken;
                // With HideSoftInputFlags.None the keyboard is hidden even if the user opened it
                // explicitly.
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
            }
        }
    }
}
