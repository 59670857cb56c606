/*
 * Shows the people a parent may authorize to pick up a student on a requested date, and submits
 * the change request once a person is chosen. The constructor takes a partly filled change request
 * and the student, picks a parent service, and starts loading the trusted people into an
 * observable list bound to the list view. Turning a person's switch on asks for confirmation and
 * then sends the request with that person's id. The server may answer with a confirm status, which
 * leads to a second submission with the checked flag set. After a warning, failure or success, the
 * page removes the pages beneath it and pops, so the user returns past the request flow.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceiverPeoplePage : ContentPage
    {
        private ObservableCollection<TrustedPersonDTO> _relatedPeopleList = new ObservableCollection<TrustedPersonDTO>();
        private ObservableCollection<TrustedPersonDTO> RelatedParents { get; set; }
        ParentManagementBaseService parentManagementBaseService { get; set; }
        string selectedDateText;
        GetMyStudentsResponseDTO.StudentDTO ChoosenStudent { get; set; }
        /// <summary>
        /// Request passed in by the caller; the trusted person's id and the checked flag are
        /// written into it before it is sent.
        /// </summary>
        private CreateChangeRequestDTO secondPartOfChangeRequest;
        public bool IsRelated = true;
        public ReceiverPeoplePage(CreateChangeRequestDTO changeRequest, GetMyStudentsResponseDTO.StudentDTO student)
        {
            InitializeComponent();
            RelatedParents = new ObservableCollection<TrustedPersonDTO>();
            secondPartOfChangeRequest = changeRequest;
            ChoosenStudent = student;
            // The label reads the request date as a short date string followed by the localized
            // info text.
            ShortDateStringCreator shortDateCreator = new ShortDateStringCreator(secondPartOfChangeRequest.Date);
            ReceiverPageInfoLabel.Text = shortDateCreator.CreateShortDateString() + " " + Resx.AppResources.ReceiverPageInfoText;
            // Both services are used only through the base type, so dummy mode swaps the data
            // source without changing any other code on this page.
            if (ConfigurationReader.IS_DUMMY_MODE)
            {
                parentManagementBaseService = new DummyParentService();
            }
            else
            {
                parentManagementBaseService = new ParentService();
            }
            TrustedPeopleList.ItemsSource = RelatedParents;
            // The load is not awaited, so the constructor carries on once the method first yields,
            // and the list may still be empty below.
            GetTrustedPeople();
            BindingContext = this;
            TrustedPeopleList.HeightRequest = (RelatedParents.Count * 100 / 2);
            RelatedPeople.IsVisible = true;
            TrustedPeopleList.IsVisible = true;
            HeaderLayout.IsVisible = true;
        }

        private async void GetTrustedPeople()
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                var accessToken = InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN);
                var serviceResult = await parentManagementBaseService.GetTrustedPeople(ChoosenStudent.Id);

                // A null result makes Status null, so it skips this branch and is reported by the
                // next one as a connection error.
                if (serviceResult?.Status == EStatus.FAIL)
                {
                    await Application.Current.MainPage.DisplayAlert("", serviceResult.Messages[0], Resx.AppResources.OK);
                }
                else if (serviceResult?.Data == null)
                {
                    await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.ServiceConnectionErrorText, Resx.AppResources.OK);
                    return;
                }
                else
                {
                    for (int i = 0; i < serviceResult.Data.Length; i++)
                    {
                        RelatedParents.Add(serviceResult.Data[i]);
                    }

                    // Height uses the same formula as in the constructor, now with the loaded
                    // count.
                    TrustedPeopleList.ItemsSource = RelatedParents;
                    TrustedPeopleList.HeightRequest = (RelatedParents.Count * 100 / 2);
                    // With no trusted people the page has nothing to offer, so it shows a notice
                    // and closes itself.
                    if (RelatedParents.Count == 0)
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

        public async void TrustedPersonSwitchToggled(Object sender, ToggledEventArgs e)
        {
            Switch switchItem = (Switch)sender;
            TrustedPersonDTO selectedTrustedPerson = (TrustedPersonDTO)switchItem.BindingContext;
            // Only turning a switch on is handled; turning it off sends nothing.
            if (e.Value)
            {
                var result = await DisplayAlert("", selectedTrustedPerson.Name + " " + selectedTrustedPerson.Surname + Resx.AppResources.GiveAuthorization, Resx.AppResources.YES, Resx.AppResources.NO);
                if (result)
                {
                    switchItem.IsToggled = true;
                    // The first submission always sends the checked flag as false; only a confirm
                    // answer from the server leads to a resend with true.
                    await CreateNewChangeRequest(secondPartOfChangeRequest, selectedTrustedPerson, false, switchItem);
                }
                else
                {
                    // Setting the switch back off raises this handler again with a false value,
                    // which the check above ignores.
                    switchItem.IsToggled = false;
                }
            }
        }

        private async Task CreateNewChangeRequest(CreateChangeRequestDTO changeReq, TrustedPersonDTO selectedTrusted, bool isChecked, Switch switchItem)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                var newRequest = changeReq;
                newRequest.TrustedPersonId = selectedTrusted.Id;
                newRequest.IsChecked = isChecked;
                // Status values other than FAIL, WARNING, CONFIRM and SUCCESS, or a null result,
                // leave the page and the switch as they are.
                var serviceResult = await parentManagementBaseService.CreateChangeRequest(newRequest);
                if (serviceResult?.Status == EStatus.FAIL || serviceResult?.Status ==  EStatus.WARNING)
                {
                    await DisplayAlert(Resx.AppResources.WARNING, serviceResult.Messages[0].ToString(), Resx.AppResources.OK);
                    if (newRequest.Type == EChangeRequest.URGENT_MOVING)
                    {
                        // Each index is read after the previous removal, so the second removal
                        // takes the next page beneath this one (this page stays last), and the pop
                        // lands three levels back.
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Removes only the page directly beneath this one, then pops: a stack of
                        // Home, Form, this becomes Home, this, and the pop lands on Home.
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        await Navigation.PopAsync();
                    }
                }
                else if (serviceResult?.Status == EStatus.CONFIRM)
                {
                    var result = await DisplayAlert("", serviceResult.Messages[0], Resx.AppResources.OK, Resx.AppResources.CANCEL);
                    if (result)
                    {
                        // Resends the same request with the checked flag true; its answer is
                        // handled by this same method, so a further confirm would prompt again.
                        await CreateNewChangeRequest(newRequest, selectedTrusted, true, switchItem);
                    }
                    else
                    {
                        // Cancelling the confirmation turns the switch back off, since no request
                        // was made.
                        switchItem.IsToggled = false;
                    }
                }
                else if (serviceResult?.Status == EStatus.SUCCESS)
                {
                    if (newRequest.Type == EChangeRequest.URGENT_MOVING)
                    {
                        await DisplayAlert("", Resx.AppResources.ChangeRequestedSendedConfirmation, Resx.AppResources.OK);
                        // Same three-level return as the urgent warning path, shown after the sent
                        // confirmation message.
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Non-urgent requests get a different success message and return two
                        // levels back, as in the warning path.
                        await DisplayAlert("", Resx.AppResources.ChangeRequestSuccesful, Resx.AppResources.OK);
                        this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                        await Navigation.PopAsync();
                    }
                }
            }
            else
            {
                await DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
            }
        }

        private void TrustedPeopleList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection at once so no row stays highlighted; people are chosen through
            // their switches, not by selecting rows.
            var listView = (ListView)sender;
            listView.SelectedItem = null;
        }
    }
}
