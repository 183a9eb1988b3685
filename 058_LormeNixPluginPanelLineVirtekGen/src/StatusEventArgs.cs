/*
 * Carries a progress count, total count and status text as public fields for the Changed event.
 */
using System;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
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
