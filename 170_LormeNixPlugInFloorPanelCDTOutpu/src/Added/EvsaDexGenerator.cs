using System;

namespace LormeNix.PlugIn.FloorPanelCDTOutput
{
    /// <summary>
    /// The floor CDT export's progress source: BelvifenFloorCDTExport reports each panel it
    /// writes, and the end, through Fire, and whoever shows the progress listens on Changed.
    /// The part's files name it without importing part 103, so it is the part's own class, as
    /// each sibling plug-in (103, 058, 171, 283) has its own generator and StatusEventArgs.
    /// Only what the export calls is here; the plug-in's menu entry (its IRenreRio) is not in
    /// the part's files.
    /// </summary>
    public class EvsaDexGenerator
    {
        public delegate void ChangedEventHandler(object sender, StatusEventArgs e);
        public event ChangedEventHandler Changed;

        /// <summary>
        /// Reports count of totalCount done, with a status line. With no listener on Changed
        /// nothing is shown.
        /// </summary>
        public void Fire(int count, int totalCount, string status)
        {
            ChangedEventHandler changed = Changed;
            if (changed != null)
            {
                changed(this, new StatusEventArgs(count, totalCount, status));
            }
        }
    }

    /// <summary>
    /// Progress as count of totalCount, plus a status line.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        public int count;
        public int totalCount;
        public string status;

        public StatusEventArgs(int count, int totalCount, string status)
        {
            this.count = count;
            this.totalCount = totalCount;
            this.status = status;
        }
    }
}
