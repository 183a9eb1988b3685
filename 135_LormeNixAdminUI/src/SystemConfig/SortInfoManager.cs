using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Sorting;
using EntityCache = LormeNix.Infrastructure.Entity.EntityCacheFactory;

namespace LormeNix.Admin.UI.SystemConfig
{
	/// <summary>
	/// This class is responsible for all of the project and structure sort info related
	/// methods.
	/// </summary>
    public class SortInfoManager : ISortInfoManager
    {
        #region Fields

        private readonly ITreeLabelHelper _treeLabelHelper;
        #endregion

        #region "Constructors"

        public SortInfoManager(ITreeLabelHelper treeLabelHelper)
        {
            _treeLabelHelper = treeLabelHelper;
        }
        #endregion
        #region "Public Methods"

        /// <summary>
        /// This method creates the initial collection of sortInfo for the 
        /// specified project object.
        /// </summary>
        /// <param name="project">The project that owns the sortInfo collection.</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>Returns the populated sortInfo collection.</returns>
        public IEnumerable<SortInfo> GetSortInfoForProject(Project project, bool includeItemsAndSets)
        {
            return GetSortInfoForProject(project, true, includeItemsAndSets);
        }

        /// <summary>
        /// Gets all of the sortInfo for the specified project id.
        /// </summary>
        /// <param name="projectdbId">The project database id.</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>Returns the populated sortInfo collection.</returns>
        public IEnumerable<SortInfo> GetSortInfoForProject(long projectdbId, bool includeItemsAndSets)
        {
            var sortInfoCollection = SortInfoManagerBC.GetSortInfoForProject(projectdbId, includeItemsAndSets);
            RealizeSetSortInfos(sortInfoCollection);
            return sortInfoCollection;
        }

        /// <summary>
        /// Gets the sort info for immediate children of the specified type of the specified parent.
        /// </summary>
        /// <param name="parentDbId">The project database id.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <param name="childType">Type of the child where child is immediate child of parent.</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>returns a sortInfo list for the specified child.</returns>
        public IEnumerable<SortInfo> GetSortInfoForChildrenOfEntity(long parentDbId, Type parentType, Type childType,
            bool includeItemsAndSets)
        {
            var sortInfoCollection = SortInfoManagerBC.GetSortInfoForChildrenOfEntity(parentDbId, parentType, childType, includeItemsAndSets);
            RealizeSetSortInfos(sortInfoCollection);
            return sortInfoCollection;
        }

        /// <summary>
        /// Saves the sort info.
        /// </summary>
        /// <param name="sortInfo">The sort info.</param>
        public IList<BrokenRule> SaveSortInfo(IEnumerable<SortInfo> sortInfo)
        {
            return SortInfoManagerBC.SaveSortInfo(sortInfo);
        }

        /// <summary>
        /// Deletes the sort info.
        /// </summary>
        /// <param name="sortInfo">Collection of sort info.</param>
        public IList<BrokenRule> DeleteSortInfo(IEnumerable<SortInfo> sortInfo)
        {
            return SortInfoManagerBC.DeleteSortInfo(sortInfo);
        }

        /// <summary>
        /// This method sorts all of the entities that are immediate children of the project 
        /// and all of the entities that are descendants of the project.
        /// </summary>
        /// <param name="project">The project that the entities are a part of.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>Returns the collection of sort infos.</returns>
        public IEnumerable<SortInfo> SortProjectEntities(Project project, SortType sortType, bool includeItemsAndSets)
        {
            // doSort is false here, so the missing entries are created but not sorted or saved at
            // this point. The sort and save happen once below, instead of twice.
            var sortInfoCollection = GetSortInfoForProject(project, false, includeItemsAndSets);

            // When project is null, an empty collection is returned and nothing is saved.
            if (project != null)
            {
                // perform the hierarchical sort.
                SortChildEntities(project.Id, sortType, sortInfoCollection.ToLookup(x => x.ParentId), true);

                // save the sort order
                SaveSortInfo(sortInfoCollection);
            }

            return sortInfoCollection;
        }

        /// <summary>
        /// This method is used to sort the immediate children of the specified parent.
        /// </summary>
        /// <param name="parentId">The parent that owns the sortInfo.</param>
        /// <param name="parentDbId">The parent database id.</param>
        /// <param name="parentType">Type of the parent whose children we are sorting.</param>
        /// <param name="childType">Type of the children.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>Returns the collection of sort infos.</returns>
        public IEnumerable<SortInfo> SortChildrenOfParentEntity(Guid parentId, long parentDbId, Type parentType, Type childType,
            SortType sortType, bool includeItemsAndSets)
        {
            var sortInfoCollection = GetSortInfoForChildrenOfEntity(parentDbId, parentType, childType, includeItemsAndSets);

            // perform the hierarchical sort.
            SortChildEntities(parentId, sortType, sortInfoCollection.ToLookup(x => x.ParentId, x => x), false);

            // save the sort order
            SaveSortInfo(sortInfoCollection);

            return sortInfoCollection;
        }

        /// <summary>
        /// This method creates the sortInfo for the current item and all its children, if the parent isn't null 
        /// the method will also update the parents sortInfo to properly reflect its children.
        /// </summary>
        /// <param name="entities">The entities to create the sortInfo objects for.</param>
        /// <param name="parentId">The parent id of the entity.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="entityType"></param>
        /// <param name="parentType"></param>
        /// <param name="projectDbId"></param>
        /// <param name="parentDbId"></param>
        /// <param name="isModelImportOrSync">does this structure creation come from an import or sync</param>
        /// <param name="includeItemsAndSets">flag to indicate if we only want item and sets or everythinng</param>
        /// <returns>Returns the collection of sortInfo.</returns>
        public IEnumerable<SortInfo> CreateSortInfo(Guid projectId, IEnumerable<BaseEntity> entities, Guid parentId, SortType sortType,
            Type entityType, Type parentType, long projectDbId, long parentDbId, bool isModelImportOrSync, bool includeItemsAndSets)
        {
            var sortInfoCollection = new List<SortInfo>();

            // create the sortInfo for the entities.
            sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, entities, sortType, entityType, projectDbId));

            // Entries that are already saved for the parent's children are merged only for
            // transactions and structures, or when the call is not an import or sync. Otherwise
            // only the entries built above are sorted and saved.
            if (entityType == typeof(OrderTransaction) ||
                entityType == typeof(Structure) ||
                !isModelImportOrSync)
            {
                var childType = entityType;

                // in the face of a group being passed in, we need to get the real type from its first item.
                if (childType == typeof(Group) &&
                    entities.Any())
                {
                    childType = ((Group)entities.First()).GetType();
                }

                // create the initial collection of sortinfo for the project.
                foreach (var childSortInfo in GetSortInfoForChildrenOfEntity(parentDbId, parentType, childType, includeItemsAndSets))
                {
                    // If the top-level child sortInfo has the same Id as one we have already added above, then the one
                    // we have already added will be for the same item but with a different child type, so the one
                    // added above is the one we want--it will contain the correct children.
                    if (!sortInfoCollection.Exists(si => si.OwnerId == childSortInfo.OwnerId))
                    {
                        sortInfoCollection.Add(childSortInfo);
                    }
                }
            }

            RealizeSetSortInfos(sortInfoCollection);

            // perform the hierarchical sort.
            return SortChildrenOfParentEntity(parentId, sortType, sortInfoCollection);
        }
        #endregion

        #region "Private Methods"

        private void RealizeSetSortInfos(IEnumerable<SortInfo> sortInfoCollection)
        {
            // Set entries get their SetType filled in from the selection list id, so this must run
            // on every collection that comes back from storage or is built here.
            foreach (var sortInfo in sortInfoCollection.Where(si => si is SetSortInfo)
                                                       .Cast<SetSortInfo>())
            {
                sortInfo.SetType = SystemSelectionListIdToTypeMapper.Map(sortInfo.ApplicationSelectionListId);
            }
        }

        /// <summary>
        /// This method sorts the child collection of the specified parent entity,
        /// if necessary, it will also sort the children of those child collections.
        /// </summary>
        /// <param name="parentId">The parent id of the collection of sortInfo that we want to sort.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="sortInfoCollection">The collection of sortInfo that holds the child collection that needs to be sorted.</param>
        /// <param name="sortChildCollections">flag to indicate if we are sorting lists of lists</param>
        private void SortChildEntities(Guid parentId, SortType sortType, ILookup<Guid, SortInfo> sortInfoCollection, bool sortChildCollections)
        {
            // An ILookup returns an empty sequence for a missing key, so a parent with no children
            // ends the recursion here instead of throwing.
            var listOfSortInfo = sortInfoCollection[parentId].ToList();
            if (listOfSortInfo.Any())
            {
                PerformSort(sortType, listOfSortInfo); 

                // if the collection is hierarchical, sort the children collections as needed.
                if (sortChildCollections)
                {
                    foreach (var sortInfo in listOfSortInfo)
                    {
                        // Each child's OwnerId is used as the next parent key, so the recursion
                        // walks down the tree one level at a time. Every level is sorted on its
                        // own; siblings are never compared with nodes that have a different
                        // parent.
                        SortChildEntities(sortInfo.OwnerId, sortType, sortInfoCollection, sortChildCollections);
                    }
                }
            }
        }
        
        /// <summary>
        /// This method performs the actual sorting of the child collections.
        /// </summary>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="sortInfoCollection">The sort info collection.</param>
        private void PerformSort(SortType sortType, List<SortInfo> sortInfoCollection)
        {
            // If the parent of this level is in the Package cache, the requested sort type is
            // overridden with SortType.Unit. First() is only reached when the list is not empty,
            // because SortChildEntities checks Any before calling this method.
            if (EntityCache.Instance.GetCache<Package>().GetValue(sortInfoCollection.First().ParentId) != null)
            {
                sortType = SortType.Unit;
            }
            sortInfoCollection.Sort(new SortInfoComparer(sortType, _treeLabelHelper));

            var count = sortInfoCollection.Count;

            // SortOrder is rewritten as the 0-based position after the sort. For example, three
            // siblings end up with 0, 1 and 2, whatever values they held before.
            for (var i = 0; i < count; i++)
            {
                sortInfoCollection[i].SortOrder = i;
            }
        }

        /// <summary>
        /// This method creates the sortInfo for the entity and its children.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="entities">The collection of entities.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="projectDbId"></param>
        /// <returns>Returns the collection of sortInfo objects that were created.</returns>
        private IEnumerable<SortInfo> CreateSortInfoForEntityAndChildren(Guid projectId, IEnumerable<BaseEntity> entities, SortType sortType, Type entityType,
            long projectDbId)
        {
            var sortInfoCollection = new List<SortInfo>();

            if (entityType == typeof(OrderTransaction))
            {
                foreach (var ot in entities.Cast<OrderTransaction>())
                {
                    // A transaction whose ProjectDbId differs from projectDbId is skipped together
                    // with all of its children.
                    if (ot.ProjectDbId == projectDbId)
                    {
                        sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(ot, SortOwnerType.OrderTransaction, projectId, projectDbId));
                        sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, ot.Structures.ToArray(),
                                                                                       sortType,
                                                                                       typeof(Structure), projectDbId));
                        sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, ot.InvoiceGroups.ToArray(),
                                                                                       sortType,
                                                                                       typeof(Group), projectDbId));
                        sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, ot.SupplierGroups.ToArray(),
                                                                                       sortType,
                                                                                       typeof(Group), projectDbId));
                    }
                }
            }
            else if (entityType == typeof(Structure))
            {
                var projectDb = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                                               .Get(projectId, projectDbId, false);
                var manager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                var alreadyHasSortInfo = false;
                foreach (var str in entities.Cast<Structure>())
                {
                    // The manager sets alreadyHasSortInfo anew for each structure.
                    var ot = manager.GetClonedOrderTransaction(str.TransactionsDbId, out alreadyHasSortInfo,
                                                               Guid.Empty, true, true, true);
                    var allChildrenWhichHaveBeenSortedDbIds = new List<long>();
                    // This list is the same for every structure, because it depends only on the
                    // project. It is still rebuilt on each pass of the loop.
                    var historicTransactionsDbIds =
                        manager.GetHistoricTransactionIdsByProjects_Id(projectDb.DatabaseId.Value);
                    allChildrenWhichHaveBeenSortedDbIds.AddRange(historicTransactionsDbIds.Distinct());

                    // A structure whose transaction is not one of the project's current
                    // transactions is kept only when its transaction's parent is one of the
                    // project's historic transactions. Otherwise it is skipped with all of its
                    // children.
                    if (!projectDb.OrderTransactions.Any(obj => obj.DatabaseId == str.TransactionsDbId))
                    {
                        if (!ot.ParentTransactionDbId.HasValue)
                        {
                            continue;
                        }
                        else if (!allChildrenWhichHaveBeenSortedDbIds.Contains(ot.ParentTransactionDbId.Value))
                        {
                            continue;
                        }
                    }

                    sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(str, SortOwnerType.Structure, projectId, projectDbId));
                    sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, str.Sets.ToArray(),
                                                                                   sortType, typeof(Set), projectDbId));
                    sortInfoCollection.AddRange(CreateSortInfoForItems(projectId, str.Items, sortType, projectDbId));
                    sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, str.DeliveryGroups.ToArray(),
                                                                                   sortType,
                            typeof(Group), projectDbId));
                    sortInfoCollection.AddRange(
                        CreateSortInfoForEntityAndChildren(projectId, str.StructureBandingPacks.ToArray(),
                                                           sortType, typeof(Group), projectDbId));
                }
            }
            else if (entityType == typeof(Set))
            {
                foreach (var set in entities.OfType<Set>())
                {
                    sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(set, SortOwnerType.Set, projectId, projectDbId));
                    sortInfoCollection.AddRange(CreateSortInfoForEntityAndChildren(projectId, set.SubSets.ToArray(),
                                                                                   sortType, typeof(Set), projectDbId));
                    sortInfoCollection.AddRange(CreateSortInfoForItems(projectId, set.Items, sortType, projectDbId));
                }
            }
            else if (entityType == typeof(Item))
            {
                sortInfoCollection.AddRange(CreateSortInfoForItems(projectId, entities.Cast<Item>(), sortType, projectDbId));
            }
            else if (entityType == typeof(Group))
            {
                foreach (var group in entities.Cast<Group>())
                {
                    // Value throws when the group type has no mapping in GetSortOwnerType.
                    sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(group, GetSortOwnerType(group).Value, projectId, projectDbId));
                    // Only structure banding pack groups get entries for their contents, and only
                    // for the members that are BandingPack. Other group types get an entry for the
                    // group itself and nothing more.
                    if (group.GroupType == GroupType.StructureBandingPack &&
                        group.GroupItems.Count > 0)
                    {
                        var bandingPacks = group.GroupItems.OfType<BandingPack>();
                        // OfType never returns null, so the Any check is the only test here that
                        // can fail.
                        if (bandingPacks != null &&
                            bandingPacks.Any())
                        {
                            foreach (BandingPack bp in bandingPacks)
                            {
                                sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(bp, GetSortOwnerType(bp).Value,
                                                                                      projectId, projectDbId));
                            }
                        }
                    }
                }
            }
            return sortInfoCollection;
        }
        
        /// <summary>
        /// This method creates the sortInfo for the specified items.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="items">The collection of items that we need to create sortInfo for.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="projectDbId"></param>
        /// <returns>Returns the collection of sortInfo objects that were created.</returns>
        private IEnumerable<SortInfo> CreateSortInfoForItems(Guid projectId, IEnumerable<Item> items, SortType sortType, long projectDbId)
        {
            var sortInfoCollection = new List<SortInfo>();

            foreach (var item in items)
            {
                sortInfoCollection.Add(SortInfoFactory.CreateSortInfo(item, GetSortOwnerType(item), projectId, projectDbId));
            }

            return sortInfoCollection;
        }

        /// <summary>
        /// This method gets the sort owner type for the specified item.
        /// </summary>
        /// <param name="item">The item that we need the owner type for.</param>
        /// <returns>Returns the sort owner type.</returns>
        private SortOwnerType GetSortOwnerType(Item item)
        {
            if (item is IndividualItem)
            {
                return SortOwnerType.Item;
            }
            if (item is ComponentItem)
            {
                return SortOwnerType.ComponentItem;
            }
            if (item is CompositeItem)
            {
                return SortOwnerType.CompositeItem;
            }
            // Any item that is not an individual, component or composite item is treated as a
            // transaction service.
            return SortOwnerType.TransactionService;
        }

        private SortOwnerType? GetSortOwnerType(Group group)
        {
            // Group types that are not listed below return null. Callers use .Value on the result,
            // so an unlisted type throws InvalidOperationException.
            SortOwnerType? type = null;

            switch (group.GroupType)
            {
                case GroupType.Delivery:
                    type = SortOwnerType.DeliveryGroup;
                    break;
                case GroupType.StructureBandingPack:
                    type = SortOwnerType.BandingPack;
                    break;
                case GroupType.Production:
                    type = SortOwnerType.ProductionGroup;
                    break;
                case GroupType.SupplierGroup:
                    type = SortOwnerType.SupplierGroup;
                    break;
                case GroupType.Invoice:
                    type = SortOwnerType.InvoiceGroup;
                    break;
                case GroupType.OrderChangePackage:
                    type = SortOwnerType.OrderChangePackage;
                    break;
                case GroupType.BandingPack:
                    type = SortOwnerType.BandingPack;
                    break;
            }

            return type;
        }

        /// <summary>
        /// This method is the wrapper that exposes the sorting capability to the UI layer and allows the sorted
        /// collection to be returned.
        /// </summary>
        /// <param name="parentId">The parent id of the collection that needs to be sorted.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="sortInfoCollection">The unsorted sortInfo.</param>
        /// <returns>Returns the sorted sortInfo.</returns>
        private IEnumerable<SortInfo> SortChildrenOfParentEntity(Guid parentId, SortType sortType, IEnumerable<SortInfo> sortInfoCollection)
        {
            SortChildEntities(parentId, sortType, sortInfoCollection.ToLookup(x => x.ParentId, x => x), true);

            // save the sort order
            SaveSortInfo(sortInfoCollection);

            return sortInfoCollection;
        }

        /// <summary>
        /// This method creates the initial collection of sortInfo for the specified project object.
        /// </summary>
        /// <param name="project">The project that owns the sortInfo collection.</param>
        /// <param name="doSort">Flag that indicates if we are to sort the collection that is created.</param>
        /// <param name="includeItemAndSets">specifies if we should include items and sets or everything</param>
        /// <returns>returns sortInfo for the project.</returns>
        private IEnumerable<SortInfo> GetSortInfoForProject(Project project, bool doSort, bool includeItemAndSets)
        {
            var sortInfoCollection = new List<SortInfo>();

            if (project != null)
            {
                // Label data is built before anything is sorted, presumably because
                // SortInfoComparer is given _treeLabelHelper and reads labels from it.
                _treeLabelHelper.CreateLabelData(project);

                // DatabaseId.Value throws when the project has not been saved yet.
                sortInfoCollection.AddRange(GetSortInfoForProject(project.DatabaseId.Value, includeItemAndSets));

                // Perform the creation and sorting of any needed sortInfo based on what's in the project.
                CreateMissingSortInfoForProject(project, sortInfoCollection, doSort);
            }

            return sortInfoCollection;
        }

        /// <summary>
        /// This method creates any missing sort info the project needs.
        /// </summary>
        /// <param name="project">The project that is to get its missing sortInfo body filled out.</param>
        /// <param name="sortInfoCollection">The sort info collection.</param>
        public void CreateMissingSortInfoForProject(Project project, List<SortInfo> sortInfoCollection = null)
        {
            // The public overload always sorts and saves. When sortInfoCollection is null, it
            // works on a new list that the caller never sees.
            CreateMissingSortInfoForProject(project, sortInfoCollection, true);
        }

        /// <summary>
        /// This method creates any missing sort info the project needs.
        /// </summary>
        /// <param name="project">The project that is to get its missing sortInfo body filled out.</param>
        /// <param name="sortInfoCollection">The sort info collection.</param>
        /// <param name="doSort">flag that indicates if we want to sort what gets created</param>
        private void CreateMissingSortInfoForProject(Project project, List<SortInfo> sortInfoCollection = null, bool doSort = false)
        {
            // Entries are unique by OwnerId, so a stored entry and a newly built one for the same
            // owner collapse into one. HashSet.Add keeps the first entry it sees, which means a
            // stored entry wins over a freshly created one and keeps its saved SortOrder.
            var sortHash = new HashSet<SortInfo>(new SortInfoOwnerComparer());

            if (sortInfoCollection == null)
            {
                // the sortInfo doesn't exist, create it so that we have something to populate.
                sortInfoCollection = new List<SortInfo>();
            }
            else
            {
                // Loading the stored entries before any new ones are built is what lets existing
                // rows survive. If this order were reversed, the factory-built entries would win
                // and the stored sort state would be lost.
                foreach (var sortInfo in sortInfoCollection)
                {
                    // store the sort info as many times as we need to for the to exist state, in case the transaction 
                    // Invoice is changed to Order etc.
                    sortHash.Add(sortInfo);
                }
                // The list is emptied and refilled from the hash, so on return it holds each owner
                // once. Stored entries whose owner no longer appears in the project are kept too,
                // because nothing removes them from the hash.
                sortInfoCollection.Clear();
            }

            // create the sortInfo for the Order Transactions
            CreateMissingSortInfoForEntityAndChildren(project.Id, project.OrderTransactions.ToArray(), project.ProjectTreeSortType,
                                                      typeof(OrderTransaction), project.DatabaseId.Value, sortHash);

            // create the sortInfo for the Project level Production Groups
            CreateMissingSortInfoForEntityAndChildren(project.Id, project.ProductionGroups.ToArray(), project.ProjectTreeSortType,
                                                      typeof(Group), project.DatabaseId.Value, sortHash);

            // create the sortInfo for the Project level delivery groups
            CreateMissingSortInfoForEntityAndChildren(project.Id, project.DeliveryGroups.ToArray(), project.ProjectTreeSortType,
                                                      typeof(Group), project.DatabaseId.Value, sortHash);

            // Enumeration order of a HashSet is not defined. The final order only comes from the
            // SortOrder values assigned when doSort is true.
            sortInfoCollection.AddRange(sortHash);

            RealizeSetSortInfos(sortInfoCollection);

            // perform the hierarchical sort.
            if (doSort)
            {
                SortChildrenOfParentEntity(project.Id, project.ProjectTreeSortType, sortInfoCollection);
            }
        }

        private void CreateMissingSortInfoForEntityAndChildren(Guid projectId, BaseEntity[] entities, SortType sortType, Type entityType,
           long projectDbId, HashSet<SortInfo> sortHash)
        {
            if (entityType == typeof(OrderTransaction))
            {
                foreach (var ot in entities.Cast<OrderTransaction>())
                {
                    sortHash.Add(SortInfoFactory.CreateSortInfo(ot, SortOwnerType.OrderTransaction, projectId, projectDbId));

                    CreateMissingSortInfoForEntityAndChildren(projectId, ot.Structures.ToArray(), sortType, typeof(Structure),
                                                              projectDbId, sortHash);

                    CreateMissingSortInfoForEntityAndChildren(projectId, ot.InvoiceGroups.ToArray(), sortType, typeof(Group),
                                                              projectDbId, sortHash);

                    CreateMissingSortInfoForEntityAndChildren(projectId, ot.SupplierGroups.ToArray(), sortType, typeof(Group),
                                                              projectDbId, sortHash);
                }
            }
            else if (entityType == typeof(Structure))
            {
                foreach (var str in entities.Cast<Structure>())
                {
                    sortHash.Add(SortInfoFactory.CreateSortInfo(str, SortOwnerType.Structure, projectId, projectDbId));

                    CreateMissingSortInfoForEntityAndChildren(projectId, str.Sets.ToArray(), sortType, typeof(Set),
                                                              projectDbId, sortHash);

                    CreateMissingSortInfoForItems(projectId, str.Items, sortType, projectDbId, sortHash);

                    // Structure-level production groups get entries here, but
                    // CreateSortInfoForEntityAndChildren does not cover them, so only this path
                    // creates their entries.
                    CreateMissingSortInfoForEntityAndChildren(projectId, str.ProductionGroups.ToArray(), sortType, typeof(Group),
                                                              projectDbId, sortHash);

                    CreateMissingSortInfoForEntityAndChildren(projectId, str.DeliveryGroups.ToArray(), sortType, typeof(Group),
                                                              projectDbId, sortHash);

                    CreateMissingSortInfoForEntityAndChildren(projectId, str.StructureBandingPacks.ToArray(), sortType, typeof(Group),
                                                              projectDbId, sortHash);
                }
            }
            else if (entityType == typeof(Set))
            {
                foreach (var set in entities.OfType<Set>())
                {
                    sortHash.Add(SortInfoFactory.CreateSortInfo(set, SortOwnerType.Set, projectId, projectDbId));

                    CreateMissingSortInfoForEntityAndChildren(projectId, set.SubSets.ToArray(), sortType, typeof(Set), projectDbId, sortHash);

                    CreateMissingSortInfoForItems(projectId, set.Items, sortType, projectDbId, sortHash);
                }
            }
            else if (entityType == typeof(Item))
            {
                CreateMissingSortInfoForItems(projectId, entities.Cast<Item>(), sortType, projectDbId, sortHash);
            }
            else if (entityType == typeof(Group))
            {
                foreach (var group in entities.Cast<Group>())
                {
                    sortHash.Add(SortInfoFactory.CreateSortInfo(group, GetSortOwnerType(group).Value, projectId, projectDbId));

                    if (group.GroupType == GroupType.StructureBandingPack &&
                        group.GroupItems.Count > 0)
                    {
                        var bandingPacks = group.GroupItems.OfType<BandingPack>();
                        if (bandingPacks != null &&
                            bandingPacks.Any())
                        {
                            foreach (var bp in bandingPacks)
                            {
                                sortHash.Add(SortInfoFactory.CreateSortInfo(bp, GetSortOwnerType(bp).Value,
                                    projectId, projectDbId));
                            }
                        }
                    }
                }
            }
        }
        
        private void CreateMissingSortInfoForItems(Guid projectId, IEnumerable<Item> items, SortType sortType, long projectDbId, HashSet<SortInfo> sortHash)
        {
            // Transaction services get no entry in this path, while CreateSortInfoForItems does
            // create entries for them.
            foreach (var item in items.Where(i => !(i is TransactionService)))
            {
                sortHash.Add(SortInfoFactory.CreateSortInfo(item, GetSortOwnerType(item), projectId, projectDbId));
            }
        }
        private class SortInfoOwnerComparer : IEqualityComparer<SortInfo>
        {
            public bool Equals(SortInfo x, SortInfo y)
            {
                // Equality uses OwnerId alone. Two entries for the same owner count as one even
                // when their ParentId or owner type differ.
                return x.OwnerId == y.OwnerId;
            }

            public int GetHashCode(SortInfo obj)
            {
                return obj.OwnerId.GetHashCode();
            }
        }
        #endregion
    }
}
