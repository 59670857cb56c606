/*
 * Loads a student's school details from ParentService in the background, exposes them as bindable
 * properties, and offers commands to dial the school or its responsible staff member, open the
 * school website, or show the school's location. The constructor starts the fetch only when a
 * connection exists. The fetch stores the DTO in the shared school field. A continuation then
 * copies its fields into the properties, turns off the activity indicator and calls CheckIfEmpty
 * to put localized placeholders into null fields. The command handlers read those same properties,
 * so their "not found" checks compare against the placeholders that CheckIfEmpty writes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SmartSchoolBusMobile.ViewModels
{
    public class SchoolInfoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the background fetch when it gets a non-error response. If the fetch fails
        /// it stays null, so the continuation and CheckIfEmpty skip their work and GoSchoolAddress
        /// falls back to a 0,0 position.
        /// </summary>
        SchoolInfoDTO school;

        #region Views
        /// <summary>
        /// Backing stores for the bindable properties below; writing these directly skips
        /// PropertyChanged, so bound views would not refresh.
        /// </summary>
        string _schoolName { get; set; }
        string _schoolPhone { get; set; }
        string _schoolAddress { get; set; }
        string _schoolWebsite { get; set; }
        string _schoolAuthority { get; set; }
        string _schoolAuthorityPhone { get; set; }
        string _schoolLogo { get; set; }
		/// <summary>
		/// Each command is assigned once in the constructor and wraps one async handler from the
		/// Clicked Events region.
		/// </summary>
		public Command CallSchoolCommand { get; }
		public Command GoSchoolAddressCommand { get; }
		public Command GoSchoolWebsiteCommand { get; }
		public Command CallAuthorityCommand { get; }
		public Command MessageAuthorityCommand { get; }

		public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters below pass their own property names explicitly, so the CallerMemberName
        /// default is not what names the events here.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Starts true so the loading indicator shows until the fetch completes or the offline
        /// branch clears it.
        /// </summary>
        public bool _isActivityIndicatorRunning = true;
        public bool IsActivityIndicatorRunning
        {
			get{return _isActivityIndicatorRunning;}
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }
        public string SchoolName
        {
			get{return _schoolName;}
            set
            {
                _schoolName = value;
                OnPropertyChanged("SchoolName");
            }
        }
        public string SchoolPhone
        {
			get{return _schoolPhone;}
            set
            {
                _schoolPhone = value;
                OnPropertyChanged("SchoolPhone");
            }
        }
        public string CurrentAnimation
        {
			get{return _currentAnimation;}
            set
            {
                _currentAnimation = value;
                OnPropertyChanged("CurrentAnimation");
            }
        }
        public string SchoolAddress
        {
			get{return _schoolAddress;}
            set
            {
                _schoolAddress = value;
                OnPropertyChanged("SchoolAddress");
            }
        }
        public string SchoolWebsite
        {
			get{return _schoolWebsite;}
            set
            {
                _schoolWebsite = value;
                OnPropertyChanged("SchoolWebsite");
            }
        }
        public string SchoolAuthority
        {
			get { return _schoolAuthority;}
            set
            {
				_schoolAuthority = value;
                OnPropertyChanged("SchoolAuthority");
            }
        }
        public string SchoolAuthorityPhone
        {
			get{return _schoolAuthorityPhone;}
            set
            {
                _schoolAuthorityPhone = value;
                OnPropertyChanged("SchoolAuthorityPhone");
            }
        }
        public string SchoolLogo
        {
			get{return _schoolLogo;}
            set
            {
                _schoolLogo = value;
                OnPropertyChanged("SchoolLogo");
            }
        }
		#endregion

		/// <summary>
		/// Value returned by CurrentAnimation until something assigns another file name.
		/// </summary>
		String _currentAnimation = "loading_1.json";

        GetMyStudentsResponseDTO.StudentDTO CurrentStudent = new GetMyStudentsResponseDTO.StudentDTO();
        /// <summary>
        /// Client used for the single GetSchoolInfo call the constructor makes.
        /// </summary>
        ParentService parentService = new ParentService();


		#region Construct
		public SchoolInfoViewModel(GetMyStudentsResponseDTO.StudentDTO student)
        {
            CurrentStudent = student;
		    CallSchoolCommand = new Command(async () => await CallSchoolClicked());
		    GoSchoolAddressCommand = new Command(async () => await GoSchoolAddress());
		    GoSchoolWebsiteCommand = new Command(async () => await GoSchoolWebsite());
		    CallAuthorityCommand = new Command(async () => await CallAuthority());
		    MessageAuthorityCommand = new Command(async () => await MessageAuthority());


            if (InternetConnectionController.IsConnectionEstablished())
            {
                 // The fetch runs on the thread pool so the constructor returns at once; the view
                 // sees the data only through PropertyChanged raised later by the continuation.
                 Task.Run(async () =>
                {
                    APIResponse<SchoolInfoDTO> response =
                        await parentService.GetSchoolInfo(student.SchoolId);

                    // This code runs on a worker thread, so each alert is marshalled to the main
                    // thread with BeginInvokeOnMainThread.
                    if(response == null)
                    {
                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.ServiceConnectionErrorText, Resx.AppResources.OK));
                        return;
                    }
                    else if(response.Status == EStatus.Error)
                    {
                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.ErrorText, Resx.AppResources.OK));
                        return;
                    }
                    // Both error paths return before this assignment, and the unassigned school
                    // field is what tells the continuation there is nothing to show.
                    school = response.Data;

                }).ContinueWith((task) =>
                {
                    // ContinueWith with no options runs however the fetch task ended, even if it
                    // threw, so the indicator is cleared on every outcome.
                    if(school != null)
                    {
                        SchoolName = school.Name;
                        SchoolAddress = school.Location?.Address;
                        SchoolAuthority = school.ResponsibleStaffFullname;
                        SchoolPhone = school.PhoneNumber;
                        SchoolWebsite = school.WebSite;
                        SchoolAuthorityPhone = school.ResponsibleStaffPhoneNumber;
                        // A null or empty logo falls back to the bundled school icon file name.
                        SchoolLogo = school.Logo.Contents;
                        if(string.IsNullOrEmpty(SchoolLogo))
                            SchoolLogo = "icon_school.png";
                    }
                    IsActivityIndicatorRunning = false;
                    // Runs after the copy, so placeholders replace only the fields the server left
                    // null.
                    CheckIfEmpty();
                });
            }
            else
            {
                IsActivityIndicatorRunning = false;
                // Offline path: no fetch runs, school stays null and the alert is not awaited.
                Application.Current.MainPage.DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
            }
        }
		#endregion

		/// <summary>
		/// Puts localized placeholders into display fields that are still null, and only when a
		/// school was fetched; after a failed fetch every property stays null. The authority name
		/// is also replaced when it is only whitespace. The click handlers detect a missing phone
		/// number or website by comparing against these placeholder texts.
		/// </summary>
		void CheckIfEmpty()
		{
            if(school != null)
            {
                if(SchoolName == null)
					SchoolName = Resx.AppResources.SchoolName_NotFound;
				if(SchoolPhone == null)
					SchoolPhone = Resx.AppResources.NO_INFO_TEXT;
				if(SchoolAddress == null)
					SchoolAddress = Resx.AppResources.NO_INFO_TEXT;
				if(SchoolWebsite == null)
					SchoolWebsite = Resx.AppResources.WebInfo_NotFound;
				if(SchoolAuthority == null || string.IsNullOrWhiteSpace(SchoolAuthority))
					SchoolAuthority = Resx.AppResources.NO_INFO_TEXT;
				if(SchoolLogo == null)
					SchoolLogo = "student.png";
			}
		}

		#region Clicked Events
		private async Task MessageAuthority()
		{
		}

		/// <summary>
		/// Asks for confirmation, then dials through the platform's IDialarDependencyService. The
		/// number is both shown and dialed with a "0" prepended, so a stored "123" becomes "0123".
		/// A null phone shows the not-found alert instead.
		/// </summary>
		private async Task CallAuthority()
		{
            if(SchoolAuthorityPhone == null)
            {
                await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.BusInfoViewModel_PhoneNotFoundText, Resx.AppResources.OK);
            }
            else 
            {
                if (await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.CALL + "0" + SchoolAuthorityPhone + " ?", Resx.AppResources.YES, Resx.AppResources.NO))
                {
                    DependencyService.Get<IDialarDependencyService>().MakeCall("0" + SchoolAuthorityPhone);
                }
            }
		}

		private async Task GoSchoolWebsite()
		{
            // Matches the placeholder set by CheckIfEmpty when the school has no website, or no
            // website at all when the fetch failed.
            if(SchoolWebsite == Resx.AppResources.WebInfo_NotFound || string.IsNullOrWhiteSpace(SchoolWebsite))
            {
                await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.WebInfo_NotFound, Resx.AppResources.OK);
            }
            else 
            {
			    Device.OpenUri(new Uri(SchoolWebsite.Contains("://") ? SchoolWebsite : "http://" + SchoolWebsite));
            }
		}

		/// <summary>
		/// Builds a map position from the fetched location, using 0 for any missing part, and
		/// pushes ShowLocationPage onto the main page's navigation stack. Connectivity is checked
		/// again at tap time because it can change after the constructor's check.
		/// </summary>
		private async Task GoSchoolAddress()
		{
			Position position = new Position(school?.Location?.Latitude ?? 0, school?.Location?.Longitude ?? 0);

            // No fetched location, or a zero latitude or longitude, is treated as "no location stored".
            if(position.Latitude == 0 || position.Longitude == 0)
            {
                await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.AdressInfo_NotFound, Resx.AppResources.OK);
            }
            else
            {
                if (InternetConnectionController.IsConnectionEstablished())
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ShowLocationPage(position));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.InternetConnectionWarning, Resx.AppResources.OK);
                }
            }
		}

		/// <summary>
		/// Follows the same confirm-then-dial flow as CallAuthority, using the school phone with a
		/// "0" prepended.
		/// </summary>
		private async Task CallSchoolClicked()
		{
            // Matches the placeholder CheckIfEmpty sets when the school has no phone number, or no
            // number at all when the fetch failed.
            if(SchoolPhone == Resx.AppResources.NO_INFO_TEXT || SchoolPhone == null)
            {
                await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.BusInfoViewModel_PhoneNotFoundText, Resx.AppResources.OK);
            }
            else
            {
                if (await Application.Current.MainPage.DisplayAlert("", Resx.AppResources.CALL + "0" + SchoolPhone + " ?", Resx.AppResources.YES, Resx.AppResources.NO))
                {
                    DependencyService.Get<IDialarDependencyService>().MakeCall("0" + SchoolPhone);
                }
            }

		}
		#endregion
    }
}
