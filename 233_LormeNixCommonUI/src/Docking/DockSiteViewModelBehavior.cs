using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;

namespace LormeNix.Common.UI.Docking
{
    /// <summary>
    /// Attached state of a dock site used while its layout is replaced: code that reacts to
    /// windows opening and closing can tell a layout load from a user's action.
    /// </summary>
    public static class DockSiteViewModelBehavior
    {
        /// <summary>True while a stored layout is being applied to the dock site.</summary>
        public static readonly DependencyProperty IsUpdatingLayoutProperty =
            DependencyProperty.RegisterAttached("IsUpdatingLayout", typeof(bool), typeof(DockSiteViewModelBehavior), new PropertyMetadata(false));

        public static bool GetIsUpdatingLayout(this DockSite dockSite) => (bool)dockSite.GetValue(IsUpdatingLayoutProperty);

        public static void SetIsUpdatingLayout(this DockSite dockSite, bool value) => dockSite.SetValue(IsUpdatingLayoutProperty, value);
    }
}
