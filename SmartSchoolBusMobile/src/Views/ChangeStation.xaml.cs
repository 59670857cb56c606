/*
 * Lets the parent choose a new stop for one student on one day. The constructor copies the route's
 * stops, numbers them as map pins and centres the map on them. On first appearance the page marks
 * the child's current stop, loads the road route and then signals the map to draw. While the page
 * is shown, map taps and pin taps arrive through MessagingCenter and search results arrive through
 * the address list; each one sets the picked position. Confirming sends a change request, repeats
 * it with IsChecked set when the server warns and the user agrees, and on success announces the
 * new stop and returns to the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    /// <summary>
    /// Picks a new stop for one day, by a tap on the map, a tap on a stop, or an address search,
    /// and sends it as a stop-change request.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeStation : ContentPage
    {
        /// <summary>
        /// Sent with both place lookups: the address search and the place details call.
        /// </summary>
        const string GoogleMapsApiKey = "YOUR_GOOGLE_MAPS_API_KEY";
        /// <summary>
        /// The radius around the first stop within which typed addresses are searched.
        /// </summary>
        const int SearchRadiusInMeters = 5000;

        readonly ParentService parentService = new ParentService();
        readonly EventService eventService = new EventService();
        readonly GoogleDirectionService directionService = new GoogleDirectionService();
        readonly List<Position> busStops;
        readonly DateTime date;
        readonly GetMyStudentsResponseDTO.StudentDTO student;
        readonly EChangeRequest changeType;
        bool isDrawn;
        /// <summary>
        /// Null until a stop is picked; confirming refuses to send while it is null.
        /// </summary>
        Position? pickedPosition;
        /// <summary>
        /// Known only for a place found by the search; a tap on the map gives coordinates alone.
        /// </summary>
        string pickedAddress;

        public ChangeStation(List<Position> busStops, DateTime date, GetMyStudentsResponseDTO.StudentDTO student, EChangeRequest changeType)
        {
            InitializeComponent();
            // A copy: NewRequestPage clears its list right after pushing this page.
            this.busStops = new List<Position>(busStops);
            this.date = date;
            this.student = student;
            this.changeType = changeType;

            // The renderer keeps this list when the map is ready, so it is filled before the page
            // is shown. Stops are numbered 1, 2, … in route order, repeated positions once.
            ChangeStationMapView.CustomPins = this.busStops.Distinct()
                .Select((position, i) => new CustomPin { Id = (i + 1).ToString(), Pin = new Pin { Position = position, Label = (i + 1).ToString() } })
                .ToList();
            // Max and Min throw on an empty list, so the page needs at least one stop. Example:
            // latitudes 41.00 to 41.02 and longitudes 29.00 to 29.05 give spans of 0.02 and 0.05
            // and a centre at 41.01, 29.025.
            double latitudeSpan = this.busStops.Max(p => p.Latitude) - this.busStops.Min(p => p.Latitude);
            double longitudeSpan = this.busStops.Max(p => p.Longitude) - this.busStops.Min(p => p.Longitude);
            var center = new Position(this.busStops.Min(p => p.Latitude) + latitudeSpan / 2, this.busStops.Min(p => p.Longitude) + longitudeSpan / 2);
            // Degrees become kilometres at about 111 per degree, with a floor of 1 km. The example
            // above gives 0.05 × 111 = 5.55 km; a single stop has span 0 and so gets 1 km.
            ChangeStationMapView.MoveToRegion(MapSpan.FromCenterAndRadius(center, Distance.FromKilometers(Math.Max(1, Math.Max(latitudeSpan, longitudeSpan) * 111))));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed on every appearance and removed on every disappearance, so taps reach
            // this page only while it is on screen. Taps carry no address, so their coordinates
            // become the shown text.
            MessagingCenter.Subscribe<string, Position>(this, "SendNewPin", (sender, position) => PickStation(position, null));
            MessagingCenter.Subscribe<string, Position>(this, "pinClicked", (sender, position) => PickStation(position, null));
            // OnAppearing also runs again when the page is returned to; this flag keeps the route
            // from being fetched and drawn twice.
            if (!isDrawn)
            {
                isDrawn = true;
                MyActivityIndicator.IsRunning = true;
                // Awaited before the route, so the current stop is set by the time the map is told
                // to draw.
                await FindCurrentStop();
                try
                {
                    ChangeStationMapView.Route = await directionService.GetRoutePositions(busStops);
                }
                catch (Exception)
                {
                    // Without a route the stops are still drawn.
                    ChangeStationMapView.Route = new List<Position>();
                }
                MyActivityIndicator.IsRunning = false;
                // Sent only after Route and the current stop are both in place.
                MessagingCenter.Send(this, "DrawRoute");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string, Position>(this, "SendNewPin");
            MessagingCenter.Unsubscribe<string, Position>(this, "pinClicked");
        }

        /// <summary>
        /// The child's own stop, drawn as the current one: NewRequestPage hands on the stops'
        /// positions only, so the bus and its stops are asked for again.
        /// </summary>
        async Task FindCurrentStop()
        {
            // Morning requests use the bus the child gets on and the forward stops; other requests
            // use the bus the child gets off and the reverse stops.
            bool morning = changeType == EChangeRequest.MorningUsageStationChange;
            var info = (await parentService.GetSchoolBusInfo(student.Id, date))?.Data;
            var bus = morning ? info?.GetOnServiceBus : info?.GetOffServiceBus;
            if (bus == null)
                return;
            var stops = (await parentService.GetSchoolBusStops(bus.Id, date, morning ? EDirection.Forward : EDirection.Reverse))?.Data?.Stops;
            var own = stops?.FirstOrDefault(s => s.IsStopRelated)?.Location;
            // Matched against the pins by exact position equality. With no match, or with any
            // piece missing before this point, no stop is marked as current.
            var pin = own == null ? null : ChangeStationMapView.CustomPins.FirstOrDefault(p => p.Pin.Position == new Position(own.Latitude, own.Longitude));
            if (pin == null)
                return;
            ChangeStationMapView.CurrentStudentId = pin.Id;
            ChangeStationMapView.CurrentStudentName = student.Name + " " + student.Surname;
        }

        void PickStation(Position position, string address)
        {
            pickedPosition = position;
            pickedAddress = address;
            NewStationLabel.Text = AppResources.NewStation + ": " + PickedStationText();
        }

        string PickedStationText()
        {
            // Gives up to six decimals with a dot in any culture, so 41.0123456 becomes 41.012346.
            // A search result's address is used instead when known. This is called only after a
            // position has been picked.
            return pickedAddress ?? pickedPosition.Value.Latitude.ToString("0.######", CultureInfo.InvariantCulture) + ", "
                + pickedPosition.Value.Longitude.ToString("0.######", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Places are looked for around the first stop, as the text is typed.
        /// </summary>
        async void AddressSearch_TextChanged(object sender, EventArgs e)
        {
            // Runs on every change of the text; clearing the box leaves the old results as they
            // are.
            if (string.IsNullOrWhiteSpace(AddressSearch.Text))
                return;
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }

            SearchObject result;
            try
            {
                // The text is escaped for the query and searched around busStops[0], which also
                // needs at least one stop.
                result = await eventService.SearchAdresses(Uri.EscapeDataString(AddressSearch.Text), busStops[0].Latitude, busStops[0].Longitude, SearchRadiusInMeters, GoogleMapsApiKey);
            }
            catch (Exception)
            {
                await DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                return;
            }
            // Null or empty predictions hide the list and report that nothing was found.
            AddressResults.IsVisible = result?.predictions != null && result.predictions.Count > 0;
            AddressResults.ItemsSource = result?.predictions;
            if (!AddressResults.IsVisible)
                await DisplayAlert("", AppResources.AdressInfo_NotFound, AppResources.OK);
        }

        async void AddressResults_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var prediction = e.SelectedItem as Prediction;
            if (prediction == null)
                return;
            // Clearing the selection raises this handler again with null, which the check above
            // ends.
            AddressResults.SelectedItem = null;
            AddressResults.IsVisible = false;

            SearchLocationObject place;
            try
            {
                place = await eventService.SearchLocation(prediction.place_id, GoogleMapsApiKey);
            }
            catch (Exception)
            {
                await DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                return;
            }
            if (place?.result?.geometry?.location == null)
            {
                await DisplayAlert("", AppResources.AdressInfo_NotFound, AppResources.OK);
                return;
            }
            var position = new Position(place.result.geometry.location.lat, place.result.geometry.location.lng);
            // The place's formatted address is preferred, then the prediction's text.
            PickStation(position, place.result.formatted_address ?? prediction.description);
            // Zooms to 1 km around the found place; map taps leave the view as it is.
            ChangeStationMapView.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(1)));
        }

        async void ConfirmStationButton_Clicked(object sender, EventArgs e)
        {
            if (pickedPosition == null)
            {
                await DisplayAlert("", AppResources.AdressInfo_NotFound, AppResources.OK);
                return;
            }
            // The first try goes out with IsChecked false; true is sent only after the user
            // accepts a warning.
            if (await DisplayAlert("", AppResources.DoYouConfirmNewStation, AppResources.YES, AppResources.NO))
                await SendChangeRequest(false);
        }

        /// <summary>
        /// Built as NewRequestPage builds its requests: the day with the current time of day, and
        /// the language as "1" (Turkish) or "2".
        /// </summary>
        async Task SendChangeRequest(bool isChecked)
        {
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
                return;
            }

            // Date keeps the chosen day and takes its hour and minute from now, dropping seconds:
            // a request made at 14:37 carries that day at 14:37. A culture name containing tr,
            // such as tr-TR, gives TR; en-US gives ENG.
            var newRequest = new CreateChangeRequestDTO
            {
                Type = changeType,
                Date = date.Date.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
                Location = new LocationDTO { Latitude = pickedPosition.Value.Latitude, Longitude = pickedPosition.Value.Longitude, Address = pickedAddress },
                StudentId = student.Id,
                Culture = CultureInfo.CurrentCulture.Name.Contains("tr") ? ECulture.TR : ECulture.ENG,
                IsChecked = isChecked
            };
            MyActivityIndicator.IsRunning = true;
            APIResponse response = await parentService.CreateChangeRequest(newRequest);
            MyActivityIndicator.IsRunning = false;

            // A null or empty (Status 0) response has already been reported by ParentService.
            if (response == null || response.Status == 0)
                return;
            // On a warning, OK repeats the same request with IsChecked true, and Cancel stays on
            // the page.
            if (response.Status == EStatus.Warn)
            {
                if (await DisplayAlert("", FirstMessage(response), AppResources.OK, AppResources.CANCEL))
                    await SendChangeRequest(true);
            }
            else if (response.Status != EStatus.Success)
            {
                await DisplayAlert("", FirstMessage(response), AppResources.OK);
            }
            else
            {
                await DisplayAlert("", AppResources.ChangeRequestSuccesful, AppResources.OK);
                // Announces the new stop's text to any subscriber of NotifyAddedStation.
                MessagingCenter.Send<ChangeStation, string>(this, "NotifyAddedStation", PickedStationText());
                // Back past NewRequestPage to the list, as ReceiverPeoplePage does.
                var stack = Navigation.NavigationStack;
                // With a stack of list, NewRequestPage and ChangeStation, the middle page is
                // removed and PopAsync then lands on the list; any other stack just pops once.
                if (stack.Count > 2 && stack[stack.Count - 2] is NewRequestPage)
                    Navigation.RemovePage(stack[stack.Count - 2]);
                await Navigation.PopAsync();
            }
        }

        static string FirstMessage(APIResponse response)
        {
            // Returns the first server message, or the generic error text when there is none.
            return response.Messages != null && response.Messages.Count > 0 ? response.Messages[0] : AppResources.ErrorText;
        }
    }
}
