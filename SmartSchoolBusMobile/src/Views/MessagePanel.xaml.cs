/*
 * Shows a message page whose control for starting a new message depends on the platform: iOS gets
 * a toolbar icon, and other platforms get a floating action button laid over ListLayout. Both
 * controls use the same handler, which pushes a CreateMessage page. Each time the page appears,
 * its binding context is replaced with a new view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;

using SmartSchoolBusMobile.ViewModels;
using System.Net.Http;
using Refractored.FabControl;
using SmartSchoolBusMobile.Localization;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePanel : ContentPage
    {
        public MessagePanel()
        {
            InitializeComponent();         

            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarItem sendDMItem = new ToolbarItem();
                sendDMItem.Icon = "icon_addnew.png";
                sendDMItem.Clicked += SendMessageTapped;
                this.ToolbarItems.Add(sendDMItem);
            }            
            else
            {
                FloatingActionButtonView button = new FloatingActionButtonView
                {
                    ImageName = "icon_transparentMessage.png",
                    ColorNormal = Color.FromHex("#3A9BD5"),
                    ColorPressed = Color.FromHex("#3A9BD5"),                   
                };                

                button.Clicked += SendMessageTapped;
                // The button's X is ListLayout.X + MainStackLayout.Width − 80, and its Y is
                // MainStackLayout.Y + MainStackLayout.Height − 90. For example, a 400×700 stack at
                // the origin places it at (320, 610).
                ListLayout.Children.Add(button, Constraint.RelativeToView(ListLayout, (parent, sibling) =>
                {
                    return sibling.X + MainStackLayout.Width - 80;
                }), Constraint.RelativeToView(MainStackLayout, (parent, sibling) =>
                {
                    return sibling.Y + MainStackLayout.Height - 90;
                }));


            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new view model is created on every appearance, including when the user returns
            // from CreateMessage, so the page is rebound instead of reusing the previous instance.
            BindingContext = new MessagePanelViewModel();
        }


        async void SendMessageTapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CreateMessage());
        }
    }
}
