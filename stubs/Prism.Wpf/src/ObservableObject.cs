// Stand-in for Prism.Common.ObservableObject<T> (Prism.Wpf): a value that tells its listeners when it
// changes (the admin controller's flags that show or hide navigation nodes, part 135).
using System.ComponentModel;
using System.Windows;

namespace Prism.Common
{
    public class ObservableObject<T> : FrameworkElement, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(ObservableObject<T>), new PropertyMetadata(ValueChangedCallback));

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var observable = (ObservableObject<T>)d;
            observable.PropertyChanged?.Invoke(observable, new PropertyChangedEventArgs(nameof(Value)));
        }
    }
}
