using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The one store of report block metadata: each block is loaded once and shared by every
    /// instance of it, and refreshed when the block is reported changed.
    /// </summary>
    public class ReportBlockCache
    {
        private static readonly ReportBlockCache _instance = new ReportBlockCache();

        private readonly Dictionary<Guid, BlockMetadata> _blocks = new Dictionary<Guid, BlockMetadata>();

        public static ReportBlockCache Instance => _instance;

        public event EventHandler<ReportBlocksChangedEventArgs> ReportBlocksChanged;

        /// <summary>
        /// The metadata of the block, loaded on first use.
        /// </summary>
        public BlockMetadata Get(Guid reportBlockId)
        {
            BlockMetadata metadata;
            lock (_blocks)
            {
                if (!_blocks.TryGetValue(reportBlockId, out metadata))
                {
                    metadata = new BlockMetadata(reportBlockId);
                    _blocks.Add(reportBlockId, metadata);
                }
            }
            return metadata;
        }

        /// <summary>
        /// Reloads the changed blocks that are held, then tells the listeners.
        /// </summary>
        public void FireReportBlocksChanged(object sender, ReportBlocksChangedEventArgs e)
        {
            foreach (Guid blockId in e.ChangedBlockIds)
            {
                BlockMetadata metadata;
                lock (_blocks)
                {
                    _blocks.TryGetValue(blockId, out metadata);
                }
                if (metadata != null)
                {
                    metadata.Refresh();
                }
            }

            ReportBlocksChanged?.Invoke(sender, e);
        }
    }
}
