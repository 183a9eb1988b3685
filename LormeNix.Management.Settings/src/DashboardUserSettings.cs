using System;
using LormeNix.Common.UI.Docking;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// A user's dashboard: the dock site's layout, how gadgets are shown, which gadgets use
    /// alternate row backgrounds or show grouped columns (their ids as text) and the last active one.
    /// </summary>
    [Serializable]
    public class DashboardUserSettings
    {
        public string Layout { get; set; }

        public MdiType MdiType { get; set; }

        public bool ShowGadgetToolbars { get; set; }

        public bool ShowInteractiveConditions { get; set; }

        public bool HideGadgetCloseButtons { get; set; }

        public string AlternateRowBackgroundsGadgetIds { get; set; }

        public string ShowGroupedColumnsGadgetIds { get; set; }

        public string LastActiveGadgetName { get; set; }
    }
}
