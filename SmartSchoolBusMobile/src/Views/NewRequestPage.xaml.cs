/*
 * Lets a parent file day-specific change requests for one student's school bus, for a date from
 * today up to 30 days ahead. The stop-change buttons first look up the student's bus for that
 * date, then load its stop positions into the shared BusStopsList and pass them to ChangeStation.
 * The morning, night and all-day switches ask for confirmation and then go through
 * CreateNewChangeRequest. That method either sends the request through ParentService or, for
 * NightChange, hands it to ReceiverPeoplePage. The flags isNotified and isPageChanged keep switch
 * resets made by the code from showing the usage dialog. Several failure paths replace this page
 * with a fresh copy so that its switches return to their initial state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewRequestPage : ContentPage
    {
        /// <summary>
        /// Client for every service call this page makes: bus info, bus stops and change requests.
        /// </summary>
        private ParentService parentManagementService = new ParentService();
        GetMyStudentsResponseDTO.StudentDTO student;
        /// <summary>
        /// Written by GetBusStops from the latest stops response and read only there.
        /// </summary>
        GetSchoolBusStopsResponseDTO schoolBusStopsInfo;
        /// <summary>
        /// Keeps the bus info from the latest lookup between taps. The handlers go on the local
        /// schoolBusID instead, which starts at 0 on each tap, so a value left from an earlier tap
        /// is never used to fetch stops.
        /// </summary>
        GetSchoolBusInfoResponseDTO schoolBusInfo;
        /// <summary>
        /// Passed to ChangeStation as this same list object, with the stops in the order the
        /// service returned them.
        /// </summary>
        private List<Position> BusStopsList = new List<Position>();
        /// <summary>
        /// Set to true when the parent answers No, so that the switch resets which follow do not
        /// show NewRequestPage_UsageAlertDialog. It is set back to false after a request is sent.
        /// </summary>
        private bool isNotified=false;
        /// <summary>
        /// True only while MyDatePicker_DateSelected resets the switches, so their handlers skip
        /// the usage dialog.
        /// </summary>
        private bool isPageChanged=false;
        private LocalDateName localName = new LocalDateName();
        /// <summary>
        /// Only the Hour and Minute of these cut-offs are read; the date part is just the day the
        /// page was built. For the morning check, at 14:05 with today picked, 14 &gt;= 14 and 5
        /// &gt;= 0 hold, so the request is blocked, while at 13:59 it goes through.
        /// </summary>
        private DateTime MorningTimeLimit = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 14, 0, 0);
        /// <summary>
        /// The night check needs both hour &gt;= 23 and minute &gt;= 59. For today that holds from
        /// 23:59 on, while at 23:30 the minute test fails and the request goes through.
        /// </summary>
        private DateTime NightTimeLimit = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 0);
        /// <summary>
        /// The handlers also call this to rebuild a fresh page for the same student and date, which
        /// resets every switch.
        /// </summary>
        public NewRequestPage( GetMyStudentsResponseDTO.StudentDTO student, DateTime sentDate)
        {
            InitializeComponent ();
            this.student = student;
            // MinimumDate is the current moment and MaximumDate is 30 days later, which limits
            // requests to that window.
            this.MyDatePicker.MinimumDate = DateTime.Now;
            this.MyDatePicker.MaximumDate = DateTime.Now.AddDays(30);
            this.MyDatePicker.Date = sentDate;
            // The same label and colour refresh runs again in MyDatePicker_DateSelected whenever
            // the date changes.
            this.datePickersDateLabel.Text = new ShortDateStringCreator(this.MyDatePicker.Date).CreateShortDateString();
            this.datePickersDateLabel2.Text = "   " + localName.getLocalDateName(this.MyDatePicker.Date);
            this.datePickersDateLabel2.TextColor = CheckColor(this.MyDatePicker.Date);
            this.FrameColor.BorderColor = CheckColor(this.MyDatePicker.Date);
        }

        /// <summary>
        /// Gives the colour used for both the day-name text and the frame border. A Saturday or
        /// Sunday gives Red, and a Monday gives LightGreen.
        /// </summary>
        public Color CheckColor(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
            {
                return Color.Red;
            }
            else { return Color.LightGreen; }
        }
        void OpenDatePickerClicked(object sender, EventArgs e)
        {
            // Focusing the picker opens its date dialog, so this button can stand in for tapping
            // the picker itself.
            MyDatePicker.Focus();
        }
        async void MorningBusStopChangeClicked(object sender, EventArgs e)
        {
            // The dates are compared as dd/MM/yyyy strings, so the cut-off applies only when today
            // is picked. Any later date always passes.
            if (DateTime.Now.Hour >= MorningTimeLimit.Hour && DateTime.Now.Minute >= MorningTimeLimit.Minute && MyDatePicker.Date.Date.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CantCreateChangeRequestToPast, AppResources.OK);
            }
            else
            {
                MyActivityIndicator.IsRunning = true;
                // DatePicker.Date carries no time of day, so the bus is looked up for the picked
                // day at midnight.
                APIResponse<GetSchoolBusInfoResponseDTO> response = await parentManagementService.GetSchoolBusInfo(student.Id, MyDatePicker.Date);
                int schoolBusID = 0;
                // Fail is tested before null. Each exit path stops the activity indicator itself
                // before returning.
                if (response != null && response.Status == EStatus.Fail)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    MyActivityIndicator.IsRunning = false;
                    return;
                }
                if (response == null)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                    return;
                }
                // This flag is reported to the parent as the bus having been cancelled by the
                // user, and no stops are loaded.
                if (response.Data != null && response.Data.NoInformationGetOnRouteByChangeRequest)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.BusCancelledByUser, AppResources.OK);
                    return;
                }
                if (response.Data != null)
                {
                    schoolBusInfo = response.Data;
                    // A missing boarding bus is shown as a connection error here, while the night
                    // handler shows NO_ROUTE_TEXT for the same case.
                    if (response.Data.GetOnServiceBus == null)
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                        return;
                    }
                    schoolBusID = schoolBusInfo.GetOnServiceBus.Id;
                }
                // schoolBusID is non-zero only when a boarding bus with a non-zero Id was found on
                // this tap.
                if (schoolBusInfo != null && schoolBusID != 0)
                {

                    // The Forward direction is used for the morning route. If GetBusStops fails,
                    // it shows its own alert and leaves the list empty, so NO_ROUTE_TEXT follows
                    // below.
                    await GetBusStops(schoolBusInfo.GetOnServiceBus.Id, MyDatePicker.Date, EDirection.Forward);
                    if (BusStopsList.Count == 0 || schoolBusID == 0)
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                    }
                    else
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Navigation.PushAsync(new ChangeStation(BusStopsList, MyDatePicker.Date, student, EChangeRequest.MorningUsageStationChange));
                        BusStopsList.Clear();
                    }
                }
                else
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                }
            }
        }
        /// <summary>
        /// Same flow as the morning handler, with these differences: the night cut-off, the
        /// GetOffServiceBus, the Reverse direction, and NO_ROUTE_TEXT shown where the morning
        /// handler shows a connection error.
        /// </summary>
        async void NightBusStopChangeClicked(object sender, EventArgs e)
        {
            if (DateTime.Now.Hour >= NightTimeLimit.Hour && DateTime.Now.Minute >= NightTimeLimit.Minute && MyDatePicker.Date.Date.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CantCreateChangeRequestToPast, AppResources.OK);
            }
            else
            {
                MyActivityIndicator.IsRunning = true;
                DateTime date;
                // For today the bus is looked up with the current time of day, and for any other
                // day at midnight. The stops are still fetched with the plain picked date.
                if (MyDatePicker.Date.Date == DateTime.Now.Date)
                {
                    date = DateTime.Now;
                }
                else
                {
                    date = MyDatePicker.Date;
                }
                APIResponse<GetSchoolBusInfoResponseDTO> response = await parentManagementService.GetSchoolBusInfo(student.Id, date);
                int schoolBusID = 0;
                if (response != null && response.Status == EStatus.Fail)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    return;
                }
                if (response == null)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                    return;
                }
                // Unlike the morning handler, missing Data ends the tap here with NO_ROUTE_TEXT.
                if (response.Data == null)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                    return;
                }
                schoolBusInfo = response.Data;

                if (response.Data != null && response.Data.NoInformationGetOffRouteByChangeRequest)
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.BusCancelledByUser, AppResources.OK);
                    return;
                }
                if (response.Data != null)
                {
                    if (response.Data.GetOffServiceBus == null)
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                        return;
                    }
                    schoolBusID = schoolBusInfo.GetOffServiceBus.Id;
                }
                if (schoolBusInfo != null && schoolBusID != 0)
                {
                    // The Reverse direction is used for the night route, and the stops are fetched
                    // for the drop-off bus found above.
                    await GetBusStops(schoolBusInfo.GetOffServiceBus.Id, MyDatePicker.Date, EDirection.Reverse);
                    if (BusStopsList.Count == 0 || schoolBusID == 0)
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                    }
                    else
                    {
                        MyActivityIndicator.IsRunning = false;
                        await Navigation.PushAsync(new ChangeStation(BusStopsList, MyDatePicker.Date, student, EChangeRequest.NightUsageStationChange));
                        BusStopsList.Clear();
                    }
                }
                else
                {
                    MyActivityIndicator.IsRunning = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.NO_ROUTE_TEXT, AppResources.OK);
                }
            }
        }
        /// <summary>
        /// Uses the night cut-off, then opens GroupedReceiversPage for the student and the picked
        /// date. No request is sent from here.
        /// </summary>
        async void NightBusChangesClicked(object sender, EventArgs e)
        {
            if (DateTime.Now.Hour >= NightTimeLimit.Hour && DateTime.Now.Minute >= NightTimeLimit.Minute && MyDatePicker.Date.Date.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CantCreateChangeRequestToPast, AppResources.OK);
            }
            else
            {
                await Navigation.PushAsync(new GroupedReceiversPage(student, MyDatePicker.Date));
            }
        }
        async void MorningBusUsageSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // At the cut-off, the switch has already moved. Swapping this page for a fresh copy,
            // by inserting the copy below it and then popping, shows the switch in its initial
            // state again, and no request is sent.
            if (DateTime.Now.Hour >= MorningTimeLimit.Hour && DateTime.Now.Minute >= MorningTimeLimit.Minute && MyDatePicker.Date.Date.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CantCreateChangeRequestToPast, AppResources.OK);
                NewRequestPage newPage = new NewRequestPage(student, MyDatePicker.Date);
                this.Navigation.InsertPageBefore(newPage, this);
                await this.Navigation.PopAsync();
                return;
            }
            if (e.Value == true)
            {
                // The confirmation dialog shows the short date followed by the morning text, and
                // only Yes sends MorningChange.
                var answer = await DisplayAlert("", new ShortDateStringCreator(this.MyDatePicker.Date).CreateShortDateString() + " " + AppResources.NewRequestPage_MorningUsageAlertText, AppResources.YES, AppResources.NO);
                if (answer==true)
                {
                    await CreateNewChangeRequest(EChangeRequest.MorningChange,false);
                    isNotified = false;
                }
                else
                {
                    // This is set before the switches are reset. Setting IsToggled raises Toggled
                    // again, and that handler runs as far as its first await, so the re-entered
                    // handler sees isNotified as true and skips the dialog.
                    isNotified = true;
                    MorningBusUsageSwitch.IsToggled = false;
                    AllDayCancelSwitch.IsToggled = false;
                }
                
            }
            else
            {
                // This branch is reached when a switch is turned off. The dialog appears only when
                // neither a declined confirmation nor a date change caused the reset.
                if (isNotified == false && isPageChanged ==false)
                {
                    await DisplayAlert("", AppResources.NewRequestPage_UsageAlertDialog, AppResources.OK);
                }
            }

        }

        

        async void NightBusUsageSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Mirrors the morning switch with the night cut-off and NightChange.
            // CreateNewChangeRequest then opens ReceiverPeoplePage instead of sending anything.
            if (DateTime.Now.Hour >= NightTimeLimit.Hour && DateTime.Now.Minute >= NightTimeLimit.Minute && MyDatePicker.Date.Date.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.CantCreateChangeRequestToPast, AppResources.OK);
                NewRequestPage newPage = new NewRequestPage(student, MyDatePicker.Date);
                this.Navigation.InsertPageBefore(newPage, this);
                await this.Navigation.PopAsync();
                return;
            }
            if (e.Value == true)
            {
                var answer = await DisplayAlert("", new ShortDateStringCreator(this.MyDatePicker.Date).CreateShortDateString() + " " + AppResources.NewRequestPage_NightUsageAlertText, AppResources.YES, AppResources.NO);
                if (answer==true)
                {
                    await CreateNewChangeRequest(EChangeRequest.NightChange,false);
                    isNotified = false;
                }
                else
                {
                    isNotified = true;
                    NightBusUsageSwitch.IsToggled = false;
                    AllDayCancelSwitch.IsToggled = false;
                }
            }
            else
            {
                if (isNotified == false && isPageChanged==false)
                {
                    await DisplayAlert("", AppResources.NewRequestPage_UsageAlertDialog, AppResources.OK);
                }
            }
        }
        async void AllDayCancelSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Unlike the other two switches, this one has no cut-off check. Declining its
            // confirmation resets all three switches.
            if (e.Value == true)
            {
                var answer = await DisplayAlert("", new ShortDateStringCreator(this.MyDatePicker.Date).CreateShortDateString() + " " + AppResources.NewRequestPage_AllDayUsageAlertText, AppResources.YES, AppResources.NO);
                if (answer==true)
                {
                    await CreateNewChangeRequest(EChangeRequest.AllDayCancel,false);
                    isNotified = false;
                }
                else
                {
                    isNotified = true;
                    MorningBusUsageSwitch.IsToggled = false;
                    NightBusUsageSwitch.IsToggled = false;
                    AllDayCancelSwitch.IsToggled = false;
                }
            }
            else
            {
                if (isNotified == false && isPageChanged == false)
                {
                    await DisplayAlert("", AppResources.NewRequestPage_UsageAlertDialog, AppResources.OK);
                }
            }
        }
        /// <summary>
        /// Builds the request from the student, the change type, a culture chosen from the current
        /// culture name and the isChecked flag. Without a connection it only shows a warning.
        /// </summary>
        private async Task CreateNewChangeRequest(EChangeRequest ChangeType, bool isChecked)
        {
            
            if (InternetConnectionController.IsConnectionEstablished())
            {
                MyActivityIndicator.IsRunning = true;
                CreateChangeRequestDTO newRequest = new CreateChangeRequestDTO();
                if(CultureInfo.CurrentCulture.Name.Contains("tr"))
                {
                    // Sends the picked day with the current time of day added. For example, 12 May
                    // picked at 09:41 gives 12 May 09:41. ECulture.TR goes with any culture name
                    // containing "tr", and ECulture.ENG with all others.
                    newRequest = new CreateChangeRequestDTO { Date = (MyDatePicker.Date.AddHours(DateTime.Now.Hour)).AddMinutes(DateTime.Now.Minute), Type = ChangeType, StudentId = student.Id, Culture = ECulture.TR,IsChecked=isChecked};//turkish
                }
                else
                {
                    newRequest = new CreateChangeRequestDTO { Date = (MyDatePicker.Date.AddHours(DateTime.Now.Hour)).AddMinutes(DateTime.Now.Minute), Type = ChangeType, StudentId = student.Id, Culture = ECulture.ENG, IsChecked=isChecked };//english

                }
                // NightChange is not sent from here. The built request goes to ReceiverPeoplePage
                // instead.
                if (ChangeType == EChangeRequest.NightChange)
                {
                    await Navigation.PushAsync(new ReceiverPeoplePage(newRequest, student));
                }
                else
                {
                    APIResponse response = await parentManagementService.CreateChangeRequest(newRequest);
                    // A null response was already reported by the service and is no success.
                    if (response == null)
                    {
                        MyActivityIndicator.IsRunning = false;
                        return;
                    }
                    // Both the Fail and Warn branches read Messages[0], so those responses must
                    // carry at least one message.
                    if (response.Status == EStatus.Fail)
                    {
                        await this.DisplayAlert("", (response.Messages[0]).ToString(), AppResources.OK);
                        // After a failure, the page is replaced with a fresh copy so the switch
                        // the parent turned on shows its initial state again.
                        NewRequestPage newPage = new NewRequestPage(student, MyDatePicker.Date);
                        this.Navigation.InsertPageBefore(newPage, this);
                        await this.Navigation.PopAsync();
                    }
                    else if (response.Status == EStatus.Warn)
                    {
                        // OK sends the same type again with isChecked set to true, and that
                        // response runs through this same chain, so a second Warn asks again.
                        // Cancel replaces the page with a fresh copy.
                        var answer = await DisplayAlert("", (response.Messages[0]).ToString(), AppResources.OK, AppResources.CANCEL);
                        if (answer==true)
                        {
                            await CreateNewChangeRequest(newRequest.Type, true);
                        }
                        else
                        {
                            NewRequestPage newPage = new NewRequestPage(student, MyDatePicker.Date);
                            this.Navigation.InsertPageBefore(newPage, this);
                            await this.Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        // On success, the page is popped back to the one that opened it.
                        await this.DisplayAlert("", AppResources.ChangeRequestSuccesful, AppResources.OK);
                        await Navigation.PopAsync();
                    }
                }
                // This runs after every branch that has a connection, including after the
                // recursive resend.
                MyActivityIndicator.IsRunning = false;
            }
            else
            {
                MyActivityIndicator.IsRunning = false;
                await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }
        /// <summary>
        /// Returns nothing. Its results reach the callers through BusStopsList and
        /// schoolBusStopsInfo, which is why callers check the list count after awaiting it.
        /// </summary>
        private async Task GetBusStops(int SchoolBusId, DateTime requestedDate, EDirection direction)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                // Stops are appended to the shared BusStopsList, so callers must clear it between
                // uses. The callers clear it after pushing ChangeStation.
                // Runs on the UI thread, where its alerts can be shown.
                await Device.InvokeOnMainThreadAsync(async () => {
                    APIResponse<GetSchoolBusStopsResponseDTO> response = await parentManagementService.GetSchoolBusStops(SchoolBusId, requestedDate, direction);
                    // As in the handlers, a Fail status shows ErrorText and a null response shows
                    // ServiceConnectionErrorText. In both cases the list is left untouched.
                    if (response != null && response.Status == EStatus.Fail)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                        return;
                    }
                    if (response == null)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                        return;
                    }
                    schoolBusStopsInfo = response.Data;
                    // Null Data adds no stops. Otherwise each stop's latitude and longitude become
                    // one map Position, so Stops and every Location must be present when Data is.
                    if (schoolBusStopsInfo != null)
                    {
                        for (int i = 0; i < schoolBusStopsInfo.Stops.Length; i++)
                        {
                            Position stopPosition = new Position(schoolBusStopsInfo.Stops[i].Location.Latitude, schoolBusStopsInfo.Stops[i].Location.Longitude);
                            BusStopsList.Add(stopPosition);
                        }
                    }
                }).ContinueWith((task) => { });
            }
                else
                {
                    // Without a connection the list stays empty, so the calling handler also shows
                    // NO_ROUTE_TEXT after this warning.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
                }
            }
        

        private void MyDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // This is set before the switches are reset so their handlers skip the usage dialog. A
            // switch that was on still re-enters its handler, where the cut-off check runs first.
            isPageChanged = true;
            this.NightBusUsageSwitch.IsToggled = false;
            this.MorningBusUsageSwitch.IsToggled = false;
            this.datePickersDateLabel.Text = new ShortDateStringCreator(this.MyDatePicker.Date).CreateShortDateString();
            this.datePickersDateLabel2.Text = "   " + localName.getLocalDateName(this.MyDatePicker.Date);
            this.datePickersDateLabel2.TextColor = CheckColor(this.MyDatePicker.Date);
            this.FrameColor.BorderColor = CheckColor(this.MyDatePicker.Date);
            // Only switches whose value actually changes raise Toggled. AllDayCancelSwitch is not
            // reset on a date change.
            isPageChanged = false;
        }
    }
}
