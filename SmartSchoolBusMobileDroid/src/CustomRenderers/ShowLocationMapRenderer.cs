/*
 * Renders the shared ShowLocationMap on Android as a Google Map with two markers: a green one for
 * the requested location pin and a blue one for the offered pin. When an element attaches, the
 * renderer subscribes to the page's PaintStops message and asks the native view for its map, and
 * these two steps can finish in either order. DrawRouteOnMap stores each MarkerOptions it builds
 * in markerOptionsList and adds it at once if NativeMap is set. OnMapReady adds whatever the list
 * already holds, so each marker is drawn once whichever side comes first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Droid.CustomRenderers;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps;

[assembly: ExportRenderer(typeof(SmartSchoolBusMobile.CustomRenderers.ShowLocationMap), typeof(ShowLocationMapRenderer))]
namespace SmartSchoolBusMobile.Droid.CustomRenderers
{
    public class ShowLocationMapRenderer : Xamarin.Forms.Maps.Android.MapRenderer, IOnMapReadyCallback
    {
        /// <summary>
        /// Static, so every renderer instance shares it and the most recently ready map replaces
        /// any earlier one.
        /// </summary>
        static GoogleMap map;

        ShowLocationMap formsMap;
        List<MarkerOptions> markerOptionsList = new List<MarkerOptions>();

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Markers are built only when the page sends the PaintStops message, once.
                MessagingCenter.Subscribe<ShowLocationPage>(this, "PaintStops", async (sender) =>
                {
                    await DrawRouteOnMap();
                    // Unsubscribing after the await means only the first PaintStops is handled,
                    // even when DrawRouteOnMap returned early for a missing pin.
                    MessagingCenter.Unsubscribe<ShowLocationPage>(this, "PaintStops");
                });

                // Kept for DrawRouteOnMap, which reads both pins from it when the message arrives.
                formsMap = (ShowLocationMap)e.NewElement;
                Control.GetMapAsync(this);
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            map = googleMap;

            map.UiSettings.ZoomControlsEnabled = true;

            // DrawRouteOnMap treats a non-null NativeMap as the sign that the map is ready.
            this.NativeMap = googleMap;

            // Options already in the list when the map becomes ready are drawn here; later ones
            // are drawn as they are built. Google Maps shows one info window at a time, so the
            // last marker's stays open.
            if (markerOptionsList != null)
            {
                foreach (var markerOptions in markerOptionsList)
                {
                    map.AddMarker(markerOptions).ShowInfoWindow();
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        private async Task DrawRouteOnMap()
        {
            CustomPin3 requestedLocationPin = formsMap.requestedLocationPin;
            CustomPin3 offeredLocationPin = formsMap.offeredLocationPin;
            // Both pins are needed; if either one is null, no marker is built and the list stays
            // as it was.
            if (requestedLocationPin == null || offeredLocationPin == null)
            {
                return;
            }

            var markerOptions = new MarkerOptions();
            // The Forms Position values are copied into a Google LatLng, and the pin's Label
            // becomes the marker title shown in its info window.
            var requestedLocationPos = new LatLng(requestedLocationPin.Pin.Position.Latitude, requestedLocationPin.Pin.Position.Longitude);
            markerOptions.SetPosition(requestedLocationPos);
            markerOptions.SetTitle(requestedLocationPin.Pin.Label);
            markerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(BitmapDescriptorFactory.HueGreen));
            markerOptionsList.Add(markerOptions);

            var offeredMarkerOptions = new MarkerOptions();
            var offeredLocationPos = new LatLng(offeredLocationPin.Pin.Position.Latitude, offeredLocationPin.Pin.Position.Longitude);
            offeredMarkerOptions.SetPosition(offeredLocationPos);
            offeredMarkerOptions.SetTitle(offeredLocationPin.Pin.Label);
            offeredMarkerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(BitmapDescriptorFactory.HueBlue));
            markerOptionsList.Add(offeredMarkerOptions);

            // A map that is ready already gets the markers now.
            if (NativeMap != null)
            {
                // The offered marker is added second, so its info window is the one left open.
                NativeMap.AddMarker(markerOptions).ShowInfoWindow();
                NativeMap.AddMarker(offeredMarkerOptions).ShowInfoWindow();
            }
        }
    }
}
