using System.Windows;

namespace LormeNix.Common.UI.Behaviors
{
    /// <summary>
    /// Attached flag read by the change detector: an element that sets it (and the input inside
    /// it) does not mark its view as changed.
    /// </summary>
    public static class ChangeDetectionBehavior
    {
        public static readonly DependencyProperty ExcludeFromChangeDetectionProperty =
            DependencyProperty.RegisterAttached("ExcludeFromChangeDetection", typeof(bool), typeof(ChangeDetectionBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetExcludeFromChangeDetection(DependencyObject element) => (bool)element.GetValue(ExcludeFromChangeDetectionProperty);

        public static void SetExcludeFromChangeDetection(DependencyObject element, bool value) => element.SetValue(ExcludeFromChangeDetectionProperty, value);
    }
}
