/*
 * Loads the bus company and the morning and evening buses of one student for a chosen day, and
 * exposes them as bindable text with commands to call staff, open the company site, show a bus
 * photo or open the route map. The constructor wires the commands, puts the day into the page's
 * picker, subscribes to its DateSelected and starts the first load without awaiting it. Each later
 * pick replaces date and loads again. LoadBusInfo hands the response to ShowBusInfo, which stores
 * company, morningBus and nightBus. The commands read those fields when they run, not when they
 * are created, and every missing value is shown as the no-info text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.CustomRenderers;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Shows the bus company and the morning and evening buses of one student on one day. Picking
    /// another day in the page's date picker loads that day.
    /// </summary>
    public class BusInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// One service instance, used both for the day's bus info and for the stops of a route.
        /// </summary>
        readonly ParentService parentService = new ParentService();
        /// <summary>
        /// Its Id is what LoadBusInfo asks about, and its SchoolName labels the school pin in
        /// ShowRoute.
        /// </summary>
        readonly GetMyStudentsResponseDTO.StudentDTO student;
        readonly DatePicker datePicker;
        /// <summary>
        /// The day being shown. ShowRoute also asks for stops of this day, so it follows the last
        /// pick even when that pick's load did not finish.
        /// </summary>
        DateTime date;
        /// <summary>
        /// Set only by ShowBusInfo. It is null after a failed load, so the website and call
        /// commands then show their not-found alerts.
        /// </summary>
        GetSchoolBusInfoCompany company;
        /// <summary>
        /// Null when that direction has no bus on the day, or the ride was cancelled by a change
        /// request; the commands then have nothing to call or show.
        /// </summary>
        GetSchoolBusInfoServiceBus morningBus;
        /// <summary>
        /// The evening bus. It follows the same null rules as morningBus, and its route is asked
        /// for with EDirection.Reverse.
        /// </summary>
        GetSchoolBusInfoServiceBus nightBus;

        string companyName, companyStaff, selectedDateTime;
        /// <summary>
        /// Filled from morningBus by ShowBusInfo, with the no-info text for any missing part.
        /// </summary>
        string mBusNo, mBusName, mBusPlateNumber, mBusHostessName, mBusDriverName;
        /// <summary>
        /// Filled from nightBus by ShowBusInfo, in the same way.
        /// </summary>
        string nBusNo, nBusName, nBusPlateNumber, nBusHostessName, nBusDriverName;
        /// <summary>
        /// True when a change request removed that ride. ShowBusInfo then sets the matching bus to
        /// null.
        /// </summary>
        bool isMorningCancelledByUserVisible, isNightCancelledByUserVisible;
        /// <summary>
        /// Starts true so the spinner already runs during the first load, which the constructor
        /// starts.
        /// </summary>
        bool isActivityIndicatorRunning = true;
        Command focusDatepickerCommand;

        public string CompanyName { get { return companyName; } set { SetProperty(ref companyName, value); } }
        public string CompanyStaff { get { return companyStaff; } set { SetProperty(ref companyStaff, value); } }
        /// <summary>
        /// Set at the start of every load, before the connection check, so the header follows the
        /// picked day even when the load stops early.
        /// </summary>
        public string SelectedDateTime { get { return selectedDateTime; } set { SetProperty(ref selectedDateTime, value); } }
        public string MBusNo { get { return mBusNo; } set { SetProperty(ref mBusNo, value); } }
        public string MBusName { get { return mBusName; } set { SetProperty(ref mBusName, value); } }
        public string MBusPlateNumber { get { return mBusPlateNumber; } set { SetProperty(ref mBusPlateNumber, value); } }
        public string MBusHostessName { get { return mBusHostessName; } set { SetProperty(ref mBusHostessName, value); } }
        public string MBusDriverName { get { return mBusDriverName; } set { SetProperty(ref mBusDriverName, value); } }
        public string NBusNo { get { return nBusNo; } set { SetProperty(ref nBusNo, value); } }
        public string NBusName { get { return nBusName; } set { SetProperty(ref nBusName, value); } }
        public string NBusPlateNumber { get { return nBusPlateNumber; } set { SetProperty(ref nBusPlateNumber, value); } }
        public string NBusHostessName { get { return nBusHostessName; } set { SetProperty(ref nBusHostessName, value); } }
        public string NBusDriverName { get { return nBusDriverName; } set { SetProperty(ref nBusDriverName, value); } }
        public bool IsMorningCancelledByUserVisible { get { return isMorningCancelledByUserVisible; } set { SetProperty(ref isMorningCancelledByUserVisible, value); } }
        public bool IsNightCancelledByUserVisible { get { return isNightCancelledByUserVisible; } set { SetProperty(ref isNightCancelledByUserVisible, value); } }
        public bool IsActivityIndicatorRunning { get { return isActivityIndicatorRunning; } set { SetProperty(ref isActivityIndicatorRunning, value); } }

        /// <summary>
        /// The page binds this one TwoWay, so it has a setter.
        /// </summary>
        public Command FocusDatepickerCommand { get { return focusDatepickerCommand; } set { SetProperty(ref focusDatepickerCommand, value); } }
        /// <summary>
        /// Created once in the constructor. Each one reaches its bus or company only through the
        /// fields at the moment it is run.
        /// </summary>
        public Command GoCompanyWebsiteCommand { get; }
        public Command CallCompanyStaffCommand { get; }
        public Command Show_M_BusPictureCommand { get; }
        public Command Call_M_HostessCommand { get; }
        public Command Call_M_DriverCommand { get; }
        public Command Show_M_RouteCommand { get; }
        public Command Show_N_BusPictureCommand { get; }
        public Command Call_N_HostessCommand { get; }
        public Command Call_N_DriverCommand { get; }
        public Command Show_N_RouteCommand { get; }

        /// <summary>
        /// student and datePicker must not be null: the picker is written to here, and student.Id
        /// is read by the first load.
        /// </summary>
        public BusInfoViewModel(GetMyStudentsResponseDTO.StudentDTO student, DateTime date, DatePicker datePicker)
        {
            this.student = student;
            this.date = date;
            this.datePicker = datePicker;

            FocusDatepickerCommand = new Command(() => datePicker.Focus());
            GoCompanyWebsiteCommand = new Command(async () => await GoCompanyWebsite());
            // A missing company or contact person yields null, which Call turns into the
            // phone-not-found alert.
            CallCompanyStaffCommand = new Command(async () => await Call(company?.ContactPerson?.PhoneNumber));
            Show_M_BusPictureCommand = new Command(async () => await ShowBusPicture(morningBus));
            Call_M_HostessCommand = new Command(async () => await Call(morningBus?.Hostess?.Phone));
            Call_M_DriverCommand = new Command(async () => await Call(morningBus?.Driver?.Phone));
            // The morning route is Forward and the evening route is Reverse; ShowRoute picks which
            // end of the route is the school from this value.
            Show_M_RouteCommand = new Command(async () => await ShowRoute(morningBus, EDirection.Forward));
            Show_N_BusPictureCommand = new Command(async () => await ShowBusPicture(nightBus));
            Call_N_HostessCommand = new Command(async () => await Call(nightBus?.Hostess?.Phone));
            Call_N_DriverCommand = new Command(async () => await Call(nightBus?.Driver?.Phone));
            Show_N_RouteCommand = new Command(async () => await ShowRoute(nightBus, EDirection.Reverse));

            // Set before subscribing, so only the user's own choices reload.
            datePicker.Date = date.Date;
            datePicker.DateSelected += DatePicker_DateSelected;

            // The constructor cannot await, so it returns while the first load is still running.
            _ = LoadBusInfo();
        }

        /// <summary>
        /// async void because it is an event handler. date is replaced before loading so that later
        /// route requests use the same day.
        /// </summary>
        async void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            date = e.NewDate;
            await LoadBusInfo();
        }

        async Task LoadBusInfo()
        {
            SelectedDateTime = new ShortDateStringCreator(date).CreateShortDateString() + " " + new LocalDateName().getLocalDateName(date);
            // With no connection, the blocks keep the previous day's values under the new header,
            // and the spinner stops.
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                IsActivityIndicatorRunning = false;
                await Alert(AppResources.InternetConnectionWarning);
                return;
            }

            IsActivityIndicatorRunning = true;
            APIResponse<GetSchoolBusInfoResponseDTO> response = await parentService.GetSchoolBusInfo(student.Id, date);
            IsActivityIndicatorRunning = false;

            // A failed load blanks the blocks, so the previous day's buses are not shown under
            // the new date.
            if (response == null)
            {
                ShowBusInfo(null);
                await Alert(AppResources.ServiceConnectionErrorText);
            }
            else if (response.Status == EStatus.Error)
            {
                ShowBusInfo(null);
                await Alert(AppResources.ErrorText);
            }
            else
            {
                // Data may still be null here; ShowBusInfo treats that like a failed load and
                // blanks every block.
                ShowBusInfo(response.Data);
            }
        }

        void ShowBusInfo(GetSchoolBusInfoResponseDTO info)
        {
            // With info null, every field and text below ends up empty or no-info.
            company = info?.Company;
            // Example: NoInformationGetOnRouteByChangeRequest is true, so the morning note shows,
            // morningBus becomes null, the morning texts read no-info and the morning commands
            // only alert.
            IsMorningCancelledByUserVisible = info != null && info.NoInformationGetOnRouteByChangeRequest;
            IsNightCancelledByUserVisible = info != null && info.NoInformationGetOffRouteByChangeRequest;
            // The flags are set first because the choice of bus reads them.
            morningBus = IsMorningCancelledByUserVisible ? null : BusOrNull(info?.GetOnServiceBus);
            nightBus = IsNightCancelledByUserVisible ? null : BusOrNull(info?.GetOffServiceBus);

            CompanyName = TextOrNoInfo(company?.Name);
            CompanyStaff = TextOrNoInfo(company?.ContactPerson?.Name);
            MBusNo = TextOrNoInfo(morningBus?.No);
            MBusName = TextOrNoInfo(morningBus?.Name);
            MBusPlateNumber = TextOrNoInfo(morningBus?.PlateNumber);
            MBusHostessName = TextOrNoInfo(morningBus?.Hostess?.Name);
            MBusDriverName = TextOrNoInfo(morningBus?.Driver?.Name);
            NBusNo = TextOrNoInfo(nightBus?.No);
            NBusName = TextOrNoInfo(nightBus?.Name);
            NBusPlateNumber = TextOrNoInfo(nightBus?.PlateNumber);
            NBusHostessName = TextOrNoInfo(nightBus?.Hostess?.Name);
            NBusDriverName = TextOrNoInfo(nightBus?.Driver?.Name);
        }

        /// <summary>
        /// An Id of 0 means no bus, as in NewRequestPage.
        /// </summary>
        static GetSchoolBusInfoServiceBus BusOrNull(GetSchoolBusInfoServiceBus bus)
        {
            return bus == null || bus.Id == 0 ? null : bus;
        }

        static string TextOrNoInfo(string text)
        {
            // Whitespace-only text counts as missing.
            return string.IsNullOrWhiteSpace(text) ? AppResources.NO_INFO_TEXT : text;
        }

        static Task Alert(string text)
        {
            // No title, a single OK button, shown over whatever the main page is at that moment.
            return Application.Current.MainPage.DisplayAlert("", text, AppResources.OK);
        }

        async Task GoCompanyWebsite()
        {
            string website = company?.WebSite;
            if (string.IsNullOrWhiteSpace(website))
            {
                await Alert(AppResources.BusInfoViewModel_WebPageNotFoundText);
                return;
            }
            Device.OpenUri(new Uri(website.Contains("://") ? website : "http://" + website));
        }

        /// <summary>
        /// Phones are stored without the leading "0", which is put in front both in the prompt and
        /// in the dialed number.
        /// </summary>
        async Task Call(string phone)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                await Alert(AppResources.BusInfoViewModel_PhoneNotFoundText);
                return;
            }
            // Only a Yes answer dials. Example: a stored "123" is shown as "0123 ?" and dialed as
            // "0123".
            if (await Application.Current.MainPage.DisplayAlert("", AppResources.CALL + "0" + phone + " ?", AppResources.YES, AppResources.NO))
            {
                DependencyService.Get<IDialarDependencyService>().MakeCall("0" + phone);
            }
        }

        async Task ShowBusPicture(GetSchoolBusInfoServiceBus bus)
        {
            Uri uri;
            // A null bus, photo or contents becomes "", which fails TryCreate, so a single no-info
            // alert covers all these cases. Only an absolute URI opens the image page.
            if (!Uri.TryCreate(bus?.Photo?.Contents ?? "", UriKind.Absolute, out uri))
            {
                await Alert(AppResources.NO_INFO_TEXT);
                return;
            }
            await Application.Current.MainPage.Navigation.PushAsync(new BusModalImage(uri));
        }

        /// <summary>
        /// The school is where the morning route ends and where the evening route starts.
        /// </summary>
        async Task ShowRoute(GetSchoolBusInfoServiceBus bus, EDirection direction)
        {
            // Checked before the connection, so a missing bus alerts even when offline.
            if (bus == null)
            {
                await Alert(AppResources.NO_ROUTE_TEXT);
                return;
            }
            if (!InternetConnectionController.IsConnectionEstablished())
            {
                await Alert(AppResources.InternetConnectionWarning);
                return;
            }

            IsActivityIndicatorRunning = true;
            // Asks for the stops of this bus on the field date, that is, the day last picked.
            APIResponse<GetSchoolBusStopsResponseDTO> response = await parentService.GetSchoolBusStops(bus.Id, date, direction);
            IsActivityIndicatorRunning = false;
            if (response == null)
            {
                await Alert(AppResources.ServiceConnectionErrorText);
                return;
            }
            if (response.Status == EStatus.Fail)
            {
                await Alert(AppResources.ErrorText);
                return;
            }

            // Forward (morning) ends at the school, so the school is Destination; Reverse
            // (evening) starts there, so it is StartingPoint.
            LocationDTO school = direction == EDirection.Forward ? response.Data?.Destination : response.Data?.StartingPoint;
            // Null stops, no stops or no school point all give the no-route alert, so the map
            // never opens empty.
            if (response.Data?.Stops == null || response.Data.Stops.Length == 0 || school == null)
            {
                await Alert(AppResources.NO_ROUTE_TEXT);
                return;
            }

            // Sorted by Order so the positions, and the numbers MapPage gives them, follow the
            // route. Each stop must have a Location.
            var ordered = response.Data.Stops.OrderBy(stop => stop.Order).ToList();
            var stops = ordered.Select(stop => new Position(stop.Location.Latitude, stop.Location.Longitude)).ToList();
            // Falls back to the generic school text when the student has no school name; the same
            // text serves as the pin's Id and label.
            string schoolName = string.IsNullOrWhiteSpace(student.SchoolName) ? AppResources.School : student.SchoolName;
            var schoolPin = new CustomPin
            {
                Id = schoolName,
                Pin = new Pin { Position = new Position(school.Latitude, school.Longitude), Label = schoolName, Address = school.Address }
            };
            var mapPage = new MapPage(stops, schoolPin);
            // MapPage numbers the stops 1, 2, … in this order; the map's renderer draws the stop
            // whose number is CurrentStudentId (the child's own stop) first.
            int childStop = ordered.FindIndex(stop => stop.IsStopRelated) + 1;
            if (childStop > 0)
                mapPage.FindByName<CustomMap>("MyMap").CurrentStudentId = childStop.ToString();
            await Application.Current.MainPage.Navigation.PushAsync(mapPage);
        }
    }
}
