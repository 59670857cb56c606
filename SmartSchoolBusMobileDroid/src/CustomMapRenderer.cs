/*
 * Android map renderer for CustomMap that, when a MapPage sends "DrawRoute", draws each student
 * stop with a text label, the school as a colored default marker, and the route as a blue
 * polyline. OnElementChanged subscribes and requests the Google map; OnMapReady keeps it for
 * drawing. The subscription is dropped after the first draw, so each renderer draws its route
 * once.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Droid;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
namespace SmartSchoolBusMobile.Droid
{
    public class CustomMapRenderer : MapRenderer, IOnMapReadyCallback
    {
        /// <summary>
        /// Static, so it is shared by every instance of this renderer and holds the map of the last
        /// one to become ready.
        /// </summary>
        static GoogleMap map;
        private CustomMap formsMap;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                Xamarin.Forms.MessagingCenter.Subscribe<Views.MapPage>(this, "DrawRoute", async (sender) =>
                {
                    await DrawRouteOnMap();
                    // Runs after the awaited draw, so later "DrawRoute" messages are ignored; if
                    // the draw throws, this line is not reached and the subscription stays.
                    Xamarin.Forms.MessagingCenter.Unsubscribe<Views.MapPage>(this, "DrawRoute");
                });

                formsMap = (CustomMap)e.NewElement;
                Control.GetMapAsync(this);
            }
        }

        /// <summary>
        /// Keeps the map for DrawRouteOnMap, shows the zoom buttons and hands the map to the base
        /// renderer through NativeMap.
        /// </summary>
        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            map = googleMap;
            map.UiSettings.ZoomControlsEnabled = true;
            NativeMap = googleMap;
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Collects marker options in a new list on each call, then clears the map and adds them in
        /// order (current student, other stops, school) followed by the polyline.
        /// </summary>
        private async Task DrawRouteOnMap()
        {
            PolylineOptions polylineOptions = new PolylineOptions();
            polylineOptions.InvokeColor(global::Android.Graphics.Color.Blue.ToArgb());
            List<MarkerOptions> markerOptionsList = new List<MarkerOptions>();

            List<CustomPin> routePins = formsMap.CustomPins;
            CustomPin currentStudentPin = new CustomPin();

            if (formsMap.CustomPins != null)
            {
                // The current student's marker is added first so it is placed ahead of the other
                // stops; currentStudentPin records it so the second loop skips it.
                if (formsMap.CurrentStudentId != null)
                {
                    using (Bitmap studentIcon = await BitmapFactory.DecodeResourceAsync(MainActivity.resources, Resource.Drawable.student))
                    {
                        foreach (var r in routePins)
                        {
                            if (r.Id == formsMap.CurrentStudentId)
                            {
                                markerOptionsList.Add(CombineTextAndBitmap(new global::Android.Gms.Maps.Model.LatLng(r.Pin.Position.Latitude, r.Pin.Position.Longitude), r.Pin.Label, Color.Black, 20, studentIcon));
                                currentStudentPin = r;
                                break;
                            }
                        }
                    }
                }

                // Same icon and black label as above, so the current student's marker looks like
                // the others.
                using (Bitmap studentIcon = await BitmapFactory.DecodeResourceAsync(MainActivity.resources, Resource.Drawable.student))
                {
                    foreach (var r in routePins)
                    {
                        if (currentStudentPin.Id == null || currentStudentPin.Id != r.Id)
                        {
                            markerOptionsList.Add(CombineTextAndBitmap(new global::Android.Gms.Maps.Model.LatLng(r.Pin.Position.Latitude, r.Pin.Position.Longitude), r.Pin.Label, Color.Black, 20, studentIcon));
                        }
                    }
                }
            }

            if (formsMap.SchoolPin != null)
            {
                var schoolPin = new MarkerOptions();
                var schoolLatLng = new LatLng(formsMap.SchoolPin.Pin.Position.Latitude, formsMap.SchoolPin.Pin.Position.Longitude);
                schoolPin.SetPosition(schoolLatLng);
                schoolPin.SetTitle(formsMap.SchoolPin.Id);
                // Hue 210 on the 0 to 360 color wheel, the library's azure hue; the title is the
                // school pin's Id.
                var schoolIcon = BitmapDescriptorFactory.DefaultMarker(210.0f);
                schoolPin.SetIcon(schoolIcon);
                markerOptionsList.Add(schoolPin);
            }

            // With no route nothing is cleared or added, so the map keeps its earlier drawing.
            if (formsMap.Route == null)
                return;

            foreach (var position in formsMap.Route)
            {
                polylineOptions.Add(new LatLng(position.Latitude, position.Longitude));
            }

            map.Clear();

            if (markerOptionsList != null)
            {
                foreach (var markerOptions in markerOptionsList)
                {
                    map.AddMarker(markerOptions);
                }
            }

            map.AddPolyline(polylineOptions);
        }

        /// <summary>
        /// Canvas is the icon plus 30 px wide and 70 px tall; the icon sits at the bottom from x =
        /// width / 8 and the text baseline is y = 70. The text x moves left by fontSize per
        /// character after the first: icon width 80, label "ABC", size 20 gives 40 - 2 * 20 = 0.
        /// The paint is taken from MainActivity.tV, which must exist first.
        /// </summary>
        public MarkerOptions CombineTextAndBitmap(global::Android.Gms.Maps.Model.LatLng location, string text, Color textColor, int fontSize, Bitmap icon)
        {
            var tV = MainActivity.tV;

            tV.Text = text;
            tV.TextSize = fontSize;
            Android.Text.TextPaint paint = tV.Paint;
            Rect rect = new Rect();

            paint.GetTextBounds(text, 0, tV.Length(), rect);
            paint.Color = textColor;

            int bitmapHeight = (icon.Height) + 70;
            int bitmapWidth = (icon.Width) + 30;
            Bitmap.Config conf = Bitmap.Config.Argb8888;
            Bitmap bitmap = Bitmap.CreateBitmap(bitmapWidth, bitmapHeight, conf);
            Canvas canvas = new Canvas(bitmap);
            canvas.DrawBitmap(icon, bitmapWidth / 8, bitmapHeight - icon.Height, null);
            canvas.DrawText(text, (icon.Width / 2 - (text.Length - 1) * fontSize), bitmapHeight - icon.Height, paint);

            MarkerOptions markerOption = new MarkerOptions().SetPosition(location).SetIcon(BitmapDescriptorFactory.FromBitmap(bitmap));
            return markerOption;

        }

        /// <summary>
        /// Finds the Forms MapRenderer's explicit OnMapReady, a private final method named
        /// "OnMapReady" or ending in ".OnMapReady", and invokes it with the given map; if not found
        /// nothing happens.
        /// </summary>
        private void InvokeOnMapReadyBaseClassHack(GoogleMap googleMap)
        {
            MethodInfo onMapReady = null;
            foreach (var m in typeof(Xamarin.Forms.Maps.Android.MapRenderer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!m.IsFinal || !m.IsPrivate)
                    continue;
                if (string.Equals(m.Name, "OnMapReady", StringComparison.Ordinal))
                {
                    onMapReady = m;
                    break;
                }
                if (m.Name.EndsWith(".OnMapReady", StringComparison.Ordinal))
                {
                    onMapReady = m;
                    break;
                }
            }
            if (onMapReady != null)
                onMapReady.Invoke(this, new GoogleMap[] { googleMap });
        }
    }
}
