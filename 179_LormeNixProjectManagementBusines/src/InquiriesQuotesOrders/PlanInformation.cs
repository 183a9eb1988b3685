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

        /// <summary>A plan with no orientation (a structure with no plan of its own).</summary>
        public PlanInformation(string planName)
            : this(planName, null)
        {
        }

        /// <summary>
        /// The database id of the plan's orientation definition (the Orientation_Id the plan is
        /// read with), under the name the tract release screens (part 182) read.
        /// </summary>
        public long? OrientationDefinitionId => OrientationId;
    }
}
