using System;

namespace Daldaren.Shared.DisplayProperties.Stacking
{
    /// <summary>
    /// How a stacked wall panel is shown (a wood wall keeps its own while it stands in a stack).
    /// </summary>
    [Serializable]
    public class DisplayStackedWallPanelProperties : DisplayStackedPanelProperties
    {
        public DisplayStackedWallPanelProperties()
            : this(new StackedWallPanelProperties())
        {
        }

        /// <summary>Shows the given panel values (the wood wall fills them once per stacking cache).</summary>
        public DisplayStackedWallPanelProperties(StackedWallPanelProperties props)
        {
            ContainedProps = props ?? new StackedWallPanelProperties();
        }

        [System.ComponentModel.Browsable(false)]
        public StackedWallPanelProperties ContainedProps { get; }

        public string Name => ContainedProps.Name;

        public float Length => ContainedProps.Length;

        public float Height => ContainedProps.Height;

        public float Thickness => ContainedProps.Thickness;

        public float ManufacturedHeight => ContainedProps.ManufacturedHeight;

        public string Location => ContainedProps.Location;

        public string LevelName => ContainedProps.LevelName;

        public bool Sheathed => ContainedProps.Sheathed;

        public float Weight => ContainedProps.Weight;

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
