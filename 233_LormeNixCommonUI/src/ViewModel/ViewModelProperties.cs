using System;
using System.Windows;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Provides attached properties to mark up a UI element to indicate
    /// how its data is to be used by a view model.
    /// </summary>
    public static class ViewModelProperties
    {
        /// <summary>
        /// Identifies the IsEditable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.RegisterAttached("IsEditable", typeof(bool), typeof(ViewModelProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Reads the value of the IsEditable dependency property.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        public static bool GetIsEditable(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsEditableProperty);
        }

        /// <summary>
        /// Controls the attached property to mark up a UI element to indicate
        /// how its data is to be used by a view model.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        /// <param name="value">The value of the attached property.</param>
        public static void SetIsEditable(DependencyObject obj, bool value)
        {
            // The value defaults to false and inherits down the element tree. Marking a container
            // applies to every descendant that does not set its own value.
            obj.SetValue(IsEditableProperty, value);
        }

        #region Unused (Kept for Project upgrade)

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.RegisterAttached("Header", typeof(string), typeof(ViewModelProperties),
                new PropertyMetadata());

        /// <summary>
        /// Gets the value for the Header dependency property.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        [Obsolete]
        public static string GetHeader(DependencyObject obj)
        {
            // Header does not inherit, and it is null where it has not been set.
            return (string) obj.GetValue(HeaderProperty);
        }

        /// <summary>
        /// Controls the attached property to mark up a UI element to indicate
        /// its display name.
        /// </summary>
        /// <param name="obj">The element which defines this attached property.</param>
        /// <param name="value">The value of the attached property.</param>
        [Obsolete]
        public static void SetHeader(DependencyObject obj, string value)
        {
            // Both Header accessors are marked Obsolete, so any call to them produces a compiler
            // warning.
            obj.SetValue(HeaderProperty, value);
        }

        #endregion

    }
}
