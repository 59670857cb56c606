/*
 * Shows one pick-up duty without changing it: the date, address, driver and plate are read
 * straight from the duty model on each get. Three commands act on the same duty: one opens the
 * meeting place on a map, one calls the driver after a confirmation, and one shows the bus photo.
 */
using System;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.Utils;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// One pick-up duty: the day, where to meet, and the bus with its driver.
    /// </summary>
    public class MyDutyDetailsViewModel : ViewModelBase
    {
        readonly TemporaryDutyModel duty;
        bool isActivityIndicatorRunning;

        public MyDutyDetailsViewModel(TemporaryDutyModel duty, GetMyStudentsResponseDTO.OtherStudentDTO student)
        {
            this.duty = duty;
            // Each command captures the duty given to the constructor, the same object the
            // properties read.
            GoAddressCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new ShowLocationPage(duty.Location)));
            CallDriverCommand = new Command(async () =>
            {
                // The stored number has no leading 0, so one is added for both the prompt and the
                // call. The call is made only when the user answers yes.
                if (await Application.Current.MainPage.DisplayAlert("", AppResources.CALL + "0" + duty.BusDriverPhone + " ?", AppResources.YES, AppResources.NO))
                    DependencyService.Get<IDialarDependencyService>().MakeCall("0" + duty.BusDriverPhone);
            });
            // The Uri constructor throws when the command runs if BusPhoto is null or not an
            // absolute URI.
            ShowBusImageCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new BusModalImage(new Uri(duty.BusPhoto))));
        }

        /// <summary>
        /// Computed on every read; these getters raise no change notifications.
        /// </summary>
        public string DutyDate => new ShortDateStringCreator(duty.DutyDate).CreateShortDateString();
        /// <summary>
        /// Null when the duty has no location.
        /// </summary>
        public string Address => duty.Location?.Address;
        public string BusDriver => duty.BusDriverName;
        public string BusPlateID => duty.BusPlateID;

        public Command GoAddressCommand { get; }
        public Command CallDriverCommand { get; }
        public Command ShowBusImageCommand { get; }

        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set { SetProperty(ref isActivityIndicatorRunning, value); }
        }
    }
}
