using SmartSchoolBus.Contract.Helper;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A conversation in the message panel: who wrote, when, and the row's colour.
    /// </summary>
    public class TemporaryMessageDTO
    {
        public string SenderName { get; set; }
        public string SenderSurname { get; set; }
        public string MessageDate { get; set; }
        public FileDTO Avatar { get; set; }
        public Color MessageBackgroundColor { get; set; }
    }
}
