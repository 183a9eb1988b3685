using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Derives from EventArgs so it can travel as an event payload. All properties are get-only and
    /// set once in the constructor, so a handler cannot replace a selection.
    /// </summary>
    public sealed class SealsDownloadArgs : EventArgs
    {
        /// <summary>
        /// Instantiates an instance of <see cref="SealsDownloadArgs"/>. 
        /// </summary>
        /// <param name="orderTransactions">Order transactions.</param>
        /// <param name="downloadSealGroupType">Download seal group type, <see cref="DownloadSealGroupType" />.</param>
        /// <param name="selectedSentDateTimes">Sent date times.</param>
        /// <param name="selectedTrackingNumbers">Tracking numbers.</param>
        /// <param name="selectedReferenceNumbers">Reference numbers.</param>
        /// <param name="selectedItemNames">Item names.</param>
        public SealsDownloadArgs(IReadOnlyCollection<OrderTransaction> orderTransactions,
                                 DownloadSealGroupType downloadSealGroupType,
                                 IReadOnlyCollection<DateTime> selectedSentDateTimes,
                                 IReadOnlyCollection<string> selectedTrackingNumbers,
                                 IReadOnlyCollection<string> selectedReferenceNumbers,
                                 IReadOnlyCollection<string> selectedItemNames)
        {
            // The constructor keeps each collection reference as passed, without copying or
            // checking for null. A caller that later changes the underlying list will change what
            // a handler sees, and a null argument surfaces only when a handler reads that
            // property.
            OrderTransaction = orderTransactions;
            // The group type is kept alongside the selections unchanged. Nothing here checks that
            // it matches which selection collections are filled.
            DownloadType = downloadSealGroupType;
            SentDateTimes = selectedSentDateTimes;
            TrackingNumbers = selectedTrackingNumbers;
            ReferenceNumbers = selectedReferenceNumbers;
            ItemNames = selectedItemNames;
        }

        /// <summary>
        /// Gets order transactions.
        /// </summary>
        public IReadOnlyCollection<OrderTransaction> OrderTransaction { get; }

        /// <summary>
        /// Gets download seal group type, <see cref="DownloadSealGroupType" />.
        /// </summary>
        public DownloadSealGroupType DownloadType { get; }

        /// <summary>
        /// Gets sent date times.
        /// </summary>
        public IReadOnlyCollection<DateTime> SentDateTimes { get; }

        /// <summary>
        /// Gets tracking numbers.
        /// </summary>
        public IReadOnlyCollection<string> TrackingNumbers { get; }

        /// <summary>
        /// Gets reference numbers.
        /// </summary>
        public IReadOnlyCollection<string> ReferenceNumbers { get; }

        /// <summary>
        /// Gets item names.
        /// </summary>
        public IReadOnlyCollection<string> ItemNames { get; }
    }
}
