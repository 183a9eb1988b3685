/*
 * Manages shared image categories, which form a tree through ParentId, for loading, lookup and
 * data transfer. A category whose ParentId is empty or equals its own Id counts as a root. Loading
 * attaches each category's parent object and then localizes it. The transaction manager's custom
 * functions do creation, the root lookup, the delete check and the name check. The data-transfer
 * overrides walk the parent links to find children, root items and dependencies, to remap parents,
 * and to sort category changes so that parents are saved before their children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Helpers;

namespace LormeNix.Reporting.BusinessManagers.ImageLibrary
{
    public class SharedImageCategoryManagerBC : BaseParentManagerBC<SharedImageCategory, SharedImageCategoryManagerBC>
    {
        /// <summary>
        /// Shared instance state: while RealizationDeferrer holds it true, Realize returns true
        /// without resolving parents or localizing.
        /// </summary>
        private bool _deferRealization;

        /// <summary>
        /// Realizes the specified entity by resolving its parent category and localizing it.
        /// </summary>
        /// <param name="entity">The entity to realize.</param>
        /// <returns>
        /// Boolean value indicating whether the realization was successful.
        /// </returns>
        protected override bool Realize( SharedImageCategory entity )
        {
            // Used by LoadSharedImageCategoryHierarchy so that items loaded by GetAllItems are not
            // realized one by one during the load; they are realized afterwards in a separate
            // pass.
            if( _deferRealization )
            {
                return true;
            }

            // Self-parented and parentless categories are roots and get no ParentCategory, so they
            // only get localized.
            if( entity.ParentId != Guid.Empty && entity.ParentId != entity.Id )
            {
                // A missing parent fails realization; the caller then decides whether to drop the
                // entity.
                var parentRealized = Get( entity.ParentId );
                if( parentRealized == null )
                {
                    return false;
                }

                entity.ParentCategory = parentRealized;
            }

            EntityTranslationHelper.LocalizeEntity( entity );

            return true;
        }

        /// <summary>
        /// Does the same as Realize but looks up the parent with GetEntityBypassingCache on the
        /// manager registered in ManagerBCMapper. It ignores the deferral flag.
        /// </summary>
        protected override bool RealizeBypassingCache( SharedImageCategory entity )
        {
            var parentId = entity.ParentId;
            if( parentId != Guid.Empty && parentId != entity.Id )
            {
                var parent = ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, SharedImageCategory>().GetEntityBypassingCache( parentId );
                if( parent == null )
                {
                    return false;
                }

                entity.ParentCategory = parent;
            }

            EntityTranslationHelper.LocalizeEntity( entity );

            return true;
        }

        /// <summary>
        /// Hands creation under the given parent to the CreateEntityByParent custom function. The
        /// result is not localized here, unlike GetRootCategory.
        /// </summary>
        public static SharedImageCategory CreateCategory( SharedImageCategory parentCategory )
        {
            var result = TransactionManager.DefaultInstance.ExecuteCustomFunction( SharedImageCategoryBC.CustomFunction.CreateEntityByParent, typeof( SharedImageCategory ), parentCategory ) as SharedImageCategory;
            return result;
        }

        public static SharedImageCategory GetRootCategory()
        {
            return GetRootCategory( TransactionManager.DefaultInstance );
        }

        /// <summary>
        /// Returns null when transactionManager is null or the custom function yields no category;
        /// otherwise the root is localized before it is returned.
        /// </summary>
        public static SharedImageCategory GetRootCategory( TransactionManager transactionManager )
        {
            if( transactionManager != null )
            {
                var result = transactionManager.ExecuteCustomFunction( SharedImageCategoryBC.CustomFunction.GetRootCategory, typeof( SharedImageCategory ) ) as SharedImageCategory;
                if( result != null )
                {
                    EntityTranslationHelper.LocalizeEntity( result );
                    return result;
                }
            }

            return null;
        }

        public static bool CanDelete( SharedImageCategory category )
        {
            var result = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SharedImageCategoryBC.CustomFunction.CanDelete, typeof( SharedImageCategory ), category );

            return ( bool )result;
        }

        /// <summary>
        /// The transactionManager must be non-null, because it is dereferenced directly.
        /// </summary>
        public static bool IsNameUnique( TransactionManager transactionManager, SharedImageCategory category )
        {
            var result = transactionManager.ExecuteCustomFunction(
                SharedImageCategoryBC.CustomFunction.IsNameUnique, typeof( SharedImageCategory ), category );

            return ( bool )result;
        }

        /// <summary>
        /// Returns a clone of the stored category, so setting ParentCategory does not touch the
        /// instance that transactionManager.Get returned; the parent itself is not cloned. A
        /// missing parent leaves ParentCategory unset, and the result is not localized.
        /// </summary>
        public static SharedImageCategory FindEntity( TransactionManager transactionManager, Guid entityId, Guid parentId, Type parentType )
        {
            var entity = transactionManager.Get( typeof( SharedImageCategory ), entityId ) as SharedImageCategory;
            if( entity != null )
            {
                var resultClone = entity.Clone() as SharedImageCategory;

                if( resultClone.ParentId != Guid.Empty )
                {
                    var parent = transactionManager.Get( typeof( SharedImageCategory ), resultClone.ParentId ) as SharedImageCategory;
                    if( parent != null )
                    {
                        resultClone.ParentCategory = parent;
                    }
                }

                return resultClone;
            }

            return null;
        }

        /// <summary>
        /// Null is never a root. Both an empty ParentId and a ParentId equal to the category's own
        /// Id mark a root.
        /// </summary>
        public static bool IsRootCategory( SharedImageCategory category )
        {
            return category != null && ( category.ParentId == Guid.Empty || category.ParentId == category.Id );
        }

        /// <summary>
        /// Returns only the categories whose parent could be resolved; roots always pass the parent
        /// check.
        /// </summary>
        public IList<SharedImageCategory> LoadSharedImageCategoryHierarchy()
        {
            var categoryList = new List<SharedImageCategory>();
            IList result;
            // Dispose clears the flag even if GetAllItems throws, so later Realize calls are not
            // left deferred.
            using( new RealizationDeferrer( this ) )
            {
                result = GetAllItems( null, Guid.Empty );
            }

            foreach( var resultObj in result )
            {
                var category = resultObj as SharedImageCategory;
                if (category == null) continue;
                // This call runs with deferral off, so here the parent lookup and localization
                // actually happen.
                if( Realize( category ) )
                {
                    categoryList.Add( category );
                }
                else
                {
                    // An unrealizable category is evicted from the cache so that it is not served
                    // later without its parent.
                    Cache.Remove( category.Id );
                }
            }

            return categoryList;
        }


        /// <summary>
        /// A new set is built on each read; differences in these two fields are not treated as
        /// changes.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get { return new HashSet<string> { "_sequence", "_isActive" }; }
        }

        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            return IsNameUnique(transactionManager, entity as SharedImageCategory);
        }

        /// <summary>
        /// Returns direct subcategories first, then the images filed directly under the category. A
        /// root contributes only its images, because child categories are collected only for
        /// non-root categories. It returns an empty list when the entity is not a category or
        /// availableEntities is null.
        /// </summary>
        public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            var dependentEntities = new List<IDataMoverIntegration>();

            var category = entity as SharedImageCategory;
            if (category != null && availableEntities != null)
            {
                if (!IsRootCategory(category))
                {
                    List<SharedImageCategory> imageCategories;
                    if (availableEntities.TryFindTransferEntities<SharedImageCategory>(out imageCategories))
                    {
                        foreach (var imageCategory in imageCategories)
                        {
                            if (imageCategory.ParentId == category.Id)
                            {
                                dependentEntities.Add(imageCategory);
                            }
                        }
                    }
                }                
               
                List<SharedImage> images;
                if (availableEntities.TryFindTransferEntities<SharedImage>(out images))
                {
                    foreach (var image in images)
                    {
                        if (image.SharedImageCategoryId == category.Id)
                        {
                            dependentEntities.Add(image);
                        }
                    }
                }
            }
            return dependentEntities;
        }

        /// <summary>
        /// For images and then subcategories that GetIdsByParent lists under this category, it
        /// records the changes from the current entity to null, that is, its removal. Children
        /// found in entitiesToIgnore are skipped. updatedEntity is always the input; the method
        /// returns null if transactionManager or the category is missing.
        /// </summary>
        public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
        {
            updatedEntity = entity;

            var category = entity as SharedImageCategory;
            if (transactionManager != null && category != null)
            {
                var result = new List<ChangedEntity>();
                // The order of this list sets the order of the returned changes: images before
                // subcategories.
                var dependencies = new List<Type> { typeof(SharedImage), typeof(SharedImageCategory) };

                foreach (var dependentType in dependencies)
                {
                    var entityIds = transactionManager.GetIdsByParent(dependentType, typeof(SharedImageCategory), category.Id);
                    if (entityIds != null && entityIds.Length > 0)
                    {
                        foreach (var entityId in entityIds)
                        {
                            IDataMoverIntegration transferEntity;
                            if (!entitiesToIgnore.TryFindTransferEntity(entityId, dependentType, out transferEntity))
                            {
                                var dependentInstance = transactionManager.Get(dependentType, entityId);
                                if (dependentInstance != null)
                                {
                                    result.AddRange(ManagerBCHelper.GetChanges((BaseEntity)dependentInstance, null, CacheFactory.GetCache(dependentInstance.GetType())));
                                }
                            }
                        }
                    }
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Loads all categories and links each non-root to its parent object when that parent is in
        /// the same set.
        /// </summary>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            var retrievedEntities = new List<IDataMoverIntegration>();

            var result = transactionManager.GetAllItems(typeof(SharedImageCategory));
            if (result != null && result.Count > 0)
            {
                var resultImageCategories = new Dictionary<Guid, SharedImageCategory>();
                foreach(var r in result)
                {
                    var category = r as SharedImageCategory;
                    if(category != null)
                    {
                        // Dictionary.Add throws on a repeated key, so the loaded set must hold
                        // each Id only once.
                        resultImageCategories.Add(category.Id, category);
                    }
                }

                // Parents are linked only after the whole dictionary is built, so the order of
                // items in the source does not matter.
                foreach (var category in resultImageCategories.Values)
                {
                    SharedImageCategory parentCategory;
                    if (!IsRootCategory(category) && resultImageCategories.TryGetValue(category.ParentId, out parentCategory))
                    {
                        category.ParentCategory = parentCategory;
                    }

                    retrievedEntities.Add(category);
                }
            }

            return retrievedEntities;
        }

        /// <summary>
        /// Takes only the first root found, plus the categories directly under it; the root is
        /// never added twice. Deeper levels are left out. With no root, or null input, the list is
        /// empty.
        /// </summary>
        public override List<IDataMoverIntegration> DefineRootItems(IEnumerable<IDataMoverIntegration> availableItems)
        {
            var result = new List<IDataMoverIntegration>();

            if (availableItems != null)
            {
                SharedImageCategory categoryRoot = null;
                foreach (var availableItem in availableItems)
                {
                    var category = availableItem as SharedImageCategory;
                    if (IsRootCategory(category))
                    {
                        categoryRoot = category;
                        result.Add(categoryRoot);
                        break;
                    }
                }

                if (categoryRoot != null)
                {
                    foreach (var availableItem in availableItems)
                    {
                        var category = availableItem as SharedImageCategory;
                        if (category != null && category.ParentId == categoryRoot.Id && category.Id != categoryRoot.Id)
                        {
                            result.Add(category);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new category under the target id from the source's fields and passes a default
        /// SqlBinary for that argument. ParentId is copied unchanged; UpdateReferences is the
        /// method that maps it to the target's ids.
        /// </summary>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            var category = copyEntity as SharedImageCategory;
            if(category != null)
            {
                return new SharedImageCategory(id, category.Name, category.Description, category.ParentId, category.BlockId, default(SqlBinary), category.IsUserDefined,
                    category.IsActive);
            }

            return null;
        }

        /// <summary>
        /// Rewrites ParentId only when the mapping has an associated entity for the old parent id;
        /// otherwise the parent reference stays as it was.
        /// </summary>
        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            var category = entity as SharedImageCategory;
            IDataMoverIntegration association;
            if(category != null && entityMapping != null 
                && entityMapping.TryFindAssociatedEntity(category.ParentId, out association))
            {
                category.ParentId = association.EntityId;
            }
        }

        /// <summary>
        /// Returns an association with the parent only when the category is not a root and its
        /// parent is among availableEntities; otherwise it returns null.
        /// </summary>
        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            var category = entity as SharedImageCategory;
            IDataMoverIntegration transferEntity;

            if (category != null && !IsRootCategory(category) && availableEntities.TryFindTransferEntity(
                category.ParentId, typeof(SharedImageCategory), out transferEntity))
            {
                var associations = new EntityAssociations(entity);
                associations.AddAssociation(transferEntity);
                return associations;
            }

            return null;

        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            var category = entity as SharedImageCategory;
            displayNameFormat = category != null ? category.EntityDisplayName : string.Empty;
            parameters = null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            return TransferProviderType.System;
        }

        /// <summary>
        /// Hides only categories with an empty ParentId; a self-parented root still passes this
        /// check.
        /// </summary>
        public override bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities)
        {
            var category = entity as SharedImageCategory;
            return category != null && category.ParentId != Guid.Empty;
        }

        /// <summary>
        /// Only category changes are indexed, keyed by the new entity's Id, and the first change
        /// wins for a repeated Id. The comparer walks ancestry only through this index, so parents
        /// outside the change set count as ends of the chain.
        /// </summary>
        public override void SortDataTransferChanges(List<TransferItemChange> changes)
        {
            var imageCategories = new Dictionary<Guid, SharedImageCategory>();
            foreach (var change in changes)
            {
                if (change == null || change.ItemType != typeof(SharedImageCategory))
                    continue;

                var category = change.NewEntity as SharedImageCategory;
                if (category != null && !imageCategories.ContainsKey(category.Id))
                {
                    imageCategories.Add(category.Id, category);
                }
            }
            var comparer = new SharedImageCategoryComparer(imageCategories);
            // List.Sort is not stable, so changes that compare equal, such as two non-category
            // changes, may be reordered.
            changes.Sort(comparer);
        }

        /// <summary>
        /// Scoped switch for the owning manager's deferral flag: the constructor sets it and
        /// Dispose clears it. It does not restore a previous value, so a nested use also clears it
        /// on exit.
        /// </summary>
        private class RealizationDeferrer : IDisposable
        {
            private SharedImageCategoryManagerBC _deferringManager;

            internal RealizationDeferrer( SharedImageCategoryManagerBC deferringManager )
            {
                _deferringManager = deferringManager;
                _deferringManager._deferRealization = true;
            }

            public void Dispose()
            {
                _deferringManager._deferRealization = false;
            }
        }

        private class SharedImageCategoryComparer : IComparer<TransferItemChange>
        {
            private Dictionary<Guid, SharedImageCategory> _imageCategories;

            internal SharedImageCategoryComparer(Dictionary<Guid, SharedImageCategory> imageCategories)
            {
                _imageCategories = imageCategories;
            }

            /// <summary>
            /// Changes that are not categories sort before all categories. Between two categories,
            /// an ancestor sorts before its descendant, so a parent folder is saved before any
            /// child that points to it; unrelated categories are ordered by their depth in the
            /// transferred tree.
            /// </summary>
            public int Compare(TransferItemChange lhs, TransferItemChange rhs)
            {
                var lhsCategory = lhs?.NewEntity as SharedImageCategory;
                var rhsCategory = rhs?.NewEntity as SharedImageCategory;

                if (lhsCategory != null && rhsCategory != null)
                {
                    // Example with R as root, A under R and B under A: Compare(B, A) finds A among
                    // B's ancestors and returns 1, so A sorts first. Two siblings under A both
                    // have depth 2 and compare as 0.
                    if (IsAncestorOf(lhsCategory, rhsCategory))
                        return -1;

                    if (IsAncestorOf(rhsCategory, lhsCategory))
                        return 1;

                    return Depth(lhsCategory).CompareTo(Depth(rhsCategory));
                }

                // Only rhs is a category here, so the non-category lhs goes first.
                if (rhsCategory != null)
                    return -1;

                if (lhsCategory != null)
                    return 1;

                return 0;
            }

            /// <summary>
            /// Walks up from second through the indexed parents until it reaches a root or a parent
            /// that is not in the index. Second itself is never compared with first, so a category
            /// is not its own ancestor.
            /// </summary>
            private bool IsAncestorOf(SharedImageCategory first, SharedImageCategory second)
            {
                SharedImageCategory parentCategory;
                while (!IsRootCategory(second) && _imageCategories.TryGetValue(second.ParentId, out parentCategory))
                {
                    if (parentCategory.Id == first.Id)
                    {
                        return true;
                    }

                    second = parentCategory;
                }
                return false;
            }

            /// <summary>
            /// Counts the parent steps found in the index: a root is 0, and so is a category whose
            /// parent is not among the transferred changes, which puts it beside the roots.
            /// </summary>
            private int Depth(SharedImageCategory category)
            {
                var depth = 0;
                SharedImageCategory parentCategory;
                while (!IsRootCategory(category) && _imageCategories.TryGetValue(category.ParentId, out parentCategory))
                {
                    depth++;
                    category = parentCategory;
                }
                return depth;
            }
        }
    }
}
