using System;
using LormeNix.Common.UI.Docking;

namespace LormeNix.Scheduling.UI.Shell
{
    /// <summary>
    /// A user's layout of a docking shell: the dock site's layout as saved by
    /// DefaultDockSiteLayoutSerializer (null where none was saved yet) and how its documents are shown.
    /// </summary>
    [Serializable]
    public class DockingUserSettings
    {
        public string Layout { get; set; }

        public MdiType MdiType { get; set; }
    }
}
