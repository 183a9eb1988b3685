using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// The plan name and orientation of one structure of a tract.
    /// </summary>
    [Serializable]
    public class PlanInformation
    {
        public PlanInformation(string planName, long? orientationId)
        {
            PlanName = planName;
            OrientationId = orientationId;
        }

        public string PlanName { get; }

        public long? OrientationId { get; }
    }
}
