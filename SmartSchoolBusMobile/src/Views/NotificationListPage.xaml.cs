/*
 * Shows a notification collection handed in by the caller on a Xamarin.Forms page. Each time the
 * page appears, it builds a new NotificationPageViewModel over that same collection. Row taps and
 * load-more taps are passed to that view model.
 */
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationListPage : ContentPage
    {
		private ObservableCollection<ModifiedMessageDTO> notifications = new ObservableCollection<ModifiedMessageDTO>();

		public NotificationListPage (ObservableCollection<ModifiedMessageDTO> notifications)
        {
			InitializeComponent ();

			this.notifications = notifications;
			
			Title = Resx.AppResources.Notifications;

		}
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The view model is rebuilt on every appearance, but it always wraps the collection
			// given to the constructor.
			BindingContext = new NotificationPageViewModel(notifications, this);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		void ServicesList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			var vm = this.BindingContext as NotificationPageViewModel;
			var notification = e.Item as ModifiedMessageDTO;
			vm.notificationItemTapped (notification);
			// Clearing the selection leaves no row highlighted after the tap is handled.
			NotificationList.SelectedItem = null;
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			var vm = this.BindingContext as NotificationPageViewModel;
			vm.LoadMoreTapped ();
		}

	}
}
