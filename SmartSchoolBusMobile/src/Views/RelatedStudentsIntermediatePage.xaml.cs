/*
 * Shows a page for one student passed in, with its bindings served by a view model built from that
 * student, and handles taps on location images in the page. The tap handler reads the tapped
 * image's binding context as an assigned-day item. It then shows a not-found alert, or offers to
 * open a map page at the item's coordinates.
 */
using System;

using Rg.Plugins.Popup.Extensions;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedStudentsIntermediatePage : ContentPage
    {
        private GetMyStudentsResponseDTO.OtherStudentDTO student = null;

        public RelatedStudentsIntermediatePage(GetMyStudentsResponseDTO.OtherStudentDTO student)
        {
            InitializeComponent();

            this.student = student;

            // XAML bindings on this page resolve against this view model, which receives the same
            // student stored above.
            BindingContext = new RelatedStudentsIntermediateViewModel(student);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void ShowLocation_Tapped(object sender, EventArgs e)
        {
            Image image = (Image)sender;

            // Both casts assume the handler is wired to an Image whose binding context is this
            // DTO; anything else throws InvalidCastException.
            var model = (ModifiedGetAssignedDaysDTO)image.BindingContext;

            if (model.Location == null)
            {
                await DisplayAlert("", AppResources.AdressInfo_NotFound, AppResources.OK);
            }
            else
            {
                // With no address, a zero latitude or longitude counts as missing; e.g. Address ""
                // with Latitude 41.0, Longitude 0 gives the not-found alert.
                if (string.IsNullOrEmpty(model.Location?.Address) && (model.Location?.Latitude == 0 || model.Location?.Longitude == 0))
                {
                    await DisplayAlert("", AppResources.AdressInfo_NotFound, AppResources.OK);
                }
                else if (string.IsNullOrEmpty(model.Location?.Address))
                {
                    // Coordinates exist but no address, so the user is told the location is
                    // inexact and may still open the map.
                    var answer = await DisplayAlert("", AppResources.NoExactAddressDescription, AppResources.ShowOnTheMap, AppResources.Close);
                    if (answer)
                    {
                        var position = new Position(model.Location.Latitude, model.Location.Longitude);

                        await Navigation.PushAsync(new ShowLocationPage(position));
                    }

                }
                else
                {
                    // The address appears on its own line under the label, but the map page is
                    // built from the coordinates, not the address text.
                    var answer = await DisplayAlert("", AppResources.TheMeetAddress + " \n" + model.Location.Address, AppResources.ShowOnTheMap, AppResources.Close);
                    if (answer)
                    {
                        var position = new Position(model.Location.Latitude, model.Location.Longitude);
                        await Navigation.PushAsync(new ShowLocationPage(position));
                    }
                }
            }
        }
    }
}
