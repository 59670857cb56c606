using System.Collections.ObjectModel;
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Views;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// The conversations of the message panel; a chosen one opens. The service has no messaging
    /// yet, so the list starts empty.
    /// </summary>
    public class MessagePanelViewModel : ViewModelBase
    {
        TemporaryMessageDTO selectedPersonOnList;
        bool isActivityIndicatorRunning;

        public ObservableCollection<TemporaryMessageDTO> MessagedPersonList { get; } = new ObservableCollection<TemporaryMessageDTO>();

        public TemporaryMessageDTO SelectedPersonOnList
        {
            get { return selectedPersonOnList; }
            set
            {
                SetProperty(ref selectedPersonOnList, value);
                if (value != null)
                    Application.Current.MainPage.Navigation.PushAsync(new MessageApp(value));
            }
        }

        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set { SetProperty(ref isActivityIndicatorRunning, value); }
        }
    }
}
