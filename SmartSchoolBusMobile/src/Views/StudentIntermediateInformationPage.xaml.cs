/*
 * Shows a hub page for one student. The constructor stores the StudentDTO from the caller and sets
 * the profile image from its photo, falling back to a bundled icon. Each of the five navigation
 * handlers checks connectivity first. If online, it pushes a detail page built from the same
 * stored student; if offline, it shows a localized warning alert and stays here.
 */
using static SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.GetMyStudentsResponseDTO;
using SmartSchoolBusMobile.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.Resx;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentIntermediateInformationPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and passed unchanged to every page opened from this one.
        /// </summary>
        private StudentDTO student;

        /// <summary>
        /// The student and its Photo must be non-null, since GetStudentPicture reads
        /// student.Photo.Contents without checks.
        /// </summary>
        public StudentIntermediateInformationPage(StudentDTO student)
        {
            // InitializeComponent must run before GetStudentPicture, because it creates the
            // StudentProfilePic element that the picture is written to.
            InitializeComponent();
            this.student = student;
            GetStudentPicture();
        }

        private async void OpenStudentsServiceDetailsPage(object sender, EventArgs e)
        {
            // Connectivity is checked before navigating, so no detail page opens offline; the
            // other four handlers repeat this pattern with a different target page.
            if (InternetConnectionController.IsConnectionEstablished())
            {
                await Navigation.PushAsync(new SchoolBusInfoPage(student));
            }
            else
            {
                await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private async void OpenStudentDetailsPage(object sender, EventArgs e)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                await Navigation.PushAsync(new StudentDetailsPage(student));
            }
            else
            {
                await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private async void OpenSchoolDetailsPage(object sender, EventArgs e)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                await Navigation.PushAsync(new SchoolInfoPage(student));
            }
            else
            {
                await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private async void OpenRelatedPeoplePage(object sender, EventArgs e)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                await Navigation.PushAsync(new RelatedPeoplePage(student));
            }
            else
            {
                await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private async void OpenChangeRequestsPage(object sender, EventArgs e)
        {
            if (InternetConnectionController.IsConnectionEstablished())
            {
                await Navigation.PushAsync(new ChangeRequestsListPage(student));
            }
            else
            {
                await DisplayAlert(AppResources.WARNING, AppResources.InternetConnectionWarning, AppResources.OK);
            }
        }

        private void GetStudentPicture()
        {
            // A null Contents selects the bundled icon, and the return keeps the next line from
            // overwriting it.
            if (student.Photo.Contents == null)
            {
                StudentProfilePic.Source = "icon_profile.png";
                return;
            }

            StudentProfilePic.Source = student.Photo.Contents;
        }
    }
}
