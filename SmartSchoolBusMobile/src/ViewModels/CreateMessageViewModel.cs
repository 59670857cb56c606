using System.Collections.ObjectModel;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Who a new message can go to. The service has no messaging yet, so nobody is offered.
    /// </summary>
    public class CreateMessageViewModel : ViewModelBase
    {
        object selectedContact;

        public ObservableCollection<object> ContactPeople { get; } = new ObservableCollection<object>();

        public object SelectedContact
        {
            get { return selectedContact; }
            set { SetProperty(ref selectedContact, value); }
        }
    }
}
