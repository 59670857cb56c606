/*
 * Shows one student's profile picture and serves as a menu page. Each handler pushes a different
 * detail page onto the navigation stack, and every one of them is built from the same student
 * passed to the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.GetMyStudentsResponseDTO;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherStudentsIntermediatePage : ContentPage
    {
        OtherStudentDTO student;

        public OtherStudentsIntermediatePage(OtherStudentDTO student)
        {
            // Must run before GetStudentPicture, because the XAML load is what creates the
            // StudentProfilePic control that method assigns to.
            InitializeComponent();
            this.student = student;
            GetStudentPicture();
        }

        private void GetStudentPicture()
        {
            // A photo with no contents falls back to the bundled placeholder image name instead of
            // leaving the image empty.
            if(student.Photo.Contents == null)
            {
                StudentProfilePic.Source = "icon_profile.png";
            }
            else
            {
                StudentProfilePic.Source = student.Photo.Contents;
            }
        }

        private async void OpenStudentsServiceDetailsPage(object sender, EventArgs e)
        {
            // Awaiting PushAsync lets the new page finish its navigation animation within this
            // async void handler.
            await Navigation.PushAsync(new SchoolBusInfoPage(student));
        }

        private async void OpenStudentDetailsPage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StudentDetailsPage(student));
        }

        private async void OpenSchoolDetailsPage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SchoolInfoPage(student));
        }

        private async void OpenRelatedPeoplePage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RelatedPeoplePage(student));
        }

    }
}
