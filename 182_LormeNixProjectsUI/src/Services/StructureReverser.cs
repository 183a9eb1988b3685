/*
 * Reverses a structure by working through its top-level delivery and production groups. Each group
 * is locked and deep-copied with its cached entry; then every group is reversed and saved, the
 * locks are released, and the structure's IsReversed flag is flipped. If any lock cannot be taken,
 * the locks already held are released, an error is shown, and no group is reversed. An exception
 * while reversing or saving still releases the locks but skips the flag toggle.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Projects.UI.Services
{
    public class StructureReverser : IStructureReverser
    {
        private readonly IGroupReverser _groupReverser;
        private readonly IGroupManagerBC _groupManagerBC;
        /// <summary>
        /// Supplies the StructureGroup cache used in the deep copy made under each group's lock.
        /// </summary>
        private readonly IEntityCacheFactory _entityCacheFactory;

        public StructureReverser(IGroupReverser groupReverser, IGroupManagerBC groupManagerBC, 
            IEntityCacheFactory entityCacheFactory)
        {
            _groupReverser = groupReverser;
            _groupManagerBC = groupManagerBC;
            _entityCacheFactory = entityCacheFactory;
        }

        public void ReverseStructure(Structure structure)
        {
            var entityLocks = new List<EntityLock>();
            var success = true;
            // Lock all top level groups.
            var groupCache = _entityCacheFactory.GetCache<StructureGroup>();
            // Only delivery and production groups are locked and reversed; other group types in
            // Groups are left unchanged.
            foreach (var group in structure.Groups.Where(g => g is StructureDeliveryGroup || g is StructureProductionGroup))
            {
                // With expectException false, a failed lock is detected through LockResult rather
                // than handled as an exception here.
                var entityLock = LockHelper.LockEntity(group.Id, expectException:false);
                if (entityLock.LockResult == LockResult.FailToGetLock)
                {
                    // Releases only the earlier locks, since the failed one was never added. The
                    // break stops locking further groups.
                    entityLocks.ForEach(LockHelper.UnlockEntity);
                    success = false;
                    MessageBoxEx.ShowErrorMessage(Resource.ReverseStructure_CannotLockGroup);
                    break;
                }
                // Runs only once the lock is held, so a group that cannot be locked is never
                // deep-copied.
                ManagerBCHelper.DeepCopy(groupCache.GetValue(group.Id), group, groupCache);
                entityLocks.Add(entityLock);
            }

            // True only when every top-level group was locked, so the reversal never runs on a
            // partly locked structure.
            if (success)
            {
                // With the top-level groups locked, process the groups to reverse.
                try
                {
                    // Uses the same filter as the locking loop, so each group reversed here is one
                    // that was locked above.
                    foreach (var group in structure.Groups.Where(g => g is StructureDeliveryGroup || g is StructureProductionGroup))
                    {
                        _groupReverser.ReverseStructureGroup(group);
                        // Each group is saved right after it is reversed. A failure in a later group
                        // leaves earlier groups saved; the locks are released in any case.
                        _groupManagerBC.SaveStructureGroup(group, null, group.ParentId, group.GroupContainerDbId, null, Enumerable.Empty<HistoryRecord>(), out _, out _);
                    }
                }
                finally
                {
                    // Runs on success or on exception. After an exception the toggle below is
                    // skipped because the exception propagates.
                    entityLocks.ForEach(LockHelper.UnlockEntity);
                }
                // Toggle the IsReversed property.
                structure.IsReversed = !structure.IsReversed;
            }
        }
    }
}
