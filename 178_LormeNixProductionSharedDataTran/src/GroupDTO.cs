/*
 * Plain data transfer object with settable properties and no logic, carrying one group's identity,
 * delivery dates, job and source details, items, bundle layout and export-set position.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class GroupDTO
    {
        public long GroupId { get; set; }
        public string GroupReference { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// Nullable, so an unset date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? RequestedDeliveryDate { get; set; }
        public DateTime? ScheduledDeliveryDate { get; set; }
        public string JobNumber { get; set; }
        public string JobName { get; set; }
        public string JobFilesPath { get; set; }
        public string AssemblyWorkStationName { get; set; }
        public string CuttingSchemeName { get; set; }
        public SenderApplication Application { get; set; }
        public string ModelSoftware { get; set; }
        public string GroupDTOSource { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public List<ItemDTO> Items { get; set; } = new List<ItemDTO>();
        public string BundleName { get; set; }
        public int BundleSequence { get; set; }
        public float BundleWeight { get; set; }
        /// <summary>
        /// Unlike Items, this has no initializer and is null until assigned.
        /// </summary>
        public List<BundleRowDTO> BundleRows { get; set; }
        public string ExportSetId { get; set; }
        public int ExportSetSequenceNumber { get; set; }
    }
}
