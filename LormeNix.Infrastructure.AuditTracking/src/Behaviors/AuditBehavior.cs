using System.Windows;

namespace LormeNix.Infrastructure.AuditTracking.Behaviors
{
    /// <summary>
    /// Names, on an element of a screen (a grid column, a pivot grid field), the business property
    /// whose changes through it are audited: the pricing tables (part 182) read it off the field
    /// a value was changed in and hand it to the audit as the property changed.
    /// </summary>
    public static class AuditBehavior
    {
        public static readonly DependencyProperty BusinessPropertyProperty = DependencyProperty.RegisterAttached(
            "BusinessProperty",
            typeof(string),
            typeof(AuditBehavior),
            new PropertyMetadata(null));

        /// <summary>
        /// The business property the element edits; null where none is named.
        /// </summary>
        public static string GetBusinessProperty(DependencyObject element)
        {
            return (string)element?.GetValue(BusinessPropertyProperty);
        }

        public static void SetBusinessProperty(DependencyObject element, string value)
        {
            element.SetValue(BusinessPropertyProperty, value);
        }
    }
}
