using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Base of the observable objects: raises PropertyChanged by name.
    /// </summary>
    public abstract class BaseObservable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Stores the value and raises PropertyChanged when it differs; true when it did.</summary>
        protected bool UpdateProperty<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
