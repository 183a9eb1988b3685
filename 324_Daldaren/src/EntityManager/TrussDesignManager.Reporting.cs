using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    // What part 186's truss report asks of the truss design manager before it draws a truss whose
    // labels it does not size itself: written from that caller and the design data cache.
    public partial class TrussDesignManager
    {
        /// <summary>
        /// Has the truss's design entities (its members, details and the plate labels drawn with
        /// them) made afresh from its design the next time it is drawn, so a report drawn with the
        /// truss's own label sizes shows the design's current plate labels. The job is not marked
        /// changed (a report only looks). Nothing happens without a truss or its design data cache.
        /// </summary>
        public static void AlterPlateLabelStringsForReporting(ITrussProfile truss)
        {
            if (truss == null || truss.DesignDataCache == null)
            {
                return;
            }
            truss.DesignDataCache.AddResetDesignEntityNotification(truss);
        }
    }
}
