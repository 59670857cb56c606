// Stands in for Google Play services' maps (Android.Gms.Maps and .Model) and for the Android half of
// Xamarin.Forms.Maps (Xamarin.FormsMaps.Init, Xamarin.Forms.Maps.Android.MapRenderer). A GoogleMap
// draws nothing: it keeps its markers, polylines and listeners for the screen, where the user can
// tap the map or a marker.
using System.Collections.Generic;
using System.Linq;
using SmartSchoolBus.Device;
using Xamarin.Forms.Platform.Android;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    /// <summary>
    /// A marker icon: the texts drawn on its bitmap, or the hue of a default pin.
    /// </summary>
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(IEnumerable<string> texts, float? hue)
        {
            Texts = texts.ToList();
            Hue = hue;
        }

        internal List<string> Texts { get; }

        internal float? Hue { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueGreen = 120f;
        public const float HueBlue = 240f;

        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image)
        {
            return new BitmapDescriptor(image.Texts, null);
        }

        public static BitmapDescriptor DefaultMarker(float hue)
        {
            return new BitmapDescriptor(new string[0], hue);
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public string Title { get; private set; }

        internal LatLng Position { get; private set; }

        internal BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;

        internal Marker(GoogleMap map, MarkerOptions options)
        {
            this.map = map;
            Position = options.Position;
            Title = options.Title;
            Icon = options.Icon;
        }

        public LatLng Position { get; set; }

        public string Title { get; set; }

        public string Snippet { get; set; }

        internal BitmapDescriptor Icon { get; }

        internal bool InfoWindowShown { get; set; }

        /// <summary>
        /// A map shows one info window at a time.
        /// </summary>
        public void ShowInfoWindow()
        {
            foreach (var other in map.Markers)
            {
                other.InfoWindowShown = false;
            }
            InfoWindowShown = true;
        }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal List<LatLng> Points { get; } = new List<LatLng>();

        internal int Color { get; private set; }

        public PolylineOptions InvokeColor(int color)
        {
            Color = color;
            return this;
        }

        public PolylineOptions Add(params LatLng[] points)
        {
            Points.AddRange(points);
            return this;
        }
    }

    public sealed class Polyline : Java.Lang.Object
    {
        internal Polyline(PolylineOptions options)
        {
            Points = options.Points.ToList();
        }

        internal List<LatLng> Points { get; }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        internal GoogleMap()
        {
        }

        public interface IOnMapClickListener
        {
            void OnMapClick(LatLng point);
        }

        public interface IOnMarkerClickListener
        {
            bool OnMarkerClick(Marker marker);
        }

        public interface IInfoWindowAdapter
        {
            Android.Views.View GetInfoContents(Marker marker);
            Android.Views.View GetInfoWindow(Marker marker);
        }

        public UiSettings UiSettings { get; } = new UiSettings();

        internal List<Marker> Markers { get; } = new List<Marker>();

        internal List<Polyline> Polylines { get; } = new List<Polyline>();

        internal IOnMapClickListener MapClickListener { get; private set; }

        internal IOnMarkerClickListener MarkerClickListener { get; private set; }

        internal IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public void SetOnMapClickListener(IOnMapClickListener listener)
        {
            MapClickListener = listener;
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener)
        {
            MarkerClickListener = listener;
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
            InfoWindowAdapter = adapter;
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline(options);
            Polylines.Add(polyline);
            return polyline;
        }

        public void Clear()
        {
            Markers.Clear();
            Polylines.Clear();
        }

        /// <summary>
        /// A tap on a marker: the listener decides; if it does not consume it, the info window opens.
        /// </summary>
        internal void TapMarker(Marker marker)
        {
            if (MarkerClickListener == null || !MarkerClickListener.OnMarkerClick(marker))
            {
                marker.ShowInfoWindow();
            }
        }
    }

    public class MapView : Android.Views.View
    {
        GoogleMap map;

        public MapView(Android.Content.Context context)
        {
        }

        internal GoogleMap Map => map;

        /// <summary>
        /// The map is ready on the main thread's next turn, as Play services answers.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (map == null)
            {
                map = new GoogleMap();
            }
            var ready = map;
            Activities.MainThread.Post(() => callback.OnMapReady(ready));
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        /// <summary>
        /// Google Play services are always there on this device.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    using global::Android.Gms.Maps;

    /// <summary>
    /// Gives each Forms map a MapView; on its first layout once NativeMap is set, it draws the Forms
    /// pins as markers; the rest is up to the subclass.
    /// </summary>
    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        GoogleMap nativeMap;
        bool laidOut;

        public GoogleMap NativeMap
        {
            get => nativeMap;
            protected set
            {
                nativeMap = value;
                // The view is laid out on the main thread's next turn.
                Activities.MainThread.Post(OnFirstLayout);
            }
        }

        void OnFirstLayout()
        {
            if (laidOut || nativeMap == null || Element == null)
            {
                return;
            }
            laidOut = true;
            foreach (var pin in Element.Pins)
            {
                var options = new global::Android.Gms.Maps.Model.MarkerOptions().SetPosition(new global::Android.Gms.Maps.Model.LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label);
                nativeMap.AddMarker(options).Snippet = pin.Address;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new MapView(Context));
            }
            base.OnElementChanged(e);
        }
    }
}
