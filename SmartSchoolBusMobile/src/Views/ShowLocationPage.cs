/*
 * Shows one or two locations as pins on a custom map. The single-location constructors place one
 * pin and center a one-mile region on it. The two-location constructor builds pins for the
 * requested and offered stops and hands them to the map's own pin properties, adding them to the
 * ordinary pin list only on iOS. It then records both positions as waypoints and zooms so that the
 * farthest pair of points fits on screen. Each time the page appears it sends a "PaintStops"
 * message for the map's renderer.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBus.Contract.DataTransferObjects;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowLocationPage : ContentPage
    {
        private readonly GoogleDirectionService directionService = new GoogleDirectionService();

        /// <summary>
        /// Filled only by the two-stop constructor; the distance search reads this field directly
        /// in its inner loop, alongside its parameter.
        /// </summary>
        private List<Position> waypointsList = new List<Position>();

        public ShowLocationPage(Position position)
        {
            InitializeComponent();

            // The label shows the raw latitude and longitude separated by two spaces.
            var pinPosition = new Position(position.Latitude, position.Longitude);
            var pin = new Pin
            {
                Type = PinType.Place,
                Position = pinPosition,
                Label = $"{pinPosition.Latitude}  {pinPosition.Longitude}"
            };
            MyCustomMap.Pins.Add(pin);
            // The zoom radius is fixed at one mile wherever the point lies.
            MyCustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(pinPosition.Latitude, pinPosition.Longitude), Distance.FromMiles(1)));
        }

        public ShowLocationPage(LocationDTO location)
        {
            InitializeComponent();

            var pinPosition = new Position(location.Latitude, location.Longitude);
            var pin = new Pin
            {
                Type = PinType.Place,
                Position = pinPosition,
                Label = $"{location.Latitude}  {location.Longitude}"
            };

            // A non-blank address replaces the coordinate label with a localized caption; the
            // address text itself is not displayed.
            if (!string.IsNullOrWhiteSpace(location.Address))
            {
                pin.Label = SmartSchoolBusMobile.Resx.AppResources.RequestedAddress;
            }

            MyCustomMap.Pins.Add(pin);
            MyCustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(location.Latitude, location.Longitude), Distance.FromMiles(1)));
        }

        /// <summary>
        /// Constructor to passangers page with requested and offered stops
        /// </summary>
        public ShowLocationPage(LocationDTO requestedLocation, LocationDTO offeredLocation)
        {
            InitializeComponent();

            var requestedPosition = new Position(requestedLocation.Latitude, requestedLocation.Longitude);
            var requestedLocationPin = new CustomPin3
            {
                Pin = new Pin
                {
                    Type = PinType.Place,
                    Position = requestedPosition,
                    Label = SmartSchoolBusMobile.Resx.AppResources.RequestedAddress,
                },
                Id = "1"
            };

            MyCustomMap.requestedLocationPin = requestedLocationPin;

            var offeredPosition = new Position(offeredLocation.Latitude, offeredLocation.Longitude);
            var offeredLocationPin = new CustomPin3
            {
                Pin = new Pin
                {
                    Type = PinType.Place,
                    Position = offeredPosition,
                    Label = SmartSchoolBusMobile.Resx.AppResources.AddressOfOfferedStop
                },
                Id = "2"
            };

            MyCustomMap.offeredLocationPin = offeredLocationPin;

            waypointsList.Add(requestedPosition);
            waypointsList.Add(offeredPosition);

            // On iOS the pins also go into the standard Pins collection; on other platforms they
            // reach the map only through requestedLocationPin and offeredLocationPin.
            if (Device.RuntimePlatform == Device.iOS)
            {
                MyCustomMap.Pins.Add(requestedLocationPin.Pin);
                MyCustomMap.Pins.Add(offeredLocationPin.Pin);
            }

            FindMaxDistanceBetweenWaypoints(waypointsList);
        }

        private void FindMaxDistanceBetweenWaypoints(List<Position> waypointList)
        {
            if (waypointList == null)
            {
                return;
            }

            // Starting at zero means that when every point coincides, maxDistance stays 0 and no
            // zoom happens.
            double maxDistance = 0;
            double selectedLatitude = 0;
            double selectedLongitude = 0;
            // Tries every pair of points; because j starts at i, each point is also compared with
            // itself, which yields zero and never wins. The midpoint of the farthest pair becomes
            // the map center.
            for (var i = 0; i < waypointList.Count - 1; i++)
            {
                for (var j = i; j < waypointsList.Count; j++)
                {
                    var distance = CalculateDistance(waypointList[i], waypointsList[j]);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        selectedLatitude = (waypointList[i].Latitude + waypointsList[j].Latitude) / 2;
                        selectedLongitude = (waypointList[i].Longitude + waypointsList[j].Longitude) / 2;
                    }
                }
            }

            // whe one stop won't drive we have maxDiatance=0 and we can't execute next
            if (maxDistance > 0)
            {
                // The radius equals the whole pair distance, so each stop sits half a radius from
                // the center, which leaves a margin. For example, stops 2 km apart give a 2 km
                // radius around their midpoint.
                MyCustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(selectedLatitude, selectedLongitude), Distance.FromKilometers(maxDistance)));
            }
        }

        private double CalculateDistance(Position first, Position second)
        {
            // Flat-earth approximation in kilometers: latitude degrees times 110.574, and
            // longitude degrees times 111.320 scaled by the cosine of the mean latitude in
            // radians. For example, two points 0.01 degrees of latitude apart on one meridian come
            // out 0.01 × 110.574 ≈ 1.106 km apart.
            return Math.Sqrt(Math.Pow((first.Latitude - second.Latitude) * 110.574, 2) + Math.Pow((first.Longitude - second.Longitude) * Math.Cos((first.Latitude + second.Latitude) / 2 * Math.PI / 180) * 111.320, 2));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sent on every appearance, not just the first; the Android map renderer draws the
            // stops on the first and keeps them.
            MessagingCenter.Send<ShowLocationPage>(this, "PaintStops");
        }
    }
}
