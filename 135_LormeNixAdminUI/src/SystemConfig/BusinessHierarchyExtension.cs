/*
 * Declares an attached string property, ColumnIdentifier, that can be set on any dependency object
 * and read back through the static Set/Get pair, which XAML uses to resolve the property name.
 */
using System.Windows;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// A class to provide extension functionality for business hierarchy view.
    /// </summary>
    public class BusinessHierarchyExtension
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ColumnIdentifierProperty =
         DependencyProperty.RegisterAttached("ColumnIdentifier",
             typeof(string),
             typeof(BusinessHierarchyExtension));

        public static void SetColumnIdentifier(DependencyObject target, string value)
        {
            target.SetValue(ColumnIdentifierProperty, value);
        }

        public static string GetColumnIdentifier(DependencyObject target)
        {
            // Returns null when the property was never set on target.
            return (string)target.GetValue(ColumnIdentifierProperty);
        }
    }
}
