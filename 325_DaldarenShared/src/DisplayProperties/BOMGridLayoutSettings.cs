using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The bill of materials view's saved layout (a program setting): one tab layout per tab group,
    /// made when the view saves its state (AddTab) and read back when a presenter is loaded.
    /// </summary>
    [Serializable]
    public class BOMGridLayoutSettings : PropertiesBase
    {
        /// <summary>The saved layout of each tab; a tab never saved has no entry.</summary>
        public Dictionary<BOMTabGroups, BOMTabGridLayoutSettings> TabLayoutSettings { get; set; }

        public override void InitializeDefaultValues()
        {
            TabLayoutSettings = new Dictionary<BOMTabGroups, BOMTabGridLayoutSettings>();
        }

        /// <summary>
        /// Makes sure the tab group has a layout entry (an empty one for a group not yet saved);
        /// an entry already there is kept.
        /// </summary>
        public void AddTab(BOMTabGroups tabGroup)
        {
            if (TabLayoutSettings == null)
                TabLayoutSettings = new Dictionary<BOMTabGroups, BOMTabGridLayoutSettings>();
            if (!TabLayoutSettings.ContainsKey(tabGroup))
                TabLayoutSettings.Add(tabGroup, new BOMTabGridLayoutSettings());
        }
    }

    /// <summary>
    /// One bill of materials tab's saved layout: each grid's layout stream by the grid control's
    /// name, and the material details panel's state (null where never saved).
    /// </summary>
    [Serializable]
    public class BOMTabGridLayoutSettings
    {
        public Dictionary<string, MemoryStream> GridLayouts { get; set; } = new Dictionary<string, MemoryStream>();

        public bool? MaterialDetailsCollapsed { get; set; }

        public int? SplitterDistance { get; set; }
    }
}
