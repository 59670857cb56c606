using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SmartSchoolBusMobile.ViewModels
{
    /// <summary>
    /// Change notification for the view models: SetProperty stores a value and tells the bindings.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            field = value;
            OnPropertyChanged(name);
        }
    }
}
