/*
 * Shows a pickable list of the device's contacts that have a mobile-looking phone number, filters
 * it by name as the search text changes, and on tap sends the chosen number through
 * MessagingCenter and pops the page. On Android the contacts come from a platform dependency
 * service run on a background task; on other platforms they are read through the contacts plugin
 * after a permission request, then sorted by name and reduced to each contact's first matching
 * number. The field contactList is shared state: loading fills it and filtering reads it, so
 * filtering does nothing until loading has set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Plugin.Contacts;
using Plugin.Contacts.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.Resx;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactListPage : ContentPage
    {
        /// <summary>
        /// Stays null until loading creates it; on Android it is only created when at least one
        /// contact is returned.
        /// </summary>
        private ObservableCollection<EmergencyPersonCO> contactList;
        private ParentService userService;

        public ContactListPage()
        {
            InitializeComponent();

            // GetContacts is async void and is not awaited, so the constructor goes on to attach
            // handlers while loading is still running.
            GetContacts();

            userService = new ParentService();

            //Search Bar used for filtering
            SearchBar.TextChanged += (sender, e) => FilterContacts(SearchBar.Text);

            if (Device.RuntimePlatform == Device.Android)
            {
                // Loading is still waiting at its first await at this point, so the indicator
                // starts here and GetContacts turns it off when it finishes.
                LoadingIndicator.IsRunning = true;
            }

            SetListViewItemClick();

            if (Device.RuntimePlatform == Device.Android)
            {
                SearchBar.HeightRequest = 50;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

        }

        private async void GetContacts()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Yields once so the constructor can finish before the contacts are read.
                await Task.Delay(100); //wait the mainThread

                List<EmergencyPersonCO> personList = new List<EmergencyPersonCO>();

                // ReadContacts runs on a thread-pool thread, and personList is only replaced after
                // the call completes.
                await Task.Run(async () =>
                {
                    personList = await DependencyService.Get<IReadContactsDependencyService>().ReadContacts();
                });

                if (personList.Count != 0)
                {
                    // The list view shows the List itself, while contactList is a separate
                    // collection over the same items that filtering later uses as the source.
                    MainListView.ItemsSource = personList;

                    contactList = new ObservableCollection<EmergencyPersonCO>();
                    foreach (EmergencyPersonCO contact in personList)
                    {
                        contactList.Add(contact);
                    }
                }
                LoadingIndicator.IsRunning = false;
            }
            else
            {
                // GetAllContacts first resets contactList to an empty collection, so on a
                // permission refusal the list view is bound to an empty list rather than left
                // unset.
                await GetAllContacts();

                if (contactList != null)
                    MainListView.ItemsSource = contactList;

                LoadingIndicator.IsRunning = false;
            }
        }

        private async Task GetAllContacts()
        {
            contactList = new ObservableCollection<EmergencyPersonCO>();

            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
            // On refusal the alert is posted to the main thread and the method returns with
            // contactList still empty.
            if (status != PermissionStatus.Granted)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", AppResources.GiveContactPermission, AppResources.OK);
                });
                return;
            }
                
            try
            {
                List<Contact> contacts = null;

                CrossContacts.Current.PreferContactAggregation = false;
                if (CrossContacts.Current.Contacts == null)
                    return;

                // Contacts without a display name or with no phones are dropped before sorting, so
                // FirstCellPhoneNumber only sees non-empty phone lists.
                contacts = CrossContacts.Current.Contacts.ToList().Where(c => !string.IsNullOrWhiteSpace(c.DisplayName) && c.Phones.Count > 0).ToList();

                if (contacts == null)
                    return;

                contacts = contacts.OrderBy(c => c.DisplayName).ToList();

                EmergencyPersonCO person = null;

                foreach (Contact con in contacts)
                {
                    // A null result means no phone entry looked like a mobile number, and that
                    // contact is skipped.
                    string phoneNumber = FirstCellPhoneNumber(con.Phones);

                    if (con.DisplayName != null && phoneNumber != null)
                    {
                        person = new EmergencyPersonCO()
                        {
                            Name = con.DisplayName,
                            PhoneNumber = phoneNumber,
                            IsSaved = false
                        };
                        contactList.Add(person);
                    }
                }
                LoadingIndicator.IsRunning = false;
            }
            catch (Exception)
            {
                // Any failure shows a generic error, and contactList keeps whatever contacts were
                // added before it.
                await DisplayAlert("", AppResources.ErrorText, AppResources.OK);
            }
        }

        /// <summary>
        /// Marks as saved each contact whose phone string exactly equals a selected item's number;
        /// only the first such contact per item is marked.
        /// </summary>
        private void SetSelectedListItems(ObservableCollection<EmergencyPersonCO> contactList, ObservableCollection<EmergencyPersonCO> selectedItemsList)
        {
            if (selectedItemsList == null)
                return;

            foreach (var item in selectedItemsList)
            {
                var result = contactList.Where(x => x.PhoneNumber.Equals(item.PhoneNumber)).FirstOrDefault();
                if (result != null)
                    result.IsSaved = true;
            }
                    
        }

        /// <summary>
        /// Removes whitespace and parentheses only, then returns the first entry starting with
        /// "05", "+905" or "00905", or null if none does. Example: " (0532) 123 45 67" becomes
        /// "05321234567" and is returned, while "0532-123" keeps its dash and still matches.
        /// </summary>
        private string FirstCellPhoneNumber(List<Phone> phoneNumberList)
        {
            if (phoneNumberList == null)
                return null;

            foreach (Phone phoneEntry in phoneNumberList)
            {
                string phone = phoneEntry.Number;
                if (phone != null)
                {
                    phone = RemoveWhitespace(phone);
                    phone = phone.Replace("(", string.Empty);
                    phone = phone.Replace(")", string.Empty);

                    if (phone.Length >= 3)
                    {
                        if (phone.Substring(0, 2).Equals("05")) //"05", "0532", "0533", "0505"
                            return phone;
                        // These length checks keep each Substring call within the string.
                        if (phone.Length > 3)
                        {
                            if (phone.Substring(0, 4).Equals("+905"))
                                return phone;
                        }
                        if (phone.Length > 4)
                        {
                            if (phone.Substring(0, 5).Equals("00905"))
                                return phone;
                        }
                    }
                }
                    
            }
            return null;
        }

        /// <summary>
        /// Char.IsWhiteSpace also drops tabs and other Unicode spaces, not just ordinary spaces.
        /// </summary>
        string RemoveWhitespace(string input)
        {
            return new string(input.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c))
                .ToArray());
        }

        private void SetListViewItemClick()
        {
            MainListView.ItemTapped += async (sender, args) =>
            {
                var emergencyPersonItem = args.Item as EmergencyPersonCO;

                ((ListView)sender).SelectedItem = null;
                SearchBar.Unfocus();

                if (InternetConnectionController.IsConnectionEstablished())
                {
                    // Subscribers must register with sender type string, argument type string and
                    // the message name "PhoneNumberHandler" to receive the number.
                    MessagingCenter.Send<string, string>("PhoneNumber", "PhoneNumberHandler", emergencyPersonItem.PhoneNumber);
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayAlert("", AppResources.InternetConnectionWarning, AppResources.OK);
                }
            };
        }

        private int GetNumberOfSavedItems()
        {
            List<EmergencyPersonCO> savedContacts = new List<EmergencyPersonCO>();
            // Reads contactList directly, so it needs loading to have created it.
            foreach (EmergencyPersonCO item in contactList)
            {
                if (item.IsSaved)
                    savedContacts.Add(item);
            }
            return savedContacts.Count;
        }

        private async Task SaveContacts(EmergencyPersonCO item)
        {

        }

        private void ClearSavedListIfItDoesNotContainUser(ObservableCollection<EmergencyPersonCO> savedItemList)
        {
            
        }

        private void FilterContacts(string filterText)
        {
            if (contactList == null)
                return;

            if (!String.IsNullOrEmpty(filterText))
            {
                // Matching is a case-insensitive substring test on Name, so "ali" matches "Ali
                // Veli"; the source is a lazy query evaluated by the list view.
                MainListView.ItemsSource = contactList.Where(x => x.Name.ToLower().Contains(filterText.ToLower()));
            }
            else
            {
                // Empty or null search text restores the full collection.
                MainListView.ItemsSource = contactList;
            }
        }
    }
}
