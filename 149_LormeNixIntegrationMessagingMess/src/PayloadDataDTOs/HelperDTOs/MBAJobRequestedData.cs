/*
 * Requested job data: reference, number, production Id and selected batches. The batch list starts
 * empty rather than null, so callers can add to it without a null check.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs.HelperDTOs
{
    public class MBAJobRequestedData
    {
        public  String MBAJobReference { get; set; } = string.Empty;

        public String MBAJobNumber { get; set; } = string.Empty;
        

        public long ProductionId { get; set; } = 0;
        public List<MBABatchData> SelectedBatchList { get; set; } = new List<MBABatchData>();
    }
}
