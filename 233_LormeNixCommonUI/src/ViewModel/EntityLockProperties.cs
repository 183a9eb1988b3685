using System.Windows;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Provides attached properties to mark up a UI element to indicate
    /// whether or not it has the privilege to edit its data.
    /// </summary>
    public static class EntityLockProperties
    {
        /// <summary>
        /// Identifies the IsEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(EntityLockProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets the value for the IsEnabled dependency property.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            // Where nothing sets the value it is false. Because the property inherits, an element
            // without its own value takes its nearest ancestor's.
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Controls the attached property to mark up a UI element to indicate
        /// whether or not it has the privilege to edit its data.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        /// <param name="value">The value of the attached property.</param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // Setting this on a container applies to every descendant that does not set its own
            // value.
            obj.SetValue(IsEnabledProperty, value);
        }
    }
}
