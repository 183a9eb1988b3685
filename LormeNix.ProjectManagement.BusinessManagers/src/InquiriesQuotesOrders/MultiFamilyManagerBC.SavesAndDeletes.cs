using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The phase saves and deletes the projects screens (part 182) make from the selected entity or
    /// a planner node's entity, which they hold as a <see cref="BaseEntity"/>.
    /// </summary>
    public partial interface IMultiFamilyPhaseManagerBC
    {
        List<BrokenRule> Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

        List<BrokenRule> Delete(BaseEntity entity);
    }

    /// <summary>
    /// The level saves and deletes the projects screens (part 182) make from the selected entity or
    /// a planner node's entity, which they hold as a <see cref="BaseEntity"/>.
    /// </summary>
    public partial interface IMultiFamilyLevelManagerBC
    {
        List<BrokenRule> Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

        List<BrokenRule> Delete(BaseEntity entity);
    }

    public partial class MultiFamilyPhaseManagerBC
    {
        /// <summary>
        /// Saves the phase with its history records; the entity must be a <see cref="MultiFamilyPhase"/>.
        /// </summary>
        public List<BrokenRule> Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            return AsRoot().Update(AsPhase(entity), historyRecords);
        }

        /// <summary>
        /// Deletes the phase; the entity must be a <see cref="MultiFamilyPhase"/>.
        /// </summary>
        public List<BrokenRule> Delete(BaseEntity entity)
        {
            return AsRoot().Delete(AsPhase(entity));
        }

        // The root manager's own save and delete (called through it, since this class's overloads
        // for a BaseEntity would otherwise take the call back).
        private RootEntityManagerBC<MultiFamilyPhase, MultiFamilyPhaseManagerBC> AsRoot()
        {
            return this;
        }

        private static MultiFamilyPhase AsPhase(BaseEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return entity as MultiFamilyPhase
                ?? throw new ArgumentException($"A {entity.GetType().Name} is not a multi family phase.", nameof(entity));
        }
    }

    public partial class MultiFamilyLevelManagerBC
    {
        /// <summary>
        /// Saves the level with its history records; the entity must be a <see cref="MultiFamilyLevel"/>.
        /// </summary>
        public List<BrokenRule> Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            return AsRoot().Update(AsLevel(entity), historyRecords);
        }

        /// <summary>
        /// Deletes the level; the entity must be a <see cref="MultiFamilyLevel"/>.
        /// </summary>
        public List<BrokenRule> Delete(BaseEntity entity)
        {
            return AsRoot().Delete(AsLevel(entity));
        }

        // The root manager's own save and delete (called through it, since this class's overloads
        // for a BaseEntity would otherwise take the call back).
        private RootEntityManagerBC<MultiFamilyLevel, MultiFamilyLevelManagerBC> AsRoot()
        {
            return this;
        }

        private static MultiFamilyLevel AsLevel(BaseEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return entity as MultiFamilyLevel
                ?? throw new ArgumentException($"A {entity.GetType().Name} is not a multi family level.", nameof(entity));
        }
    }
}
