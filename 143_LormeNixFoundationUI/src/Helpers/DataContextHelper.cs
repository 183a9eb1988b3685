using System.Windows.Data;
using System.Windows;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// This class provides access to the tabItem.DataContext, enabling the tabItem to be updated.
    /// It is only relelvant do XAML where the UpdateSourceTrigger is set to PropertyChanged
    /// </summary>
    public class DataContextHelper : Freezable
    {
        /// <summary>
        /// Reuses FrameworkElement's DataContext property so that, as an inheritance-context
        /// Freezable, this object receives the host element's DataContext.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextHelper));

        public DataContextHelper()
        {
            // An empty Binding binds to the inherited DataContext itself, keeping this property in
            // step with it.
            BindingOperations.SetBinding(this, DataContextProperty,new Binding());
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// Required by Freezable for cloning; a clone sets up the same binding through the
        /// constructor.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextHelper();
        }
    }
}
