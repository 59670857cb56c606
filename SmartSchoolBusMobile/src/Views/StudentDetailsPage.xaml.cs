/*
 * Shows one student's details. The constructor passes the selected student and the profile image
 * control to a view model, which becomes the page's binding context, and the loading spinner
 * follows that image's IsLoading property. Choosing a trusted person opens an authority popup for
 * that parent.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.ServiceClients;
using SmartSchoolBusMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentDetailsPage : ContentPage
    {
        public GetMyStudentsResponseDTO.StudentDTO CurrentStudent { get; set; }
        ParentService parentService = new ParentService();
        string ImageContentBase64 = "";
        
		string _student_Class, _student_Name, _student_No, _student_School, _student_Surname,_student_ProfilePic;
		ServiceBase service;
		StudentDetailInfoDTO studentDetail;

		public StudentDetailsPage(GetMyStudentsResponseDTO.StudentDTO selectedStudent)
        {
            InitializeComponent();
            this.CurrentStudent = selectedStudent;
            
            
            // The spinner gets its own binding context, so it follows the image control's loading
            // state instead of inheriting the page's view model.
            MyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            MyActivityIndicator.BindingContext = StudentProfilePic;

            BindingContext = new StudentDetailsViewModel(this.CurrentStudent, StudentProfilePic);
        }


		void InitXaml()
		{
			// Label and image updates go through the UI thread, so this can be called from
			// background work.
			Device.BeginInvokeOnMainThread(() =>
			{
				Student_Name.Text = _student_Name;
				Student_Surname.Text = _student_Surname;
				Student_Class.Text = _student_Class;
				Student_School.Text = _student_School;
				Student_No.Text = _student_No;

				// With no picture set, the placeholder icon is shown.
				if (_student_ProfilePic != null)
                {
					this.StudentProfilePic.Source = _student_ProfilePic;
				}
				else
                {
					this.StudentProfilePic.Source = "icon_profile.png";
				}
			});
		}

		void FillTrustedPersonViewWithDummyData()
		{
		}

		async void TrustedPersonChoosed(object sender, MyListItemEventArgs e)
        {
			// Items that are null or not a ParentDTO are ignored, so no popup opens.
			var parent = e.MyItem as ParentDTO;

			if (parent == null)
				return;

			var popup = new Popup_AuthorityMenu(parent);
			
			await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup,true);
		}
	}
}
