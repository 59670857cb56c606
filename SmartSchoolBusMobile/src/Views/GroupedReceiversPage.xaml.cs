/*
 * Shows the people trusted to pick up one student, split into every-day and partial-time groups,
 * and lets the parent grant one of them permission for a chosen day. The constructor picks the
 * parent service, starts the list load and listens for a message that reloads the list after a
 * person is added. GetTrustedPeople fetches the people, sorts them into two groups with a
 * placeholder for an empty group, and binds the groups to the grouped list. Turning a person's
 * switch on asks for confirmation and then calls CreateNewChangeRequest. When the request
 * succeeds, this page and the one beneath it are both removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class GroupedReceiversPage : ContentPage
    {
        public bool IsRelated = true;
        /// <summary>
        /// Set once in the constructor; the load and change-request calls go through it.
        /// </summary>
        private ParentManagementBaseService parentManagementBaseService { get; set; }
        GetMyStudentsResponseDTO.StudentDTO CurrentStudent {get;set;}
        /// <summary>
        /// The day the request is for; only its date part is kept when a request is built.
        /// </summary>
        DateTime selectedDate;
        public GroupedReceiversPage(GetMyStudentsResponseDTO.StudentDTO selectedStudent,  DateTime date)
        {
            InitializeComponent();
            CurrentStudent = selectedStudent;

            // Dummy mode swaps in DummyParentService; both services are used through the same
            // ParentManagementBaseService members.
            if (ConfigurationReader.IS_DUMMY_MODE)
            {
                parentManagementBaseService = new DummyParentService();
            }
            else
            {
                parentManagementBaseService = new ParentService();
            }

            // The load runs without being awaited. selectedDate is set below before any request can use
            // it, because a change request can only start after the list has loaded.
            GetTrustedPeople();
            // Bindings in the XAML resolve against this page's own members.
            BindingContext = this;
            selectedDate = date;
            ShortDateStringCreator shortDateStringCreator = new ShortDateStringCreator(selectedDate.Date);
            // The label shows the short date, then the info text, and the note on its own line.
            GroupedReceiversPageInfoLabel.Text = shortDateStringCreator.CreateShortDateString() + " " + Resx.AppResources.ReceiverPageInfoText + "\n" + Resx.AppResources.ReceiverNote;
            TrustedPeopleList.IsVisible = true;
            HeaderLayout.IsVisible = true;

            // Adding a person on ControlAddedPersonPage2 sends "Hi", which reloads the list. The
            // subscription lasts until the page is closed.
            MessagingCenter.Subscribe<ControlAddedPersonPage2>(this, "Hi", (sender) =>
            {
                GetTrustedPeople();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Under ControlAddedPersonPage2 the page stays in the stack and keeps listening; once
            // closed it is out of the stack and stops.
            if (!Navigation.NavigationStack.Contains(this))
            {
                MessagingCenter.Unsubscribe<ControlAddedPersonPage2>(this, "Hi");
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its exceptions. Each run builds
        /// new groups and replaces ItemsSource, so a reload after "Hi" rebuilds the whole list.
        /// </summary>
        async void GetTrustedPeople()
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                object accessToken = InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN);

                var response = await parentManagementBaseService.GetTrustedPeople(CurrentStudent.Id);

                // With a null response this check is false and the next check reports a connection
                // error, because Data is then also null.
                if (response?.Status ==  EStatus.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("", response.Messages[0], Resx.AppResources.OK);
                }
                else
                {
                    if (response?.Data == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.ServiceConnectionErrorText, Resx.AppResources.OK);
                        return;
                    }

                    TrustedPersonModifiedModel everyDayTrustedPeopleList = new TrustedPersonModifiedModel();
                    TrustedPersonModifiedModel partialTimeTrustedPeopleList = new TrustedPersonModifiedModel();

                    // A person whose CanPickAllTime is exactly true goes to the every-day group
                    // with IsSwitchEnabled false. Any other value puts them in the partial-time
                    // group with the switch enabled.
                    for (int i = 0; i < response.Data.Length; i++)
                    {

                        if (response.Data[i].CanPickAllTime == true)
                        {
                            ModifiedTrustedPersonDTO model = new ModifiedTrustedPersonDTO() 
                            {
                                Avatar = response.Data[i].Avatar,
                                CanPickAllTime = response.Data[i].CanPickAllTime,
                                CellphoneNumber = response.Data[i].CellphoneNumber,
                                Id = response.Data[i].Id,
                                IsAuthorized = response.Data[i].IsAuthorized,
                                IsSwitchEnabled = false,
                                Name = response.Data[i].Name,
                                Surname = response.Data[i].Surname
                            };
                            everyDayTrustedPeopleList.Add(model);
                        }
                        else
                        {
                            ModifiedTrustedPersonDTO model = new ModifiedTrustedPersonDTO() 
                            {
                                Avatar = response.Data[i].Avatar,
                                CanPickAllTime = response.Data[i].CanPickAllTime,
                                CellphoneNumber = response.Data[i].CellphoneNumber,
                                Id = response.Data[i].Id,
                                IsAuthorized = response.Data[i].IsAuthorized,
                                IsSwitchEnabled = true,
                                Name = response.Data[i].Name,
                                Surname = response.Data[i].Surname
                            };
                            partialTimeTrustedPeopleList.Add(model);
                        }
                    }

                    // Headings come from resources and are read by the grouped list's header
                    // template.
                    everyDayTrustedPeopleList.Heading = Resx.AppResources.EveryTime;
                    partialTimeTrustedPeopleList.Heading = Resx.AppResources.PartialTime;

                    // An empty group gets a placeholder row that carries only a Name, so the group
                    // still shows a message under its heading. The placeholder keeps every other
                    // property at its default.
                    if (partialTimeTrustedPeopleList.Count == 0)
                    {
                        partialTimeTrustedPeopleList.Add(new ModifiedTrustedPersonDTO(){Name = Resx.AppResources.NoPartialReceiver});
                    }
                    if (everyDayTrustedPeopleList.Count == 0)
                    {
                        everyDayTrustedPeopleList.Add(new ModifiedTrustedPersonDTO(){Name = Resx.AppResources.NoFulltimeReceiver});
                    }

                    // The partial-time group is added first, so it appears above the every-day
                    // group.
                    var trustedLists = new ObservableCollection<TrustedPersonModifiedModel>();
                    trustedLists.Add(partialTimeTrustedPeopleList);
                    trustedLists.Add(everyDayTrustedPeopleList);

                    TrustedPeopleList.ItemsSource = trustedLists;
                    // Each row counts as 100 units, placeholders included. For example, 3
                    // partial-time people and none every-day give 3 + 1 placeholder = 4 rows, so
                    // the height is 400.
                    TrustedPeopleList.HeightRequest = (everyDayTrustedPeopleList.Count + partialTimeTrustedPeopleList.Count) * 100;
                    if (trustedLists.Count == 0)
                    {
                        await DisplayAlert("", Resx.AppResources.AuthorizedPerson_NotFound, Resx.AppResources.OK);
                        await Navigation.PopAsync();
                    }
                }

            }
            else
            {
                await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
            }
        }

        /// <summary>
        /// Only a switch turning on is handled. When the code sets IsToggled to false, Toggled can
        /// fire again with e.Value false, and this handler then does nothing.
        /// </summary>
        public async void TrustedPersonSwitchToggled(object sender, ToggledEventArgs e)
        {
            Switch switchItem = (Switch)sender;
            // The switch's BindingContext is the row's item, which identifies the person the
            // request is about.
            TrustedPersonDTO selectedTrustedPerson = (TrustedPersonDTO)switchItem.BindingContext;

            if (e.Value == true)
            {
                var response = await DisplayAlert("", selectedTrustedPerson.Name + " " + selectedTrustedPerson.Surname + Resx.AppResources.GiveAuthorization, Resx.AppResources.YES, Resx.AppResources.NO);

                if (response)
                {
                    switchItem.IsToggled = true;
                    // Only a created request leaves the page; otherwise the switch goes back off
                    // and the user stays to try again.
                    if (await CreateNewChangeRequest(EChangeRequest.AccompanyPermission, selectedTrustedPerson, false))
                    {
                        // This takes the page at Count-2, the one directly beneath this page, and
                        // removes it. Popping this page afterwards leaves the user two levels
                        // back. The stack needs at least two pages for this.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count-2]);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        switchItem.IsToggled = false;
                    }

                }
                else
                {
                    switchItem.IsToggled = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when the service reports Success. An error, a declined warning, an
        /// unknown status or no connection all end in false.
        /// </summary>
        private async Task<bool> CreateNewChangeRequest(EChangeRequest ChangeType, TrustedPersonDTO selectedTrusted, bool isChecked)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                CreateChangeRequestDTO inputDTO = new CreateChangeRequestDTO();

                // A culture name containing "tr" sends ECulture.TR, any other culture sends ECulture.ENG.
                if (System.Globalization.CultureInfo.CurrentCulture.Name.Contains("tr"))
                {
                    inputDTO = new CreateChangeRequestDTO()
                    {
                        Date = selectedDate.Date.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
                        Type = ChangeType,
                        StudentId = CurrentStudent.Id,
                        TrustedPersonId = selectedTrusted.Id,
                        IsChecked = isChecked,
                        Culture = ECulture.TR
                    };

                }
                else
                {
                    inputDTO = new CreateChangeRequestDTO()
                    {
                        Date = selectedDate.Date.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
                        Type = ChangeType,
                        StudentId = CurrentStudent.Id,
                        TrustedPersonId = selectedTrusted.Id,
                        IsChecked = isChecked,
                        Culture = ECulture.ENG

                    };
                }

                // The response is checked with ?. throughout, so a null response matches no branch
                // and falls through to return false.
                var response = await parentManagementBaseService.CreateChangeRequest(inputDTO);

                if (response?.Status == EStatus.Error)
                {
                    await DisplayAlert("", response.Messages[0].ToString(), Resx.AppResources.OK);
                }
                else if (response?.Status == EStatus.Warning)
                {
                    // A warning asks the user whether to go ahead. OK resends the request with
                    // IsChecked true, and that second call's result becomes this call's result.
                    var answer = await DisplayAlert("", response.Messages[0], Resx.AppResources.OK, Resx.AppResources.CANCEL);
                    if (answer)
                    {
                        // If the resent request is also answered with a warning, the user is asked
                        // again.
                        return await CreateNewChangeRequest(EChangeRequest.AccompanyPermission, selectedTrusted, true);
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (response?.Status == EStatus.Success)
                {
                    // Only Success counts: a non-success HTTP reply comes back from the service
                    // client with status 0, already reported there.
                    await DisplayAlert("", Resx.AppResources.ChangeRequestSuccesful, Resx.AppResources.OK);
                    return true;
                }

            }
            else
            {
                await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
            }
            // This is reached after an Error status, an unrecognised or null status, or a missing
            // connection.
            return false;
        }

        private void TrustedPeopleList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing the selection stops the tapped row from staying highlighted. The
            // ItemSelected event this raises carries a null item and only clears the selection
            // again.
            list.SelectedItem = null;
        }

        async void AddTrustedPerson(object sender, EventArgs e)
        {
          // Once a person is added there, that page sends "Hi", and this page reloads its list.
          await  Navigation.PushAsync(new ControlAddedPersonPage2(CurrentStudent));
        }
    }
}
