/*
 * Places a phone call for the shared code by putting the number into a tel: URI and starting it
 * with ActionCall, which calls directly instead of opening the dialer with the number filled in.
 */
using Android.Content;
using Android.Net;
using SmartSchoolBusMobile.Interfaces;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(SmartSchoolBusMobile.Droid.DependencyService.DialarDependencyService))]

namespace SmartSchoolBusMobile.Droid.DependencyService
{
    public class DialarDependencyService : IDialarDependencyService
    {
        public void MakeCall(string PhoneNumber)
        {
            var uri = Android.Net.Uri.Parse(string.Format("tel:{0}", PhoneNumber));
            Intent intent = new Intent(Intent.ActionCall, uri);
            Forms.Context.StartActivity(intent);
        }
    }
}
