using System.ComponentModel;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Base of the observable objects: raises PropertyChanged by name.
    /// </summary>
    public abstract class BaseObservable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
