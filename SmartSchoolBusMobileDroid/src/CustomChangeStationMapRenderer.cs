/*
 * Android map renderer for ChangeStationMap that draws the student stops and a route line, and
 * reports taps on the map and on markers back to shared code. OnElementChanged subscribes to
 * "DrawRoute" and requests the Google map; OnMapReady runs the base renderer's setup, installs
 * this class as info-window adapter and click listener, and captures the pin list. Each
 * DrawRouteOnMap builds marker options first, singling out the current student, then clears the
 * map and adds markers and the polyline. Taps leave as MessagingCenter messages carrying a
 * Position.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Droid;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps;
using Color = Android.Graphics.Color;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(ChangeStationMap), typeof(CustomChangeStationMapRenderer))]
namespace SmartSchoolBusMobile.Droid
{
    public class CustomChangeStationMapRenderer : MapRenderer, GoogleMap.IOnMapClickListener, IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter, GoogleMap.IOnMarkerClickListener
    {
        /// <summary>
        /// Static, so every instance of this renderer shares one map; whichever instance last
        /// reaches OnMapReady sets it, and DrawRouteOnMap draws on that map.
        /// </summary>
        static GoogleMap map;
        private ChangeStationMap formsMap;
        /// <summary>
        /// Read from formsMap.CustomPins in OnMapReady; the drawing loops and GetCustomPin iterate
        /// this list, not the property.
        /// </summary>
        private List<CustomPin> routePins;
        List<Marker> markerList = new List<Marker>();
        /// <summary>
        /// Emptied at the start of each draw, so a redraw adds only its own markers.
        /// </summary>
        private List<MarkerOptions> markerOptionsList = new List<MarkerOptions>();

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Every "DrawRoute" message from a ChangeStation page triggers a full redraw; this
                // class keeps the subscription.
                Xamarin.Forms.MessagingCenter.Subscribe<Views.ChangeStation>(this, "DrawRoute", async (sender) =>
                {
                    await DrawRouteOnMap();
                });

                formsMap = (ChangeStationMap)e.NewElement;
                Control.GetMapAsync(this);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            // This class re-implements IOnMapReadyCallback, so the base renderer's own OnMapReady
            // would not run; calling it through reflection first lets the base do its map setup
            // before this method adds its adapter and listeners.
            InvokeOnMapReadyBaseClassHack(googleMap);
            map = googleMap;
            map.SetInfoWindowAdapter(this);
            map.UiSettings.ZoomControlsEnabled = true;
            map.SetOnMapClickListener(this);
            routePins = formsMap.CustomPins;
            map.SetOnMarkerClickListener(this);

            NativeMap = googleMap;
        }

        /// <summary>
        /// Matches a marker to a pin by exact Position equality; markers built by DrawRouteOnMap
        /// use the pins' own coordinates, so they match. With several pins at one spot the first in
        /// the list wins; null when none match.
        /// </summary>
        private CustomPin GetCustomPin(Marker marker)
        {
            var markerPosition = new Position(marker.Position.Latitude, marker.Position.Longitude);

            foreach (var pin in routePins)
            {
                if (pin.Pin.Position == markerPosition)
                {
                    return pin;
                }
            }
            return null;
        }

        private bool isFirstTouch = true;

        /// <summary>
        /// The awaited icon decoding happens before map.Clear, so the old drawing stays on screen
        /// until the new markers are ready.
        /// </summary>
        private async Task DrawRouteOnMap()
        {
            markerOptionsList.Clear();
            PolylineOptions polylineOptions = new PolylineOptions();
            polylineOptions.InvokeColor(global::Android.Graphics.Color.Blue.ToArgb());
            CustomPin currentStudentPin = new CustomPin();

            if (formsMap.CustomPins != null)
            {
                // The current student's stop gets the separate current icon, a red label and the
                // only title, the student's name; only the first pin with a matching Id is used,
                // and currentStudentPin keeps it so the next loop skips it.
                if (formsMap.CurrentStudentId != null)
                {
                    using (Bitmap currentIcon = await BitmapFactory.DecodeResourceAsync(MainActivity.resources, Resource.Drawable.current))
                    {
                        foreach (var r in routePins)
                        {

                            if (r.Id == formsMap.CurrentStudentId)
                            {
                                markerOptionsList.Add(CombineTextAndBitmap(new global::Android.Gms.Maps.Model.LatLng(r.Pin.Position.Latitude, r.Pin.Position.Longitude), r.Pin.Label, Color.Red, 20, currentIcon).SetTitle(formsMap.CurrentStudentName));
                                currentStudentPin = r;
                                break;
                            }
                        }
                    }
                }

                using (Bitmap studentIcon = await BitmapFactory.DecodeResourceAsync(MainActivity.resources, Resource.Drawable.student))
                {
                    foreach (var r in routePins)
                    {
                        // If nothing matched, currentStudentPin is still the fresh CustomPin, and
                        // when its Id is null every pin is drawn here.
                        if (currentStudentPin.Id == null || currentStudentPin.Id != r.Id)
                        {
                            markerOptionsList.Add(CombineTextAndBitmap(new global::Android.Gms.Maps.Model.LatLng(r.Pin.Position.Latitude, r.Pin.Position.Longitude), r.Pin.Label, Color.Black, 20, studentIcon));
                        }
                    }
                }                
            }            

            // Without a route the method returns before map.Clear, so the earlier drawing stays
            // and the markers just built are not shown.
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
                    var markerAdded = map.AddMarker(markerOptions);

                    // Only the current student's marker carries a title, so this opens its info
                    // window, filled by GetInfoContents.
                    if (markerOptions.Title == formsMap.CurrentStudentName)
                    {
                        markerAdded.ShowInfoWindow();
                    }
                    markerList.Add(markerAdded);
                }
            }

            map.AddPolyline(polylineOptions);
        }

        /// <summary>
        /// Puts a label above an icon in one bitmap: the canvas is the icon plus 30 px wide and 70
        /// px tall, the icon sits at the bottom from x = width / 8, and the text baseline is y =
        /// 70. For a 100 by 100 icon, label "AB", size 20: canvas 130 by 170, icon at (16, 70),
        /// text at x = 50 - 1 * 20 = 30. The paint comes from MainActivity.tV, which must already
        /// exist and is recolored here.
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
        /// Sent with sender "SendPin" and message "SendNewPin"; a subscriber needs
        /// Subscribe&lt;string, Position&gt; with that message.
        /// </summary>
        public async void OnMapClick(global::Android.Gms.Maps.Model.LatLng point)
        {

            var studentIcon = await BitmapFactory.DecodeResourceAsync(MainActivity.resources, Resource.Drawable.student);

            var position = new Position(point.Latitude, point.Longitude);
            MessagingCenter.Send<string, Position>("SendPin", "SendNewPin", position);
        }

        /// <summary>
        /// Returning true consumes the tap, so Google Maps neither moves the camera nor opens the
        /// info window itself.
        /// </summary>
        public bool OnMarkerClick(Marker marker)
        {
            var position = new Position(marker.Position.Latitude, marker.Position.Longitude);
            MessagingCenter.Send<string, Position>("ClickedPin", "pinClicked", position);

            return true;
        }

        /// <summary>
        /// Explicit interface implementations compile to private final methods named after the
        /// interface, so this takes the first such instance method declared on the Forms
        /// MapRenderer named "OnMapReady" or ending in ".OnMapReady" and invokes it on this
        /// renderer; if none is found nothing runs.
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

        /// <summary>
        /// Because GetInfoWindow returns null, Google Maps keeps its default frame and asks here
        /// for the contents: the custom layout with the marker's title and snippet. Without an
        /// inflater null is returned and default contents are used.
        /// </summary>
        public Android.Views.View GetInfoContents(Marker marker)
        {
            LayoutInflater inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            if (inflater != null)
            {
                var customPin = GetCustomPin(marker);

                Android.Views.View view = inflater.Inflate(Resource.Layout.map_custom_info_window, null);

                TextView infoTitle = view.FindViewById<TextView>(Resource.Id.InfoWindowTitle);
                TextView infoSnippet = view.FindViewById<TextView>(Resource.Id.InfoWindowSnipped);

                if (infoTitle != null)
                {
                    infoTitle.Text = marker.Title;
                }
                if (infoSnippet != null)
                {
                    infoSnippet.Text = marker.Snippet;
                }
                return view;
            }
            return null;
        }

        public Android.Views.View GetInfoWindow(Marker marker)
        {
            return null;
        }
    }
}
