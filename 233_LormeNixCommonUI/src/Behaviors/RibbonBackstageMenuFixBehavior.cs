using System.Windows;

namespace LormeNix.Common.UI.Behaviors
{
    /// <summary>
    /// Marks a ribbon backstage whose menu takes the suite's fix. The backstage of the ribbon
    /// stand-in (a WPF tab control) draws its menu as WPF does, so the mark is kept and changes
    /// nothing.
    /// </summary>
    public static class RibbonBackstageMenuFixBehavior
    {
        public static readonly DependencyProperty ApplyProperty =
            DependencyProperty.RegisterAttached("Apply", typeof(bool), typeof(RibbonBackstageMenuFixBehavior), new PropertyMetadata(false));

        public static bool GetApply(DependencyObject element)
        {
            return (bool)element.GetValue(ApplyProperty);
        }

        public static void SetApply(DependencyObject element, bool value)
        {
            element.SetValue(ApplyProperty, value);
        }
    }
}
