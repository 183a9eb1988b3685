/*
 * Sends production job data and tracking data to an external system. Each call returns a sequence
 * of bools.
 */
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalProductionJobProcessingAPI
    {
        IEnumerable<bool> CreateOrUpdateProductionJob(IEnumerable<GroupData> jobData);
        IEnumerable<bool> SetProductionJobTrackingData(IEnumerable<TrackingData> trackingData);
    }
}
