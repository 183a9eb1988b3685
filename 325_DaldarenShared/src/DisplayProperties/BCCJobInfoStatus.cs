// The attachment status of a job's TalmeRa properties as part 020's file commands update it after
// the job's cloud ids change (written from their callers; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    public static class BCCJobInfoPropertiesStatus
    {
        /// <summary>
        /// Sets the job's attachment status from its attachment ids: attached only while the job
        /// has both its file's and its material list's attachment on the service (once the ids are
        /// cleared, the next upload attaches the material list to the ticket again).
        /// </summary>
        public static void UpdateStatus(this IBCCJobInfoProperties properties, string attachmentID, string materialListAttachmentID)
        {
            properties.ContainedProperties.DesignTicketAttatchmentStatus =
                !string.IsNullOrEmpty(attachmentID) && !string.IsNullOrEmpty(materialListAttachmentID);
        }
    }
}
