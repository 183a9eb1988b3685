using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;

// The job's handling of a pasted truss, which no part declares: written from its caller (part 088's
// framing set paste, for each truss pasted with the set).
namespace Daldaren.ServiceManager.Truss
{
    /// <summary>
    /// What the job does with a truss that was pasted: the copy carries its source's group
    /// memberships, which the job's truss grouping has not given it.
    /// </summary>
    public static class TrussObjectCopyPasteUtility
    {
        /// <summary>
        /// Keeps, of the pasted truss's production, delivery and option groups, only those of the
        /// job's truss groupings that hold the truss itself; the option groups go into a list of
        /// the truss's own (the copy shared its source's list).
        /// </summary>
        public static void HandleTrussObjectPaste(IJob job, IBasicTruss truss)
        {
            if (job == null || truss == null)
                return;

            List<ITrussGroupEntity> jobGroups = new List<ITrussGroupEntity>();
            if (job.TrussGroupingContainer != null)
                CollectGroups(job.TrussGroupingContainer.Entities, jobGroups);

            truss.ParentProductionTrussGroup = HoldsTruss(truss.ParentProductionTrussGroup, jobGroups, truss) ? truss.ParentProductionTrussGroup : null;
            truss.ParentDeliveryTrussGroup = HoldsTruss(truss.ParentDeliveryTrussGroup, jobGroups, truss) ? truss.ParentDeliveryTrussGroup : null;

            IList<IOptionTrussGroup> optionGroups = truss.ParentOptionTrussGroups;
            truss.ParentOptionTrussGroups = optionGroups == null
                ? new List<IOptionTrussGroup>()
                : optionGroups.Where(group => HoldsTruss(group, jobGroups, truss)).ToList();
        }

        /// <summary>
        /// Whether the group is one of the job's and lists the truss.
        /// </summary>
        private static bool HoldsTruss(ITrussGroupEntity group, List<ITrussGroupEntity> jobGroups, IBasicTruss truss)
        {
            return group != null && jobGroups.Contains(group) && group.ContainedTrusses != null && group.ContainedTrusses.Contains(truss);
        }

        /// <summary>
        /// The truss groups under the entities, however deep the groupings nest them.
        /// </summary>
        private static void CollectGroups(IEnumerable<IEntity> entities, List<ITrussGroupEntity> groups)
        {
            if (entities == null)
                return;
            foreach (IEntity entity in entities)
            {
                if (entity is ITrussGroupEntity group)
                    groups.Add(group);
                if (entity is IEntityParent parent)
                    CollectGroups(parent.Entities, groups);
            }
        }
    }
}
