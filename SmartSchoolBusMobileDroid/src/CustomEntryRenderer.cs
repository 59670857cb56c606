/*
 * Tints the underline of Xamarin.Forms entries white; it is registered for Entry itself, so it
 * serves entries with no more specific renderer. Lollipop and later set a background tint list,
 * older versions put a SrcAtop color filter on the background drawable.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SmartSchoolBusMobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryRenderer))]

namespace SmartSchoolBusMobile.Droid
{
    public class CustomEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.White);
                }
                else
                {
                    Control.Background.SetColorFilter(Android.Graphics.Color.White, PorterDuff.Mode.SrcAtop);
                }
            }
        }
    }
}
