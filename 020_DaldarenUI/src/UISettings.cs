using System;
using Daldaren.UI.LocalCommandHandlers;
using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    /// <summary>
    /// The main window's own saved state (ApplicationFrame.UISettings): the peripheral view frames,
    /// the most recently used jobs, the explorer's columns, the overlays and visibility switches,
    /// and the ribbon and menu choices. Kept through ProgramSettings like every other setting, so
    /// a session that never saved it starts from InitializeDefaultValues.
    /// </summary>
    [Serializable]
    public class UISettings : PropertiesBase
    {
        /// <summary>The saved state of each peripheral view frame (one per initial view type).</summary>
        public ViewFrameState[] PeripheralViewFrames { get; set; }

        /// <summary>The most recently used jobs, newest first (at most ten are kept).</summary>
        public MruObject[] MRUJobNames { get; set; }

        /// <summary>The explorer list's column order and widths; null until first saved.</summary>
        public ExplorerControlSettings ExplorerControlSettings { get; set; }

        /// <summary>Which overlays the drawing views show.</summary>
        public OverlaySettingsCollection Overlays { get; set; }

        /// <summary>The visibility switches' saved states per view.</summary>
        public VisibilitySwitchUserState[] VisibilityControlStates { get; set; }

        /// <summary>The user's visibility switch favourites; null when there are none.</summary>
        public VisibilityFavorite[] VisibilitySwitchFavorites { get; set; }

        public bool AdvancedPropertiesEnabled { get; set; }
        public bool AlwaysShowFullMenus { get; set; }
        public bool ShowFullMenusOnHover { get; set; }
        public bool ShowShortcutKeysInToolTips { get; set; }
        public bool ShowToolTips { get; set; }
        public bool ExpandedRibbon { get; set; }
        public bool SearchRibbonVisible { get; set; }
        public bool SearchRibbonDropdownVisible { get; set; }
        public bool TabStripDockedBottom { get; set; }

        public override void InitializeDefaultValues()
        {
            // A first start: no saved frames, no recent jobs, the ribbon expanded with its search
            // box shown, tool tips on and the tab strip at the top.
            PeripheralViewFrames = null;
            MRUJobNames = new MruObject[0];
            ExplorerControlSettings = null;
            Overlays = null;
            VisibilityControlStates = null;
            VisibilitySwitchFavorites = null;
            AdvancedPropertiesEnabled = false;
            AlwaysShowFullMenus = true;
            ShowFullMenusOnHover = false;
            ShowShortcutKeysInToolTips = true;
            ShowToolTips = true;
            ExpandedRibbon = true;
            SearchRibbonVisible = true;
            SearchRibbonDropdownVisible = false;
            TabStripDockedBottom = false;
        }
    }
}
