/*
 * Presents one conversation with a sender as a scrolling chat page and lets the user add replies
 * to it. The constructor keeps the passed message, titles the page with its sender name and builds
 * the received message block. Later replies are appended after that block in the same container.
 * Tapping reply reveals the input area; sending turns its text into a block dated today and
 * labelled as the user's own, then clears the input and scrolls to it.
 */
using SmartSchoolBusMobile.Localization;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageApp : CustomRenderers.KeyboardResizingAwareContentPage
    {
        private string selectedMessagedPerson;
        /// <summary>
        /// Source of the date shown above the received message; the constructor reads its
        /// SenderName at once, so a null argument throws a NullReferenceException.
        /// </summary>
        private TemporaryMessageDTO messagedPerson;
        public MessageApp(TemporaryMessageDTO messagedPerson)
        {
            InitializeComponent();
            this.messagedPerson = messagedPerson;
            selectedMessagedPerson = messagedPerson.SenderName;
            this.Title = selectedMessagedPerson;
            GetMessagesFrom(selectedMessagedPerson);

            // Not awaited, since a constructor cannot await; it requests an animated scroll to a y
            // offset equal to the scroll view's height at this moment.
            Scroll.ScrollToAsync(0, Scroll.Height, true);
        }
        void GetMessagesFrom(string name)
        {
            // Divider row: a date label centred between two faint orange lines one unit high; the
            // reply block builds the same row with thinner lines.
            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new BoxView() {HorizontalOptions = LayoutOptions.FillAndExpand, Color = Color.Orange, HeightRequest = 1, Opacity = 0.2},
                    new Label { Text = messagedPerson.MessageDate, HorizontalOptions = LayoutOptions.CenterAndExpand},
                    new BoxView() {HorizontalOptions = LayoutOptions.FillAndExpand,Color = Color.Orange, HeightRequest = 1, Opacity = 0.2}
                }
            };
            StackLayout nameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label { Text = selectedMessagedPerson, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), TextColor = Color.Red, HorizontalOptions = LayoutOptions.StartAndExpand }
                }
            };
            // One message block holds the divider, the sender row and then the message body as a
            // fixed text label; the bottom margin of 20 keeps consecutive blocks apart.
            StackLayout itemLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5,5,5,20),
                Padding = 3,
                Children =
                {
                    layout,
                    nameLayout,
                    new Label { Text = "Merhaba Deniz Hanım\n15 Eylül 2017 tarihindeki deiğişiklik talebinizi değerlendirdik ve onayladık, öğrencimiz 24 numaralı duraktan( 12. Sokak , Örnek Caddesi, Çınarlı Mahallesi, Kentköy) adresinden yaklaşık olarak 07:25 'de binebilir." },
                }
            };
            // Each call appends one more block at the end, so call order is display order.
            SendedMessagesLayout.Children.Add(itemLayout);
        }
        void ReplyButtonTapped(object sender, EventArgs e)
        {
            // The layout is made visible first, so the entry that receives focus is on screen.
            ReplyLayout.IsVisible = true;
            ReplyMessage.Focus();
        }
        async void SendReplyMessageTapped(object sender, EventArgs e)
        {
            // Only null or "" is rejected; whitespace-only text such as "  " still passes and is
            // posted as a block.
            if (!string.IsNullOrEmpty(ReplyMessage.Text))
            {
                // Uses the date of the reply, in the app's short date format.
                StackLayout layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                    new BoxView() {HorizontalOptions = LayoutOptions.FillAndExpand,Color = Color.Orange, HeightRequest = 0.1, Opacity = 0.2},
                    new Label { Text = new ShortDateStringCreator(DateTime.Now).CreateShortDateString(), HorizontalOptions = LayoutOptions.CenterAndExpand},
                    new BoxView() {HorizontalOptions = LayoutOptions.FillAndExpand,Color = Color.Orange, HeightRequest = 0.1, Opacity = 0.2}
                    }
                };
                // "Ben" in light green marks the user's own blocks, set against the sender's name
                // shown in red.
                StackLayout nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                {
                    new Label { Text = "Ben", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), TextColor = Color.LightGreen, HorizontalOptions = LayoutOptions.StartAndExpand }
                }
                };
                StackLayout itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(5, 5, 5, 20),
                    Padding = 3,
                    Children =
                    {
                    layout,
                    nameLayout,
                    new Label { Text = ReplyMessage.Text },
                }
                };

                SendedMessagesLayout.Children.Add(itemLayout);
                // The body label took the text when it was built, so clearing the entry afterwards
                // leaves the posted block intact; unfocusing hides the keyboard.
                ReplyMessage.Unfocus();
                ReplyMessage.Text = "";

                // Scrolls to the end of the newest block, however long the thread is.
                await Scroll.ScrollToAsync(itemLayout, ScrollToPosition.End, true);
            }
            else
            {
                // Shows an alert with an empty title, the localized empty-message text and an OK
                // button.
                await DisplayAlert("", AppResources.MessageEmpty, AppResources.OK);
            }
        }
    }
    /// <summary>
    /// Declares no members and no usage restrictions, so it carries no data wherever it is applied.
    /// </summary>
    class ActivityAttribute : Attribute
    {
    }
}
