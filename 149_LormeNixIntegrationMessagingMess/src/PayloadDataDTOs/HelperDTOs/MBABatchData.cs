/*
 * A batch entry for job requests. JSON fields that are absent keep their defaults of zero and an
 * empty string.
 */
namespace LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs.HelperDTOs
{
   public class MBABatchData
    {
        public long BatchId { get; set; } = 0;
        public string BatchName { get; set; } = string.Empty;
        public int TrussesQuantity { get; set; } = 0;
    }
}
