/*
 * Registers an attached property that lets any DependencyObject carry an arbitrary object, so XAML
 * can bind a value onto an element and code can read it back through the paired static accessors.
 */
namespace LormeNix.Foundation.UI
{
    using System.Windows;

    public static class BindableConverterParameter
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; the
        /// accessors must be named Set and Get plus the registered name for XAML to find them.
        /// </summary>
        public static readonly DependencyProperty BindableConverterParameterProperty =
            DependencyProperty.RegisterAttached("BindableConverterParameter", typeof(object), typeof(BindableConverterParameter));

         // Helper for setting BindableConverterParameter property on a DependencyObject.
        public static void SetBindableConverterParameter(DependencyObject target, object value)
        {
            target.SetValue(BindableConverterParameterProperty, value);
        }

         // Helper for getting BindableConverterParameter property from a DependencyObject.
        public static object GetBindableConverterParameter(DependencyObject target)
        {
            return target.GetValue(BindableConverterParameterProperty);
        }
    }
}
