/*
 * Narrows lists of candidate report entities to what the user is viewing or has selected in the
 * job. Each public method returns a filtered list and an out flag saying whether the filter
 * applied, and gives back the input list or a copy of it when it did not. Selection checks go
 * through IJob.SelectedItems. The parent-based filters share two recursive walkers that follow the
 * normal Parent chain plus the stacked-panel bundle link of IStackable and the cassette link of
 * IAllowCassetteAssociation.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.EntityManager.References;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public static class ReportSelectionHelper
    {
        /// <summary>
        /// Filters list of entities based on whereIam is set to within an ofs view (with children)
        /// </summary>
        public static List<IEntity> HandleEntitiesInElevationView(IJobPortalEx portal, List<IEntity> validEntities, out bool itemInElevation)
        {
            // Only an elevation view filters; with no portal, no current view or another view
            // type, the original list is returned and itemInElevation stays false.
            itemInElevation = false;
            if (portal != null)
            {
                if (portal.CurrentView != null)
                {
                    if (portal.CurrentView.ViewType == ViewType.Elevation)
                    {
                        // Filter list of valid entities based on current view information
                        // Only entities that are in current view are valid in reporting
                        // filter on valid Entities in selection as needed or return entities that are in view.
                        List<IEntity> entitiesInView = new List<IEntity>();
                        List<IEntity> selectedEntitiesInView = new List<IEntity>();
                        IEntityContainer activeViewContainer = portal.CurrentView.ViewedEntity as IEntityContainer;
                        foreach (var entityObj in validEntities)
                        {
                            IEntity theEntity = entityObj as IEntity;
                            if (theEntity != null)
                            {
                                // The viewed entity itself goes to entitiesInView; any other
                                // entity qualifies only when the job has a selection, the viewed
                                // entity is a container holding it, searched with the true flag,
                                // and it is selected.
                                bool whereIamEntity = portal.CurrentView.ViewedEntityID == theEntity.ID;
                                if (whereIamEntity)
                                {
                                    entitiesInView.Add(theEntity);
                                }
                                else if (portal.Job.SelectedItems.Count > 0 && activeViewContainer != null)
                                {
                                    bool isChildOfViewItem = EntityEnumerableUtilities.Contains(activeViewContainer.Entities, theEntity, true);
                                    if (isChildOfViewItem && portal.Job.SelectedItems.Contains(theEntity.ID))
                                    {
                                        selectedEntitiesInView.Add(theEntity);
                                    }
                                }
                            }
                        }

                        // determine which to return
                        if (selectedEntitiesInView.Any())
                        {
                            // Selected entities inside the view take precedence over the viewed
                            // entity itself.
                            itemInElevation = true;
                            return selectedEntitiesInView;
                        }
                        else if (entitiesInView.Any())
                        {
                            itemInElevation = true;
                            return entitiesInView; // none selected but this is workarea so return what's there
                        }
                    }
                }
            }
            // Reached when neither list has entries, returning the caller's own list instance
            // rather than a copy.
            return validEntities;
        }

        /// <summary>
        /// Filters entity list based on selection within an OFS view used for:
        ///     - Points, Vertices, Members, ConnectorPlates
        /// </summary>
        public static List<IEntity> HandleChildItemsSelected(IJob currentJob, Type typeRequested, List<IEntity> validEntities, out bool foundParent)
        {
            // Starts from a copy of validEntities; the first matching ancestor clears it, so the
            // result is either the untouched copy with foundParent false, or only ancestors of
            // selected items that are in validEntities, in the order found and without duplicates.
            List<IEntity> returnList = new List<IEntity>(validEntities);
            foundParent = false;
            // With no selection the copy of validEntities comes back unchanged and foundParent
            // stays false.
            if (currentJob.SelectedItems.Count > 0)
            {
                foreach (HitTestDetail hitDetail in currentJob.SelectedItems)
                {
                    // Example: selecting a member of truss T, with T in validEntities and
                    // typeRequested assignable from T's type, returns just [T].
                    IEnumerable<IEntityParent> parentItems = FindParentType(typeRequested, hitDetail.Entity as IEntity);
                    foreach(IEntityParent parentEnt in parentItems)
                    {
                        IEntity parentEntity = parentEnt as IEntity;
                        // Ancestors outside validEntities are ignored, so a selection under a
                        // non-candidate parent leaves the list unchanged.
                        if (parentEntity != null && validEntities.Contains(parentEntity))
                        {
                            if (!foundParent)
                            {
                                returnList.Clear();
                                foundParent = true;
                            }
                            
                            // FindParentType can yield the same ancestor through more than one
                            // link, which this check absorbs.
                            if(!returnList.Contains(parentEntity))
                            {
                                returnList.Add(parentEntity);
                            }
                        }
                    }
                }
            }
            return returnList;
        }
        
        /// <summary>
        /// Returns list of selected entities in the selected item OFS list
        /// </summary>
        public static List<IEntity> HandleItemsSelected(List<IEntity> currentObjects, IJob curJob, Type typeLookingFor, out bool selectionFound, IJob proxyJob = null)
        {
            List<IEntity> finalValidTypes = new List<IEntity>(currentObjects);
            selectionFound = false;
            bool allSelected = false;
            List<Guid> proxiedEntitySelectedIDs = new List<Guid>();
            // If we are in a proxy view then we need to grab all of the selected proxied entities as well because we don't save off
            // selected proxy entities in the job file.
            bool jobRefEntitySelected = false;
            // Proxied entities are matched through ProxiedEntityID, collected here from the
            // selected ProxyDataEntity items.
            if (proxyJob != null)
            {
                foreach(HitTestDetail selectedItem in curJob.SelectedItems)
                {
                    if(selectedItem.Entity is ProxyDataEntity)
                    {
                        proxiedEntitySelectedIDs.Add((selectedItem.Entity as ProxyDataEntity).ProxiedEntityID);
                    }
                    else if(selectedItem.Entity is JobReferenceEntity)
                    {
                        jobRefEntitySelected = true;
                    }
                }
                if(proxiedEntitySelectedIDs.Count == 0 && !jobRefEntitySelected)
                {
                    // We are in a proxy view and no job or assemblies from our job are selected
                    // return empty list as no union objects should be captured from the proxy file in collections
                    selectionFound = true;
                    return new List<IEntity>();
                }
            }
            allSelected = true;
            foreach (IEntity entityScan in currentObjects)
            {
                // Drops each entity whose ID is neither selected in curJob nor among the proxied
                // IDs.
                if (!curJob.SelectedItems.Contains(entityScan.ID) && !proxiedEntitySelectedIDs.Contains(entityScan.ID))
                {
                    finalValidTypes.Remove(entityScan);
                    selectionFound = true;
                    allSelected = false;
                }
            }

            // All kept, including an empty input, gives true; some kept gives true; none kept
            // gives false. Example: three candidates with one selected returns that one and true;
            // none selected returns an empty list and false.
            if (allSelected)
            {
                selectionFound = true;
            }
            else if (selectionFound && finalValidTypes.Count == 0)
            {
                selectionFound = false;
            }

            return finalValidTypes;
        }

        /// <summary>
        /// Yields ancestors assignable to typeLookingFor, root-most first, because the recursion up
        /// ent.Parent runs before this level's checks. Then come the stacked panel's bundle chain
        /// and the bundle, the cassette, and last the direct parent. A parent that is not an
        /// IEntity ends the recursion, though it is still tested at this level.
        /// </summary>
        private static IEnumerable<IEntityParent> FindParentType(Type typeLookingFor, IEntity ent)
        {
            if (ent != null)
            {
                IEnumerable<IEntityParent> parentItems = FindParentType(typeLookingFor, ent.Parent as IEntity);
                foreach(IEntityParent parentEnt in parentItems)
                {
                    yield return parentEnt;
                }

                IStackable stackableEnt = ent as IStackable;
                if (stackableEnt != null && stackableEnt.IsStacked && 
                    stackableEnt.AssociatedStackedPanel != null && stackableEnt.AssociatedStackedPanel.ParentBundleEx != null)
                {
                    IEnumerable<IEntityParent> parentStackItems = FindParentType(typeLookingFor, stackableEnt.AssociatedStackedPanel.ParentBundleEx);
                    foreach (IEntityParent parentEnt in parentStackItems)
                    {
                        yield return parentEnt;
                    }
                    
                    if (typeLookingFor.IsAssignableFrom(stackableEnt.AssociatedStackedPanel.ParentBundleEx.GetType()))
                    {
                        yield return stackableEnt.AssociatedStackedPanel.ParentBundleEx;
                    }
                }

                IAllowCassetteAssociation stackableCass = ent as IAllowCassetteAssociation;
                if (stackableCass != null && stackableCass.ParentCassette != null && 
                    stackableCass.ParentCassette is IEntityParent && typeLookingFor.IsAssignableFrom(stackableCass.ParentCassette.GetType()))
                {
                    yield return stackableCass.ParentCassette as IEntityParent;
                }

                if (typeLookingFor.IsAssignableFrom(ent.Parent.GetType()))
                {
                    yield return ent.Parent;
                }
            }
        }

        /// <summary>
        /// Filters the results set based on any selected Parent items in the view matching the input type - use to handle things like: Heels(Plates), Cubics(Connector), GraphicLines(Plate), Words(Plate), LinearMemberMeasures(Member), ModeledEnd
        /// </summary>
        public static List<IEntity> HandleParentItemsSelected(List<IEntity> currentObjects, IJob curJob, out bool parentItemSelected)
        {
            List<IEntity> finalValidTypes = new List<IEntity>(currentObjects);
            List<IEntity> validParentType = new List<IEntity>();
            parentItemSelected = false;
            // Filter based on the current valid types
            for (int i = finalValidTypes.Count - 1; i >= 0; i--)
            {
                IEntity checkEntity = finalValidTypes[i];
                bool parentSelected = false;
                if (checkEntity != null)
                {
                    IStackable stackableEnt = checkEntity as IStackable;
                    // An entity is kept if the bundle of its stacked panel, its cassette, or any
                    // entity in its own parent chain is selected; each later check runs only while
                    // no earlier one has matched.
                    if (stackableEnt != null && stackableEnt.IsStacked &&
                        stackableEnt.AssociatedStackedPanel != null && stackableEnt.AssociatedStackedPanel.ParentBundleEx != null)
                    {
                        // Check if parent is selected
                        if (!parentSelected && WalkParentItemsSelected(stackableEnt.AssociatedStackedPanel.ParentBundleEx, curJob))
                        {
                            validParentType.Add(checkEntity);
                            parentSelected = true;
                        }
                    }

                    IAllowCassetteAssociation stackableCassette = checkEntity as IAllowCassetteAssociation;
                    if (stackableCassette != null && stackableCassette.ParentCassette != null && 
                        stackableCassette.ParentCassette is IEntityParent && !parentSelected && WalkParentItemsSelected(stackableCassette.ParentCassette as IEntityParent, curJob))
                    {
                        validParentType.Add(checkEntity);
                        parentSelected = true;
                    }

                    // Check if any grandparent(regular parent) down chain is selecteds
                    if (!parentSelected && WalkParentItemsSelected(checkEntity.Parent, curJob))
                    {
                        validParentType.Add(checkEntity);
                        parentSelected = true;
                    }
                }
                // Null entries and entities with no selected parent are removed here.
                if (!parentSelected)
                {
                    finalValidTypes.RemoveAt(i);
                }
            }

            // parentItemSelected is true exactly when at least one entity survives the filter.
            if (finalValidTypes.Count == 0)
            {
                parentItemSelected = false;
                return finalValidTypes;
            }
            else
            {
                parentItemSelected = true;
                // finalValidTypes holds the kept entities in input order.
                return finalValidTypes;
            }
        }

        /// <summary>
        /// Recursively asks whether parentEnt or anything above it is selected, following the
        /// stacked bundle link, then the cassette link, then the entity's own ID and its Parent
        /// chain. A null or non-entity parent with no stack or cassette link returns false, which
        /// ends the walk. Example: for a member in a truss inside a selected bundle, the truss is
        /// not selected, so its Parent, the bundle, is checked and gives true.
        /// </summary>
        private static bool WalkParentItemsSelected(IEntityParent parentEnt, IJob curJob)
        {
            bool parentSelected = false;

            IStackable stackableEnt = parentEnt as IStackable;
            if (stackableEnt != null && stackableEnt.IsStacked &&
                stackableEnt.AssociatedStackedPanel != null && stackableEnt.AssociatedStackedPanel.ParentBundleEx != null)
            {
                parentSelected = WalkParentItemsSelected((parentEnt as IStackable).AssociatedStackedPanel.ParentBundleEx, curJob);
            }

            IAllowCassetteAssociation stackableCassette = parentEnt as IAllowCassetteAssociation;
            if (stackableCassette != null && stackableCassette.ParentCassette != null && stackableCassette.ParentCassette is IEntityParent)
            {
                // The cassette is only checked when the stacked-bundle walk found no selection.
                parentSelected = parentSelected || WalkParentItemsSelected(stackableCassette.ParentCassette as IEntityParent, curJob);
            }

            // Only an IEntity can be checked against SelectedItems; when it is not selected the
            // walk continues from its Parent.
            if (!parentSelected && parentEnt is IEntity)
            {
                IEntity parentEntity = parentEnt as IEntity;
                if (curJob.SelectedItems.Contains(parentEntity.ID))
                {
                    parentSelected = true;
                }
                else
                {
                    parentSelected = WalkParentItemsSelected(parentEntity.Parent, curJob);
                }
            }
            return parentSelected;
        }
    }
}
