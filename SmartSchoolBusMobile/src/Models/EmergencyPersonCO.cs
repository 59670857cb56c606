using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A contact of the phone book. IsSaved changes after the row is shown, so it notifies.
    /// </summary>
    public class EmergencyPersonCO : INotifyPropertyChanged
    {
        bool isSaved;

        public string Name { get; set; }
        public string PhoneNumber { get; set; }

        public bool IsSaved
        {
            get { return isSaved; }
            set { isSaved = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
