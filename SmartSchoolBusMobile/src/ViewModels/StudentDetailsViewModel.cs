/*
 * Fetches a student's detail record in the background, exposes name, surname, class, school
 * number, school name and photo for binding, and lets the user pick a new photo to upload as the
 * student's avatar. When online, the constructor starts the fetch, and a continuation copies the
 * result into the properties and clears the activity indicator. Tapping the picture runs
 * ChangeStudentImage_Tapped. That method shows the picked image, Base64-encodes its bytes into
 * ImageContentBase64 and then calls SaveNewInfoForStudent, which reads that field to build the
 * update request. The field must therefore be set before the save runs.
 */
using SmartSchoolBusMobile.ServiceClients;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Plugin.Media.Abstractions;
using System.IO;
using Plugin.Media;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Helper;
using SmartSchoolBus.Contract.DataTransferObjects;
using static SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.GetMyStudentsResponseDTO;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Resx;

namespace SmartSchoolBusMobile.ViewModels
{
	public class StudentDetailsViewModel : INotifyPropertyChanged
	{
		#region  INotifyPropertyChanged implementation
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Commands
		/// <summary>
		/// Bound to the profile picture tap and assigned once in the constructor.
		/// </summary>
		public Command ChangeStudentProfilePicCommand { get; }
		#endregion

		/// <summary>
		/// Last picked photo, kept so the ImageSource stream factory can reopen it each time the
		/// image loads.
		/// </summary>
		MediaFile file;
		ServiceBase service;
		/// <summary>
		/// Set only when the fetch returns data with a non-error status; otherwise it stays null
		/// and the continuation leaves the properties empty.
		/// </summary>
		StudentDetailInfoDTO studentDetail;
		#region View Properties
		string _studentName { get; set; }
		string _studentSurname { get; set; }
		string _studentSchoolName { get; set; }
		string _StudentSchoolID { get; set; }
		string _studentClass { get; set; }
		ImageSource _studentProfilePic { get; set; }
		/// <summary>
		/// Base64 text of the last picked photo, read by SaveNewInfoForStudent as the avatar
		/// contents.
		/// </summary>
		String ImageContentBase64 { get; set; }

		public String StudentName
		{
			get { return _studentName; }
			set
			{
				_studentName = value;
				OnPropertyChanged("StudentName");
			}
		}
		public String StudentSurname
		{
			get { return _studentSurname; }
			set
			{
				_studentSurname = value;
				OnPropertyChanged("StudentSurname");
			}
		}
		public String StudentSchoolName
		{
			get { return _studentSchoolName; }
			set
			{
				_studentSchoolName = value;
				OnPropertyChanged("StudentSchoolName");
			}
		}
		public ImageSource StudentProfilePic
		{
			get { return _studentProfilePic; }
			set
			{
				_studentProfilePic = value;
				OnPropertyChanged("StudentProfilePic");
			}
		}
		/// <summary>
		/// Starts true so the indicator spins until loading ends or the offline branch clears it.
		/// </summary>
		public bool _isActivityIndicatorRunning = true;
		public bool IsActivityIndicatorRunning
		{
			get { return _isActivityIndicatorRunning; }
			set
			{
				_isActivityIndicatorRunning = value;
				OnPropertyChanged("IsActivityIndicatorRunning");
			}
		}
		public String StudentSchoolID
		{
			get { return _StudentSchoolID; }
			set
			{
				_StudentSchoolID = value;
				OnPropertyChanged("StudentSchoolID");
			}
		}
		public String StudentClass
		{
			get { return _studentClass; }
			set
			{
				_studentClass = value;
				OnPropertyChanged("StudentClass");
			}
		}
		#endregion

		GetMyStudentsResponseDTO.StudentDTO CurrentStudent = new GetMyStudentsResponseDTO.StudentDTO();
		ParentService parentService = new ParentService();

		public StudentDetailsViewModel(GetMyStudentsResponseDTO.StudentDTO selectedStudent, Image image)
		{
			CurrentStudent = selectedStudent;
			#region Commands Set
            ChangeStudentProfilePicCommand = new Command(async()=>await ChangeStudentImage_Tapped());
			#endregion

			if (InternetConnectionController.IsConnectionEstablished())
			{
				// The fetch runs on the thread pool. An error status and missing data both show
				// the same alert on the main thread and leave studentDetail null.
				Task.Run(async () =>
				{
				APIResponse<StudentDetailInfoDTO> response = await parentService.GetStudentDetailInfo(CurrentStudent.Id);

				if (response.Status == EStatus.Error)
				{
					Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK));
				}else if (response.Data == null)
				{
					Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK));
				}
				else
				{
					studentDetail = response.Data;
				}
				})
				.ContinueWith((task) =>
				{

					// The continuation runs however the fetch ended, so the indicator is cleared
					// in every case.
					if (studentDetail != null)
					{
						StudentClass = studentDetail.Class;
						StudentName = studentDetail.Name;
						StudentSurname = studentDetail.Surname;
						StudentSchoolID = studentDetail.StudentNo;
						StudentSchoolName = studentDetail.SchoolName;
						// Assigns a string to an ImageSource through Xamarin.Forms' implicit
						// conversion; empty photo contents fall back to the bundled profile icon.
						StudentProfilePic = studentDetail.Photo.Contents;
						if (string.IsNullOrEmpty(studentDetail.Photo.Contents))
							StudentProfilePic = "icon_profile.png";
					}
					IsActivityIndicatorRunning = false;
				});
			}
			else
			{
				IsActivityIndicatorRunning = false;
				App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
			}
		}


		/// <summary>
		/// Uploads the picked photo as a JPEG avatar for the current student. The activity
		/// indicator is turned on for the upload and turned off on both the online and offline
		/// branches.
		/// </summary>
		async Task SaveNewInfoForStudent()
		{
			UpdateMyStudentInformationDTO request = new UpdateMyStudentInformationDTO()
			{
				Avatar = new FileDTO()
				{
					Contents = ImageContentBase64,
					MimeType = "image/jpeg"
				},
				StudentId = CurrentStudent.Id
			};

			IsActivityIndicatorRunning = true;
			if (InternetConnectionController.IsConnectionEstablished())
			{

				APIResponse response = await parentService.UpdateMyStudentInformation(request);

				// A null response has already been reported by ParentService.
				if (response?.Status == EStatus.Error)
				{
					await App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.ErrorText, AppResources.OK);
				}
				IsActivityIndicatorRunning = false;
			}
			else
			{
				IsActivityIndicatorRunning = false;
				await App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
			}
		}

		//Student Profile Pic Command ===============================
		public async Task ChangeStudentImage_Tapped()
		{

			try
			{
				if (!CrossMedia.Current.IsPickPhotoSupported)
				{
					await App.Current.MainPage.DisplayAlert(AppResources.WARNING, AppResources.PhotoNotSupported, AppResources.OK);
					return;
				}
				// PhotoSize.Small asks the media plugin to downscale the image, which keeps the
				// Base64 payload smaller.
				MediaFile pickedFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
				{
					PhotoSize = PhotoSize.Small,
				});

				// Cancelling the picker returns null, which leaves the old picture in place and
				// skips the upload.
				if (pickedFile == null)
					return;
				file = pickedFile;
				// The factory opens a fresh stream from the file each time it is called, because a
				// stream that has already been read can't be read again.
				StudentProfilePic = ImageSource.FromStream(() =>
				{
					return file.GetStream();
				});

				byte[] bytes;
				// A separate stream is opened for encoding, so the stream behind the displayed
				// image is left alone.
				using (var stream = file.GetStream())
					bytes = ReadFully(stream);
				ImageContentBase64 = Convert.ToBase64String(bytes);
				await SaveNewInfoForStudent();

			}
			catch (Exception _)
			{
				// Any failure in picking, reading or saving ends in this one generic alert; a
				// picture already displayed is not reverted.
				await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
			}
		}
		/// <summary>
		/// Copies the input from its current position to the end into memory and returns the bytes;
		/// the input stream itself is not disposed here.
		/// </summary>
		public static byte[] ReadFully(Stream input)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				input.CopyTo(ms);
				return ms.ToArray();
			}
		}

		void OnPropertyChanged([CallerMemberName] string name = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		
	}
}
