/*
 * Shows the signed-in parent's phone, name, e-mail and avatar as loaded from ParentService, lets
 * the user change the e-mail and pick a new photo, and sends both in one update. The constructor
 * prepares the reusable request object, binds the activity indicator and calls InitXaml, which
 * styles the page per platform and starts the load. Picking a photo or editing the e-mail marks
 * the page dirty; SaveNewInfo validates the e-mail, sends the update and, on success, adopts the
 * returned values as the saved state. Leaving the page rolls unsaved edits back to that saved
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.Utils;

using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBus.Contract.Helper;
using SmartSchoolBusMobile.Resx;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace SmartSchoolBusMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : ContentPage
	{
		#region Members

		private string UserPhoneNumber;
		private string Name;
		private string Surname;
		/// <summary>
		/// Last e-mail confirmed by the service; SaveNewInfo compares the entry text against it to
		/// detect an edit, and OnDisappearing restores it.
		/// </summary>
		private string UserEmail;

		private string UserImageUrl;
		/// <summary>
		/// Dirty flag set by a photo pick or a changed e-mail and cleared after each save attempt
		/// or when the page disappears.
		/// </summary>
		bool IsSaveButtonEnabled;
		/// <summary>
		/// Base64 of the picked photo, sent as Avatar.Contents; empty when no new photo has been
		/// picked.
		/// </summary>
		string ImageContentBase64;

		ParentInformationDTO parentInfo;

		ParentService parentManagementService;

		#endregion

		#region Constructors

		public SettingsPage()
		{
			ImageContentBase64 = "";
			// One request object is reused for every save; only Email and Avatar.Contents are
			// changed later, while ParentId stays 0 and the MIME type stays JPEG.
			parentInfo = new ParentInformationDTO () {
				Avatar = new FileDTO () {
					Contents = null,
					MimeType = "image/jpeg"
				},
				Email = null,

				ParentId = 0
			};

			parentManagementService = new ParentService ();

			InitializeComponent();

			// Ties the spinner to the avatar image's IsLoading, so it also runs while the picture
			// downloads.
			MyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading", BindingMode.TwoWay);

			MyActivityIndicator.BindingContext = UserImage;
			this.BindingContext = this;
			// Device specific UI arrangement
			InitXaml ();

			ClearNotificationLocal ();
		}

		#endregion

		#region Methods_Life_Time

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		/// <summary>
		/// Leaving the page puts the e-mail field and photo back to the last saved values and
		/// drops a picked photo, so unsaved edits are thrown away.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// Update Locals
			EmailEntry.Text = UserEmail;
			UserImage.Source = UserImageUrl;
			ImageContentBase64 = "";
			IsSaveButtonEnabled = false;
		}

		/// <summary>
		/// Clears the launch-from-notification flag and persists it; async void, so the constructor
		/// does not wait for the write.
		/// </summary>
		private async void ClearNotificationLocal()
		{
			Application.Current.Properties [InDevicePropertyManager.LAUNCH_FROM_NOTIFICATION] = null;
			await Application.Current.SavePropertiesAsync ();
		}

		#endregion

		#region Methods

		public void InitXaml()
		{
			PageTitle.Text = AppResources.StudentsListPage_Settings;
			if (Device.RuntimePlatform == Device.iOS)
			{
				this.Padding = new Thickness(0, 12, 0, 0);
				this.BackgroundColor = Color.FromHex("3A9BD5");
				MainRelativeLayout.BackgroundColor = Color.FromHex("#3a9bd5");
			}
			else
			{
				MainRelativeLayout.BackgroundColor = Color.FromHex("#f6f6f6");
			}
			// Started without awaiting, so the page shows before the data arrives.
			GetMyInfoFromService();
		}



		private async void GetMyInfoFromService()
		{
			if (InternetConnectionController.IsConnectionEstablished ()) {

				APIResponse<GetParentInformationDTO> Response = await parentManagementService.GetMyInformation ();

				// On failure the labels keep their XAML defaults and only an alert is shown.
				if (Response == null || Response.Status == EStatus.Faulted) {
					await DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
				} else {
					PhoneNumber.Text = Response.Data.CellPhone;
					NameLabel.Text = Response.Data.Name + " " + Response.Data.Surname;

					if(Response.Data.Email != null){
						EmailEntry.Text = Response.Data.Email;
					}else{
						EmailEntry.Placeholder = AppResources.EnterEmail;
					}

					UserEmail = Response.Data.Email;

					// Avatar
					if (Response.Data.Avatar == null) {
						UserImage.Source = "icon_username.png" ;
					} else {
						// UserImageUrl is recorded only when the avatar has contents, which is
						// what OnDisappearing later restores.
						if (Response.Data.Avatar.Contents == null) {
							UserImage.Source = "icon_username.png" ;
						} else {
							UserImageUrl = Response.Data.Avatar.Contents;
						}
					}

					// CHeck if profile photo is NULL
					if (string.IsNullOrEmpty ((string) InDevicePropertyManager.GetProperty (InDevicePropertyManager.PROFILEPIC))) {
						UserImage.Source = "icon_username.png" ;
					} else {
						var uri = new Uri ((string) InDevicePropertyManager.GetProperty (InDevicePropertyManager.PROFILEPIC));
						UserImage.Source = new UriImageSource { CachingEnabled = false, Uri = uri };
					} // end

				}

			} else {

				await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);

				// Without a connection the page cannot work, so it is closed after the warning.
				await Navigation.PopAsync ();

			}
		}

		private async void SaveNewInfo(object sender, EventArgs e)
		{
			if (EmailEntry.Text != UserEmail) {
				IsSaveButtonEnabled = true;
			}

			if (IsSaveButtonEnabled) {
				MyActivityIndicator.IsRunning = true;

				// Update Locals
				parentInfo.Avatar.Contents = ImageContentBase64;

				string inputEmail = EmailEntry.Text;
				string pattern = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";

				if (string.IsNullOrWhiteSpace (inputEmail) || !Regex.IsMatch (inputEmail, pattern)) {
					
					// The keyboard is dismissed before the alert so it does not cover it.
					if (EmailEntry.IsFocused){
						EmailEntry.Unfocus();
					}
					await DisplayAlert (AppResources.WARNING, AppResources.EnterValidEmail, AppResources.OK);
					MyActivityIndicator.IsRunning = false;
				} else {
					parentInfo.Email = inputEmail;

					if (InternetConnectionController.IsConnectionEstablished ()) {
						
						APIResponse<ParentDTO> UpdateInfoResponse = await parentManagementService.UpdateMyInformation (parentInfo);

						if (UpdateInfoResponse == null || UpdateInfoResponse.Status == EStatus.Faulted) {
						
							if (EmailEntry.IsFocused)
								EmailEntry.Unfocus ();
						
							await DisplayAlert (AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
						
						} else {

							if (EmailEntry.IsFocused)
								EmailEntry.Unfocus ();

							await DisplayAlert ("", AppResources.Info_updated, AppResources.OK);

							// Update Locals
							UserEmail = UpdateInfoResponse.Data.Email;
							// Updating these makes OnDisappearing restore the new values rather
							// than the old ones.
							UserImageUrl = UpdateInfoResponse.Data.Avatar.Contents;

							// Saved so the next load of this page shows the new avatar.
							Application.Current.Properties [InDevicePropertyManager.PROFILEPIC] = UpdateInfoResponse.Data.Avatar.Contents;
							await Application.Current.SavePropertiesAsync ();

						}

						MyActivityIndicator.IsRunning = false;

					} else {
						MyActivityIndicator.IsRunning = false;

						await DisplayAlert (AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
					}

				}

				// Cleared after every attempt, so a photo from a failed save is resent only if the
				// e-mail also differs or a photo is picked again.
				IsSaveButtonEnabled = false;
			}
		}

		private async void ChangeProfilePic(object sender, EventArgs e)
		{
			if (!CrossMedia.Current.IsPickPhotoSupported)
			{
				await DisplayAlert(AppResources.WARNING, AppResources.PhotoNotSupported, AppResources.OK);
				return;
			}
			var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Small });
			if (file == null)
				return;
			// The lambda reopens the file each time the image needs a stream, independent of the
			// stream read below.
			UserImage.Source = ImageSource.FromStream(() =>
			{
				return file.GetStream();
			});

			// Details
			Byte[] bytes;
			using (var stream = file.GetStream ())
				bytes = ReadFully (stream);

			ImageContentBase64 = Convert.ToBase64String (bytes);

			IsSaveButtonEnabled = true;
		}



		/// <summary>
		/// Copies the rest of the stream into memory and returns the bytes; the caller keeps
		/// ownership of the input stream.
		/// </summary>
		public static Byte[] ReadFully(System.IO.Stream input)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				input.CopyTo(ms);
				return ms.ToArray();
			}
		}
		#endregion

	}
}
