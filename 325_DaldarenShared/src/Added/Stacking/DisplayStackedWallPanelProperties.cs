using System;

namespace Daldaren.Shared.DisplayProperties.Stacking
{
    /// <summary>
    /// How a stacked wall panel is shown (a wood wall keeps its own while it stands in a stack).
    /// </summary>
    [Serializable]
    public class DisplayStackedWallPanelProperties : DisplayStackedPanelProperties
    {
        /// <summary>The name of the bundle the panel is stacked in (empty while it stands in none).</summary>
        public string DisplayBundleName { get; set; } = string.Empty;

        /// <summary>
        /// Puts the panel's display flags back to how the property grid shows it (a panel's
        /// settings are kept between showings, and its elevation view sets them its own way).
        /// </summary>
        public void RefreshBrowsableFlagsToDefaultState()
        {
            IsPanelElevationViewInfo = false;
            ViewedAsProperties = true;
        }
    }
}
