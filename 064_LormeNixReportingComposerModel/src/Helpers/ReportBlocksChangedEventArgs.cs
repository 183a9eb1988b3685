using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Tells which report block categories and which report blocks have changed.
    /// </summary>
    public class ReportBlocksChangedEventArgs : EventArgs
    {
        public ReportBlocksChangedEventArgs(List<Guid> changedCategoryIds, List<Guid> changedBlockIds)
        {
            ChangedCategoryIds = changedCategoryIds ?? new List<Guid>();
            ChangedBlockIds = changedBlockIds ?? new List<Guid>();
        }

        public List<Guid> ChangedCategoryIds { get; private set; }

        public List<Guid> ChangedBlockIds { get; private set; }
    }
}
