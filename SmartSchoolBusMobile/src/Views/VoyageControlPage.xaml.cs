/*
 * Shows the people linked to one student for a chosen date and lets the parent authorize one of
 * them as a receiver by sending a change request. The constructor picks a dummy or real parent
 * service from configuration, binds the list to RelatedParents and starts the asynchronous load
 * that fills it. Turning a person's switch on asks for confirmation, sends an AddTrustedPerson
 * change request dated on the selected day at the current hour and minute, then leaves both this
 * page and the one beneath it. MessagingCenter subscriptions are made in the constructor and in
 * OnAppearing, and removed when the back button is pressed.
 */
using Plugin.Contacts;
using Rg.Plugins.Popup.Services;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using TextAlignment = Xamarin.Forms.TextAlignment;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoyageControlPage : ContentPage
    {
        /// <summary>
        /// Collection the list view is bound to; GetTrustedPeople adds to it in place, so the
        /// ObservableCollection updates the list as items arrive.
        /// </summary>
        ObservableCollection<TrustedPersonDTO> RelatedParents;
        ParentManagementBaseService parentManagementBaseService;
        StudentVoyageScheduleSummaryDTO studentSpecificDateVoyageScheduleDTO;
        string selectedDateText;
        /// <summary>
        /// Only its date part is used, as the day of the change request.
        /// </summary>
        DateTime selectedDate;
        public bool isNightSwitchOpen;
        int firstClicks = 0;
        bool isNotified = false;
        ObservableCollection<TrustedPersonDTO> _relatedPeopleList = new ObservableCollection<TrustedPersonDTO>();
               
        public bool IsRelated = true;

        public GetMyStudentsResponseDTO.StudentDTO CurrentStudent { get; set; }

        /// <summary>
        /// The student's Id is used for loading people and for change requests, and date sets both
        /// the info label and the request day.
        /// </summary>
        public VoyageControlPage(GetMyStudentsResponseDTO.StudentDTO selectedStudent, DateTime date, bool isNightSwitchOpen)
        {
            InitializeComponent();
            RelatedParents = new ObservableCollection<TrustedPersonDTO>();
            this.CurrentStudent = selectedStudent;

            // Dummy mode swaps in a service with the same base type, so every later call goes
            // through parentManagementBaseService either way.
            if (ConfigurationReader.IS_DUMMY_MODE)
            {
                parentManagementBaseService = new DummyParentService();
            }
            else
            {
                parentManagementBaseService = new ParentService();
            }

            TrustedPeopleList.ItemsSource = RelatedParents;

            // This async void call runs until its first await and then returns, so the lines below
            // can run before any data has arrived.
            GetTrustedPeople();

            this.BindingContext = this;
            this.isNightSwitchOpen = isNightSwitchOpen;
            selectedDate = date;
            ShortDateStringCreator shortDateStringCreator = new ShortDateStringCreator(date);
            selectedDateText = shortDateStringCreator.CreateShortDateString();
            // Label text is the short date string and the info text on one line, then the note on
            // the next.
            VoyagePageInfoLabel.Text = selectedDateText + " " + AppResources.ReceiverPageInfoText + "\n" + AppResources.ReceiverNote;

          
            // Each row gets 50 units of height, computed in integer math: 3 people give 3 * 100 /
            // 2 = 150. GetTrustedPeople sets this again once the list has been filled.
            TrustedPeopleList.HeightRequest = RelatedParents.Count * 100 / 2;

            MessagingCenter.Subscribe<ChangeStation, string>(this, "NotifyAddedStation", (sender, args) => {
                return;
            });
            RelatedPeople.IsVisible = true;
            TrustedPeopleList.IsVisible = true;
            HeaderLayout.IsVisible = true;
        }

        private async void AddTrustedPerson(object sender, EventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            // Removes the subscriptions made in the constructor and in OnAppearing. Returning false
            // lets the back navigation go ahead.
            MessagingCenter.Unsubscribe<ChangeStation, string>(this, "NotifyAddedStation");
            MessagingCenter.Unsubscribe<SaveUser, string>(this, "OpenIfNewTrustedAdded");
            return false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page itself is the subscriber, and the subscription of an earlier appearance is
            // removed first, so the page holds one that does not keep it alive.
            MessagingCenter.Unsubscribe<SaveUser, string>(this, "OpenIfNewTrustedAdded");
            // The handler only sets isNightSwitchOpen to true when a SaveUser sender publishes
            // this message.
            MessagingCenter.Subscribe<SaveUser, string>(this, "OpenIfNewTrustedAdded", (sender, args) =>
            {
                isNightSwitchOpen = true;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Adds three fixed people, two of them authorized, straight to RelatedParents without
        /// calling any service.
        /// </summary>
        void FillTrustedPersonViewWithDummyData()
        {
            TrustedPersonDTO trustedPerson1 = new TrustedPersonDTO()
            {
                Name = "Deniz",
                Surname = "Yılmaz",
                IsAuthorized = true,
            };

            RelatedParents.Add(trustedPerson1);

            TrustedPersonDTO trustedPerson2 = new TrustedPersonDTO()
            {
                Name = "Emre",
                Surname = "Tekin",
                IsAuthorized = false,
            };

            RelatedParents.Add(trustedPerson2);

            TrustedPersonDTO trustedPerson3 = new TrustedPersonDTO()
            {
                Name = "Selin",
                Surname = "Aydın",
                IsAuthorized = true,
            };

            RelatedParents.Add(trustedPerson3);
        }

        /// <summary>
        /// Loads the student's people through the service, keeps only those with CanPickAllTime
        /// false, and closes the page if none remain.
        /// </summary>
        async void GetTrustedPeople()
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                var accessToken = InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN);


                var response = await parentManagementBaseService.GetTrustedPeople(CurrentStudent.Id);

                if (EStatus.Failed == response.Status)
                {
                    // Shows the first server message, so a Failed response needs at least one
                    // entry in Messages.
                    await App.Current.MainPage.DisplayAlert("", response.Messages[0], AppResources.OK);
                }
                else
                {
                    if (response.Data == null)
                    {
                        // A successful status with null data is treated as a connection error, and
                        // the list stays empty.
                        await App.Current.MainPage.DisplayAlert("", AppResources.ServiceConnectionErrorText, AppResources.OK);
                        return;
                    }


                    for (int i = 0; i < response.Data.Length; i++)
                    {
                        // People who can pick the student up at all times are left out, so only
                        // those who still need authorization are listed.
                        if (response.Data[i].CanPickAllTime == false)
                            RelatedParents.Add(response.Data[i]);
                    }

                    TrustedPeopleList.ItemsSource = RelatedParents;

                    TrustedPeopleList.HeightRequest = RelatedParents.Count * 100 / 2;
                    // With nobody left to authorize, the user is told so and this page is popped.
                    if (RelatedParents.Count == 0)
                    {
                        await this.DisplayAlert("", AppResources.AuthorizedPerson_NotFound, AppResources.OK);
                        await this.Navigation.PopAsync();
                    }
                }
            }
            else
            {
                // Without a connection the list stays empty, but the page stays open.
                await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private async void ChangeFirstStopTapped()
        {
        }

        private async void CancelRequestTapped()
        {
            bool result = await this.DisplayAlert("ONAY", this.selectedDateText + " tarihİ için yaptığınız durak değişikliğini iptal etmek istiyor musunuz?", "EVET", "HAYIR");
        }

        /// <summary>
        /// Handles a row's switch. Only turning it on does anything; turning it off is ignored.
        /// </summary>
        public async void TrustedPersonSwitchToggled(object sender, ToggledEventArgs e)
        {
            Switch switchItem = (Switch)sender;
            // Each row's switch has that row's TrustedPersonDTO as its binding context.
            TrustedPersonDTO selectedTrustedPerson = (TrustedPersonDTO)switchItem.BindingContext;
            if (e.Value)
            {
                bool result = await this.DisplayAlert("",
                    selectedTrustedPerson.Name + " " + selectedTrustedPerson.Surname + AppResources.GiveAuthorization,
                    AppResources.YES, AppResources.NO);
                if (result == true)
                {
                    switchItem.IsToggled = true;
                    await CreateNewChangeRequest(EChangeRequest.AddTrustedPerson, selectedTrustedPerson, false);
                    // Removes the page just below this one, and PopAsync then leaves this page, so
                    // a stack A, B, C ends at A.
                    this.Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);

                    await this.Navigation.PopAsync();
                    return;
                }
                else
                {
                    // Declining turns the switch back off, which raises Toggled again with false,
                    // and the e.Value check ignores that.
                    switchItem.IsToggled = false;
                }
            }
        }

        /// <summary>
        /// Sends one change request for the selected person and shows its outcome. isChecked starts
        /// as false and is resent as true only after the user accepts a Busy reply.
        /// </summary>
        private async Task CreateNewChangeRequest(EChangeRequest ChangeType, TrustedPersonDTO selectedTrusted,
            bool isChecked)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                CreateChangeRequestDTO createChangeRequestDTO;
                // Matches any culture name that contains "tr". Those send ECulture.TR. All others
                // send ECulture.ENG.
                if (CultureInfo.CurrentCulture.Name.Contains("tr"))
                {
                    // The request time is the selected day at midnight plus the current hour and
                    // minute. At 14:35 it becomes that day at 14:35, and the seconds are dropped.
                    createChangeRequestDTO = new CreateChangeRequestDTO()
                    {
                        Date = selectedDate.Date.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
                        Type = ChangeType,
                        StudentId = this.CurrentStudent.Id,
                        TrustedPersonId = selectedTrusted.Id,
                        IsChecked = isChecked,
                        Culture = ECulture.TR
                    };
                }
                else
                {
                    createChangeRequestDTO = new CreateChangeRequestDTO()
                    {
                        Date = selectedDate.Date.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
                        Type = ChangeType,
                        StudentId = this.CurrentStudent.Id,
                        TrustedPersonId = selectedTrusted.Id,
                        IsChecked = isChecked,
                        Culture = ECulture.ENG
                    };

                }

                // Failed shows the first server message, Busy asks whether to go on, and any other
                // status counts as success.
                var response = await parentManagementBaseService.CreateChangeRequest(createChangeRequestDTO);
                if (response.Status == EStatus.Failed)
                {
                    await this.DisplayAlert("", response.Messages[0].ToString(), AppResources.OK);
                }
                else if (response.Status == EStatus.Busy)
                {
                    // With two buttons DisplayAlert returns true for the OK button and false for
                    // CANCEL.
                    bool result = await this.DisplayAlert("", response.Messages[0], AppResources.OK, AppResources.CANCEL);
                    if (result == true)
                    {
                        // Resends as AddTrustedPerson for the same person with isChecked true.
                        // Another Busy reply asks again, so the repeats go on only while the user
                        // keeps confirming.
                        await CreateNewChangeRequest(EChangeRequest.AddTrustedPerson, selectedTrusted, true);
                    }
                    else
                    {
                        return;
                    }
                    return;

                }
                else
                {
                    await this.DisplayAlert("", AppResources.ChangeRequestSuccesful, AppResources.OK);
                }
            }
            else
            {
                await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        /// <summary>
        /// Clears the selection right away, so a tapped row is not left highlighted and can be
        /// selected again. Setting null raises ItemSelected once more, and that call only sets null
        /// again.
        /// </summary>
        private void TrustedPeopleList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            listView.SelectedItem = null;
        }
    }
}
