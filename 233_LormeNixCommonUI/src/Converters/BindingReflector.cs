/*
 * Copies whatever is bound to Source into Target, so one binding's value can be forwarded to
 * another property that binds to Target. OnSourceChanged runs on every Source change and is where
 * this class writes Target; nothing in the class copies Target back to Source.
 */
using System.Windows;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Provides a binding hook for DependencyProperties.
    /// i.e. its mere purpose is to transfer the data from one property to another, using binding mechanisms.
    /// </summary>
    public class BindingReflector : FrameworkElement
    {
        #region Dependency Properties

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Because DefaultUpdateSourceTrigger is PropertyChanged, two-way bindings on this property
        /// push values back to their source immediately instead of when focus is lost.
        /// </summary>
        public static DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof (object), typeof (BindingReflector),
                new FrameworkPropertyMetadata
                {
                    PropertyChangedCallback = OnSourceChanged,
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                    
                });

        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public static DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(BindingReflector),
                new FrameworkPropertyMetadata
                {
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BindingReflector bindingReflector = d as BindingReflector;

            if (bindingReflector == null) return;

            // This is a reference comparison on object, so two separately boxed equal values count
            // as different and are copied again.
            if (bindingReflector.Source != bindingReflector.Target)
            {
                bindingReflector.Target = bindingReflector.Source;
            }
        }

        #endregion Dependency Properties
    }
}
