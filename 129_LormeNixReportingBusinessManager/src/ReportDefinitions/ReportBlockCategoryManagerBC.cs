/*
 * Loads, caches and edits report block categories, and takes part in data transfer for them.
 * Entities read through a TransactionManager are realized by attaching their shared image, report
 * block members and translations. GetAllItems merges freshly read rows with the cached map, using
 * timestamps and a relation summary of child counts. Several internal methods build ChangedEntity
 * lists for removing blocks or importing categories without changing cached entities. The
 * IDataMover overrides list items for transfer, resolve contained blocks and shared image
 * dependencies, remap references, strip content and merge member lists.
 */
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.RawDataAccess.ReportDefinitions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Contains all methods for handling the <see cref="ReportBlockCategory"/> entity.
    /// </summary>
    public class ReportBlockCategoryManagerBC : BaseParentManagerBC<ReportBlockCategory, ReportBlockCategoryManagerBC>
    {
        #region Private Methods

        /// <summary>
        /// Realizes the passed entity.
        /// </summary>
        /// <param name="entity"> The entity to use</param>
        /// <returns><c>true</c> if the entity was successfully realized; 
        /// <c>false</c> if the entity could not be realized</returns>
        protected override bool Realize(ReportBlockCategory entity)
        {
            // A lookup happens only for a set, non-empty SharedImageId. When the image cannot be
            // found the whole realization fails, and GetAllItems then drops the category from the
            // cache map.
            if (entity.SharedImageId.HasValue && entity.SharedImageId != Guid.Empty)
            {
                SharedImageManagerBC sharedImageManager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                SharedImage sharedImage = sharedImageManager.Get(entity.SharedImageId.Value, null);
                if (sharedImage == null)
                {
                    return false;
                }
                else
                {
                    entity.SharedImage = sharedImage;
                }
            }
            // Clearing first means the member list is rebuilt from the relation data rather than
            // merged with what the entity already held. Forced re-realization in GetAllItems
            // relies on this.
            entity.ReportBlocks.Clear();
            ManyToManyRelationManagerBC.RealizeAssociateChildrenInEntity(entity, entity.ReportBlocks);
            // Localization runs last, after the image and the block members are attached.
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        /// <summary>
        /// Follows the same steps as Realize, except that the shared image is read with
        /// GetEntityBypassingCache instead of the cached Get.
        /// </summary>
        protected override bool RealizeBypassingCache(ReportBlockCategory entity)
        {
            if (entity.SharedImageId.HasValue && entity.SharedImageId != Guid.Empty)
            {
                SharedImageManagerBC sharedImageManager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                SharedImage sharedImage = sharedImageManager.GetEntityBypassingCache(entity.SharedImageId.Value);
                if (sharedImage == null)
                {
                    return false;
                }
                else
                {
                    entity.SharedImage = sharedImage;
                }
            }
            ManyToManyRelationManagerBC.RealizeAssociateChildrenInEntity(entity, entity.ReportBlocks);
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        #endregion Private Methods

        #region <Public Methods>/<Const>

        /// <summary>
        /// Gets all the report block categories.
        /// </summary>
        /// <returns>An <see cref="IList"/> containing all report block categories.</returns>
        public IList GetAllItems()
        {
            TransactionManager transactionManager = TransactionManager.DefaultInstance;
            // Reads every stored category; these are new instances that are compared against
            // cached ones below.
            var results = transactionManager.GetAllItems(typeof(ReportBlockCategory), null, default, null);
            // Maps a category Id to its stored child-relation summary. This lets membership
            // changes be detected even when the category's own timestamp has not moved.
            IDictionary<Guid, ChildEntityVersion> childVersions = transactionManager
                .ExecuteCustomFunction<IDictionary<Guid, ChildEntityVersion>, ReportBlockCategory>(ReportBlockCategoryBC.CustomFunction.GetRelationSummary);
            var categories = new List<ReportBlockCategory>(results.Count);
            // Blocks are keyed by Id so that a block belonging to several categories is passed to
            // ResynchEntities only once.
            var blocks = new Dictionary<Guid, ReportBlock>();
            for (int i = 0; i < results.Count; i++)
            {
                ReportBlockCategory category = (ReportBlockCategory)results[i];
                ReportBlockCategory existing = Lookup(category.Id);
                if (existing == null)
                {
                    // A new category goes into the map before Realize and is removed again if
                    // Realize fails. A category whose image is missing is therefore neither
                    // returned nor left cached.
                    AddToMap(category);
                    if (Realize(category))
                    {
                        categories.Add(category);
                    }
                    else
                    {
                        RemoveFromMap(category);
                    }
                    // Newly cached categories skip the block collection below, so their blocks are
                    // not part of the resync.
                    continue;
                }
                else
                {
                    // Only a strictly newer stored timestamp refreshes the entity, and the cached
                    // instance is always what gets returned. For example, with cached T1 and
                    // loaded T2 later than T1, the loaded copy is realized and deep-copied into
                    // the cached one. If that Realize fails, the cached entity is returned
                    // unchanged.
                    if (existing.TimeStamp.CompareTo(category.TimeStamp) < 0)
                    {
                        if (Realize(category))
                        {
                            // Update existing entity with the newer data
                            ManagerBCHelper.DeepCopy(category, existing, Cache);
                        }
                    }
                    else
                    {
                        // With an unchanged timestamp the block membership can still differ; a
                        // count mismatch against the stored child list, or a non-empty list with no
                        // child record, forces a reload of the members.
                        bool forceRealize = false;
                        ChildEntityVersion childVersion;
                        // Example: the cache holds 3 blocks and the summary says 4, so a reload is
                        // forced. With no summary entry, 2 cached blocks force a reload, while 0
                        // cached blocks do not.
                        if (childVersions.TryGetValue(existing.Id, out childVersion))
                        {
                            if (existing.ReportBlocks.Count != childVersion.ChildCount)
                            {
                                forceRealize = true;
                            }
                        }
                        else
                        {
                            forceRealize = existing.ReportBlocks.Count != 0;
                        }
                        if (forceRealize)
                        {
                            // The result is ignored. Realize clears ReportBlocks and refills it
                            // from the stored relations.
                            Realize(existing);
                        }
                    }
                    categories.Add(existing);
                    foreach (ReportBlock block in existing.ReportBlocks)
                    {
                        blocks[block.Id] = block;
                    }
                }
            }
            // Only blocks of categories that were already cached are collected here for the
            // resync.
            ReportingEntityHelper.ResynchEntities(null, blocks.Values, null);
            return categories;
        }

        /// <summary>
        /// Gets all of the report block categories that contain the
        /// specified report block.
        /// </summary>
        /// <param name="reportBlock">The report block to search for.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> containing the results.</returns>
        public IEnumerable<ReportBlockCategory> GetCategoriesByReportBlock(ReportBlock reportBlock)
        {
            // A null block yields null rather than an empty list.
            if (reportBlock == null)
            {
                return null;
            }
            List<ReportBlockCategory> categories = new List<ReportBlockCategory>();
            // Walks the categories under an empty parent through the cached Get. Membership is
            // therefore judged from realized, cached entities.
            IList<Guid> ids = GetIdsByParent(null, Guid.Empty, false);
            foreach (Guid id in ids)
            {
                ReportBlockCategory category = Get(id, null);
                EntityCollection<ReportBlock> blocks = category.ReportBlocks;
                foreach (ReportBlock block in blocks)
                {
                    if (block.Id == reportBlock.Id)
                    {
                        categories.Add(category);
                        // Stopping at the first match adds each category at most once.
                        break;
                    }
                }
            }
            return categories;
        }

        /// <summary>
        /// Transaction-scoped counterpart that reads membership straight from the relation table
        /// for each category. Returns null when either argument is null.
        /// </summary>
        public IList<Guid> GetCategoriesIdByReportBlock(ReportBlock reportBlock, TransactionManager transactionManager)
        {
            if (reportBlock == null || transactionManager == null)
            {
                return null;
            }
            List<Guid> categoriesId = new List<Guid>();
            IList<Guid> ids = transactionManager.GetIdsByParent(typeof(ReportBlockCategory), null, Guid.Empty, null);
            foreach (Guid id in ids)
            {
                Guid[] blocksId = ReportBlockIdsByCategoryId(transactionManager, id);
                if (blocksId != null && blocksId.Contains(reportBlock.Id))
                {
                    categoriesId.Add(id);
                }
            }
            return categoriesId;
        }

        internal List<ChangedEntity> GetChangesToRemoveReportBlock(ReportBlock reportBlock)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();
            // Produces one removed-relation change per category that currently contains the block.
            IEnumerable<ReportBlockCategory> categories = GetCategoriesByReportBlock(reportBlock);
            foreach (ReportBlockCategory category in categories)
            {
                changes.Add(ManyToManyRelationManagerBC.CreateRemovedChange(category, reportBlock));
            }
            return changes;
        }

        /// <summary>
        /// For each category, the first matching block triggers a clone, and the loop then edits
        /// the clone's list so the cached entity stays unchanged. The index advances only when
        /// nothing was removed. Example: members [A,B,C] with blockIds {B}: A is kept and i becomes
        /// 1; B matches, the clone is made and B removed, giving [A,C]; C is checked at i=1. The
        /// changes come from diffing the original against the clone. Categories with no match
        /// contribute nothing.
        /// </summary>
        internal List<ChangedEntity> GetChangesToRemoveReportBlocks(HashSet<Guid> blockIds)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();
            IList<Guid> ids = GetIdsByParent(null, Guid.Empty, false);
            foreach (Guid id in ids)
            {
                ReportBlockCategory reportBlockCategory = Get(id, null);
                ReportBlockCategory reportBlockCategoryClone = null;
                EntityCollection<ReportBlock> blocks = reportBlockCategory.ReportBlocks;
                for (int i = 0; i < blocks.Count;)
                {
                    ReportBlock block = blocks[i];
                    if (blockIds.Contains(block.Id))
                    {
                        if (reportBlockCategoryClone == null)
                        {
                            reportBlockCategoryClone = reportBlockCategory.Clone() as ReportBlockCategory;
                            blocks = reportBlockCategoryClone.ReportBlocks;
                        }
                        blocks.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
                if (reportBlockCategoryClone != null)
                {
                    changes.AddRange(ManagerBCHelper.GetChanges(reportBlockCategory, reportBlockCategoryClone, Cache));
                }
            }
            return changes;
        }

        internal IEnumerable<ChangedEntity> ImportCategories(ICollection<ReportBlockCategory> categories)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();
            foreach (var category in categories)
            {
                var oldCategory = Get(category.Id, null);
                // Each imported category is diffed against the version currently returned by Get
                // for the same Id.
                changes.AddRange(ManagerBCHelper.GetChanges(oldCategory, category, Cache));
            }
            return changes;
        }

        /// <summary>
        /// Appends blocks without duplicates, with the Id set seeded from the existing members. An
        /// empty input changes nothing and skips the manager lookup. The stored instance of a block
        /// is preferred, and the passed block is used only when Get finds none.
        /// </summary>
        internal static void AppendBlocksToCategory(ReportBlockCategory category, ICollection<ReportBlock> blocks)
        {
            if (blocks.Count > 0)
            {
                HashSet<Guid> ids = new HashSet<Guid>();
                EntityCollection<ReportBlock> categoryCollection = category.ReportBlocks;
                foreach (ReportBlock block in categoryCollection)
                {
                    ids.Add(block.Id);
                }
                ReportBlockManagerBC reportBlockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
                foreach (ReportBlock block in blocks)
                {
                    ReportBlock dbBlock = reportBlockManager.Get(block.Id, null);
                    // Membership is tested against the stored block's Id when one exists, and the
                    // stored instance is the one added.
                    ReportBlock cachedBlock = dbBlock ?? block;

                    if (!ids.Contains(cachedBlock.Id))
                    {
                        categoryCollection.Add(cachedBlock);
                        ids.Add(cachedBlock.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the category's shared image, if it resolves, with the archive context. A
        /// category without an image adds nothing.
        /// </summary>
        internal static void FindPackageDependancies(ReportBlockCategory category, ArchiveContext context)
        {
            EntityAssociations deps = FindDependencies(category, null);
            if (deps != null)
            {
                IEnumerable<IDataMoverIntegration> sharedImages = deps.RetrieveAssociationsByType(typeof(SharedImage));
                if (sharedImages != null)
                {
                    foreach (SharedImage sharedImage in sharedImages)
                    {
                        context.AddSharedImage(category, sharedImage);
                    }
                }
            }
        }

        /// <summary>
        /// The relation is identified by the AssociateChildrenAttribute on the _reportBlocks field
        /// of ReportBlockCategory. Returns null for a null manager or an empty category Id.
        /// </summary>
        public Guid[] ReportBlockIdsByCategoryId(TransactionManager transactionManager, Guid categoryId)
        {
            if (transactionManager != null && categoryId != Guid.Empty)
            {
                IEnumerable<Guid> blocksId = transactionManager
                    .ExecuteCustomFunction<IEnumerable<Guid>, ManyToManyRelation>(ManyToManyRelationBC.CustomFunction.GetManyToManyEntityByContainerId,
                        new object[] { categoryId, ReflectionHelper.GetCustomAttribute<AssociateChildrenAttribute>(typeof(ReportBlockCategory), "_reportBlocks") });
                // The cast requires the custom function to yield an array; any other IEnumerable
                // would throw InvalidCastException.
                return (Guid[])blocksId;
            }
            return null;
        }

        /// <summary>
        /// Returns associations only when a shared image is found, with that image as the single
        /// association; otherwise it returns null. The image is looked up among availableEntities,
        /// with the category's attached SharedImage also passed to the lookup.
        /// </summary>
        private static EntityAssociations FindDependencies(ReportBlockCategory category, DataTransferEntities availableEntities)
        {
            if (category != null)
            {
                if (category.SharedImageId.HasValue)
                {
                    IDataMoverIntegration sharedImage = ReportingEntityHelper.FindAvailableEntity(category.SharedImageId.Value, typeof(SharedImage), availableEntities, category.SharedImage);
                    if (sharedImage != null)
                    {
                        EntityAssociations entityAssociations = new EntityAssociations(category);
                        entityAssociations.AddAssociation(sharedImage);
                        return entityAssociations;
                    }
                }
            }
            return null;
        }
        #endregion <Public Methods>/<Const>

        #region IDataMover implementation

        /// <inheritdoc />
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get
            {
                // A new set is built on every call. Differences in the active flag, sequence or
                // scheme category relations are not counted when entities are compared.
                return new HashSet<string>
                {
                    "_isActive",
                    "_sequence",
                    "_schemeCategoryRelations"
                };
            }
        }

        /// <inheritdoc />
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            // False when the manager or entity is null; otherwise the store's IsNameUnique
            // function decides.
            return transactionManager != null && entity != null && (bool)transactionManager.ExecuteCustomFunction(ReportBlockCategoryBC.CustomFunction.IsNameUnique, typeof(ReportBlockCategory), new object[] { entity });
        }

        /// <inheritdoc />
        public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Returns only the member blocks that are present among the transfer entities. Returns
            // null when the entity is not a category, has no block list, or no available entities
            // are given.
            if (entity is ReportBlockCategory reportBlockCategory && reportBlockCategory.ReportBlocks != null && availableEntities != null)
            {
                List<IDataMoverIntegration> containedEntities = new List<IDataMoverIntegration>();
                foreach (ReportBlock reportBlock in reportBlockCategory.ReportBlocks)
                {
                    IDataMoverIntegration containedEntity;
                    if (availableEntities.TryFindTransferEntity(reportBlock.Id, typeof(ReportBlock), out containedEntity))
                    {
                        containedEntities.Add(containedEntity);
                    }
                }
                return containedEntities;
            }
            return null;
        }

        /// <inheritdoc />
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            // Each category's member list is rebuilt from the relation table. Transfer instances
            // from availableEntities are preferred over stored blocks, and Ids with no block found
            // are dropped.
            List<IDataMoverIntegration> result = new List<IDataMoverIntegration>();
            if (transactionManager != null)
            {
                var categories = transactionManager.GetAllItems(typeof(ReportBlockCategory), null, default, null);
                if (categories != null)
                {
                    foreach (object item in categories)
                    {
                        if (item is ReportBlockCategory category)
                        {
                            category.ReportBlocks.Clear();
                            Guid[] blockIds = ReportBlockIdsByCategoryId(transactionManager, category.Id);
                            if (blockIds != null)
                            {
                                foreach (Guid blockId in blockIds)
                                {
                                    ReportBlock reportBlock;
                                    if (!availableEntities.TryFindTransferEntity(blockId, out reportBlock))
                                    {
                                        reportBlock = transactionManager.Get(typeof(ReportBlock), blockId) as ReportBlock;
                                    }
                                    if (reportBlock != null)
                                    {
                                        category.ReportBlocks.Add(reportBlock);
                                    }
                                }
                            }
                            result.Add(category);
                        }
                    }
                }
            }
            return result;
        }

        /// <inheritdoc />
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            // The new sequence places the copy after every stored category. Example: stored
            // sequences 2, 5 and 7 with a copy sequence of 3 give 7+3+1=11; an empty store gives
            // the copy's sequence plus 1. The clone takes the new Id and the source entity is left
            // unchanged.
            if (copyEntity is ReportBlockCategory reportBlockCategory)
            {
                int maxSequence = 0;
                foreach (ReportBlockCategory category in transactionManager.GetAllItems(typeof(ReportBlockCategory), null, default, null))
                {
                    maxSequence = Math.Max(maxSequence, category.Sequence);
                }
                maxSequence += reportBlockCategory.Sequence + 1;

                ReportBlockCategory clone = reportBlockCategory.Clone() as ReportBlockCategory;
                clone.Id = id;
                clone.Sequence = maxSequence;
                return clone;
            }
            return null;
        }

        /// <inheritdoc />
        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            // Only a format string is produced; there are never any parameters.
            displayNameFormat = entity is ReportBlockCategory reportBlockCategory ? reportBlockCategory.EntityDisplayName : string.Empty;
            parameters = null;
        }

        /// <inheritdoc />
        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            if (entity is ReportBlockCategory reportBlockCategory)
            {
                // i tracks the shrinking count and j steps back after each removal so the shifted
                // element is still checked. Example: [A,B,C] with available {A,C}: B is removed at
                // j=1, j returns to 1 and i drops to 2, then C is checked. A null
                // availableEntityIds keeps every block.
                for (int i = reportBlockCategory.ReportBlocks.Count, j = 0; j < i; j++)
                {
                    ReportBlock reportBlock = reportBlockCategory.ReportBlocks[j];
                    if (availableEntityIds != null && !availableEntityIds.Contains(reportBlock.Id))
                    {
                        reportBlockCategory.ReportBlocks.RemoveAt(j);
                        j--;
                        i--;
                    }
                }
                // With a mapping, the shared image Id and each member block are replaced by their
                // mapped counterparts. Unmapped items keep their current values.
                if (entityMapping != null)
                {
                    if (reportBlockCategory.SharedImageId.HasValue)
                    {
                        if (entityMapping.TryFindAssociatedEntity(reportBlockCategory.SharedImageId.Value, out IDataMoverIntegration sharedImage))
                        {
                            reportBlockCategory.SharedImageId = sharedImage.EntityId;
                        }
                    }
                    for (int i = reportBlockCategory.ReportBlocks.Count, j = 0; j < i; j++)
                    {
                        ReportBlock reportBlock = reportBlockCategory.ReportBlocks[j];
                        if (entityMapping.TryFindAssociatedEntity(reportBlock.Id, out IDataMoverIntegration updatedReportBlock))
                        {
                            ReportBlock updatedReportBlockTyped = updatedReportBlock as ReportBlock;
                            reportBlockCategory.ReportBlocks[j] = updatedReportBlockTyped;
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            return entity is ReportBlockCategory reportBlockCategory ? FindDependencies(reportBlockCategory, availableEntities) : null;
        }

        /// <inheritdoc />
        public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
        {
            // Works on a clone, removing every block that is not listed in entitiesToIgnore. A
            // block that the store shows only in this category also gets changes that detach it
            // everywhere and diff it against null. Blocks shared with other categories are only
            // detached from the clone.
            if (entity is ReportBlockCategory reportBlockCategory && transactionManager != null)
            {
                List<ChangedEntity> changes = new List<ChangedEntity>();
                ReportBlockCategory updatedReportBlockCategory = reportBlockCategory.Clone() as ReportBlockCategory;
                updatedEntity = updatedReportBlockCategory;
                int iterations = updatedReportBlockCategory.ReportBlocks.Count;
                // The block cache is used for the block's own diff, separate from this manager's
                // Cache.
                EntityCache<ReportBlock> blockCache = CacheFactory.GetCache<ReportBlock>();
                for (int i = 0; i < iterations; i++)
                {
                    ReportBlock updatedReportBlock = updatedReportBlockCategory.ReportBlocks[i];
                    if (updatedReportBlock != null && !entitiesToIgnore.TryFindTransferEntity(updatedReportBlock.Id, typeof(ReportBlock), out var _))
                    {
                        IList<Guid> reportBlockCategoryIds = GetCategoriesIdByReportBlock(updatedReportBlock, transactionManager);
                        if (reportBlockCategoryIds != null && reportBlockCategoryIds.Count == 1 && reportBlockCategoryIds[0] == updatedReportBlockCategory.Id)
                        {
                            changes.AddRange(GetChangesToRemoveReportBlock(updatedReportBlock));
                            changes.AddRange(ManagerBCHelper.GetChanges(updatedReportBlock, null, blockCache));
                        }
                        // The same in-place removal pattern as UpdateReferences: step back and
                        // shrink the bound so the shifted element is not skipped.
                        updatedReportBlockCategory.ReportBlocks.RemoveAt(i);
                        i--;
                        iterations--;
                    }
                }
                return changes;
            }
            // For a non-category or a null manager, the entity is handed back unchanged and no
            // change list is returned.
            updatedEntity = entity;
            return null;
        }

        /// <inheritdoc />
        public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
        {
            // Performs a union: merging blocks whose Id is missing from the updating category are
            // appended, and nothing is removed. Returns false unless both entities are categories.
            if (mergeEntity is ReportBlockCategory mergingReportBlockCategory && updateEntity is ReportBlockCategory updatingReportBlockCategory)
            {
                if (mergingReportBlockCategory.ReportBlocks != null)
                {
                    IDictionary<Guid, ReportBlock> updatingReportBlocks = ReportingEntityHelper.IndexEntitiesById(updatingReportBlockCategory.ReportBlocks);
                    foreach (ReportBlock mergingReportBlock in mergingReportBlockCategory.ReportBlocks)
                    {
                        if (!updatingReportBlocks.TryGetValue(mergingReportBlock.Id, out var _))
                        {
                            updatingReportBlockCategory.ReportBlocks.Add(mergingReportBlock);
                        }
                    }
                }
                if (copyTimeStamp)
                {
                    updatingReportBlockCategory.TimeStamp = mergingReportBlockCategory.TimeStamp;
                }

                return true;
            }
            return false;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // The same provider type is returned for every entity.
            return TransferProviderType.System;
        }

        #endregion IDataMover implementation
    }
}
