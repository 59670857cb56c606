using System.ComponentModel;
using System.Runtime.CompilerServices;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A message as a row of the inbox: green and plain once read, bold while unread. The colour
    /// and font follow IsRead until they are set, and a change shows on the row.
    /// </summary>
    public class ModifiedMessageDTO : MessageDTO, INotifyPropertyChanged
    {
        Color? readStatusColor;
        FontAttributes? fontIfBold;

        public Color ReadStatusColor
        {
            get { return readStatusColor ?? (IsRead ? Color.FromHex("#3cba54") : Color.FromHex("#3A9BD5")); }
            set { readStatusColor = value; OnPropertyChanged(); }
        }

        public FontAttributes FontIfBold
        {
            get { return fontIfBold ?? (IsRead ? FontAttributes.None : FontAttributes.Bold); }
            set { fontIfBold = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A row for a message as the service sends it.
        /// </summary>
        public static ModifiedMessageDTO From(MessageDTO message)
        {
            return new ModifiedMessageDTO
            {
                Body = message.Body,
                CreatedOn = message.CreatedOn,
                Id = message.Id,
                IsRead = message.IsRead,
                Title = message.Title,
                Type = message.Type,
            };
        }

        public string DateString => new ShortDateStringCreator(CreatedOn).CreateShortDateString() + " " + CreatedOn.ToString("HH:mm");

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
