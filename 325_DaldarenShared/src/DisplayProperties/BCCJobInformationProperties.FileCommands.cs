using LormeNix.TalmeRa.WebIntegration;

// What part 020's save and Save As do with a job's TalmeRa (BC CONNECT) properties (written from
// their callers; no part declares them).
namespace Daldaren.Shared.DisplayProperties
{
    public partial class BCCJobInformationProperties
    {
        /// <summary>
        /// After the job (of the name) was uploaded, posts its design service ticket as the job's
        /// properties now hold it (status, priority, notes changed in the job) to the service, and
        /// keeps the ticket the service gives back. False, with nothing changed, when there is no
        /// service, the job belongs to no location or has no ticket, or the post failed.
        /// </summary>
        public bool PushModifedTalmeRaProperties(string jobName)
        {
            IBCCIntegrationService service = LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService;
            if (service == null || string.IsNullOrEmpty(jobName) || LocationId < 0 || DesignServiceTicket == null)
            {
                return false;
            }

            IDesignServiceTicketData posted = service.PostDesignServiceTicket(DesignServiceTicket);
            if (posted == null)
            {
                return false;
            }

            DesignServiceTicket = posted;
            return true;
        }
    }

    public static class BCCJobInfoPropertiesClear
    {
        /// <summary>
        /// Removes the job's TalmeRa data (a job saved under a new name without the TalmeRa
        /// structure licence): no location, project, builder, dealer, ticket or attachment is left.
        /// </summary>
        public static void ClearTalmeRaData(this IBCCJobInfoProperties properties)
        {
            if (properties?.ContainedProperties == null)
            {
                return;
            }

            properties.ContainedProperties.InitializeDefaultValues();
            properties.DesignServiceTicket = null;
        }
    }
}
