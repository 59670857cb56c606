/*
 * Launcher activity that shows the splash theme and starts MainActivity on each resume; NoHistory
 * keeps it out of the back stack, so Back does not return here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;

namespace SmartSchoolBusMobile.Droid
{
    [Activity(Label = "KidsBus", Icon = "@drawable/ic_launcher", Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            StartActivity(typeof(MainActivity));
        }
    }
}
