using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ViewModel.ViewModel;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.EntityManager.References;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Helper;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    public abstract class BaseContextHandler
    {
        // Abstracts
        public abstract DataContextType HandledType
        {
            get;
        }

        public abstract List<DataFilter> Filters
        {
            get;
        }

        public abstract List<DataSort> Sorters
        {
            get;
        }

        public abstract Type TypeSupported
        {
            get;
        }

        public abstract ReportStrings.ID PrimaryContextID
        {
            get;
        }

        /// <summary>
        /// The list of handlers associated with this type, and how they are associated
        /// </summary>
        internal abstract IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get;
        }

        /// <summary>
        /// Builds a new list on every read, with one direct two-step path from this type to each
        /// associated type, all at weight 10.
        /// </summary>
        internal List<DataTraversalPath> TraversalPaths
        {
            get
            {
                List<DataTraversalPath> paths = new List<DataTraversalPath>();

                foreach (ContextHandlerTypeAssociation association in AssociatedTypes)
                {
                    DataTraversalPath path = new DataTraversalPath();
                    path.SetPath(new DataContextType[] { HandledType, association.AssociatedType });
                    path.Weight = 10;
                    paths.Add(path);
                }

                return paths;
            }
        }

        // Interactions
        protected abstract void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID);

        /// <summary>
        /// Gives null when no OfsModelService is found or when that service is dynamic; callers
        /// must allow for a null portal.
        /// </summary>
        protected IJobPortalEx CurrentPortal
        {
            get
            {
                OfsModelService ofsService;

                if (OutputServiceBroker.TryFindService<OfsModelService>(out ofsService))
                {
                    if (!ofsService.IsDynamic)
                    {
                        return ofsService.JobPortal;
                    }
                }

                return null;
            }
        }

        internal virtual NoneContainerType? NoneType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Maybe the types arent so directly associated and they require going up and down multiple levels
        /// for instance hotring, we have job -> editor, but job -> member -> ply -> hotring
        /// </summary>
        /// <param name="typeLookingFor"></param>
        /// <returns></returns>
        protected virtual bool UsesSpecialChildrenLogic(DataContextType typeLookingFor)
        {
            return false;
        }

        /// <summary>
        /// Doing the special logic.
        /// </summary>
        /// <param name="itemBeingUsed"></param>
        /// <param name="association"></param>
        /// <param name="onlyAllowSelected"></param>
        /// <returns></returns>
        internal virtual IEnumerable<object> GetChildrenSpecial(object itemBeingUsed, ContextHandlerTypeAssociation association, bool onlyAllowSelected)
        {
            yield break;
        }

        /// <summary>
        /// Only the first association whose type matches is used, because of the break below; a
        /// later association for the same type is ignored.
        /// </summary>
        internal virtual IEnumerable<object> GetAssociatedItems(object itemBeingUsed, DataContextType typeLookingFor, bool onlyAllowSelected)
        {
            foreach (ContextHandlerTypeAssociation assocation in AssociatedTypes)
            {
                if (assocation.AssociatedType == typeLookingFor)
                {
                    // An association that is both child and parent yields the children first and
                    // then the parents.
                    if (assocation.IsChildAssociation)
                    {
                        if (UsesSpecialChildrenLogic(typeLookingFor))
                        {
                            IEnumerable<object> childrens = GetChildrenSpecial(itemBeingUsed, assocation, onlyAllowSelected);
                            foreach (object child in childrens)
                            {
                                yield return child;
                            }
                        }
                        else
                        {
                            IEnumerable<Object> children = assocation.AssociatedHandler.GetChildItem(itemBeingUsed, onlyAllowSelected);
                            foreach (Object child in children)
                            {
                                yield return child;
                            }
                        }
                    }

                    if (assocation.IsParentAssociation)
                    {
                        IEnumerable<Object> parents = assocation.AssociatedHandler.GetParentItem(itemBeingUsed, onlyAllowSelected);
                        foreach (Object parent in parents)
                        {
                            yield return parent;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Yields at most one item, the nearest parent of TypeSupported. With onlyAllowSelected
        /// set, the parent must be in the job's selection, checked by its entity or job ID.
        /// </summary>
        protected virtual IEnumerable<Object> GetParentItem(Object itemBeingUsed, bool onlyAllowSelected)
        {
            IEntity ent = itemBeingUsed as IEntity;

            if (ent != null)
            {
                IEntityParent parent = ent.FindParent(TypeSupported);

                if (parent != null)
                {
                    // A parent that is neither an entity nor a job keeps Guid.Empty, so it passes
                    // only when the selection holds that ID or onlyAllowSelected is false.
                    Guid selectedGuid = Guid.Empty;
                    IEntity parentEnt = parent as IEntity;
                    if (parentEnt != null)
                    {
                        selectedGuid = parentEnt.ID;
                    }
                    else
                    {
                        IJob parentJob = parent as IJob;
                        if (parentJob != null)
                        {
                            selectedGuid = parentJob.ID;
                        }
                    }

                    if (!onlyAllowSelected ||
                        ent.ContainingJob.SelectedItems.Contains(selectedGuid))
                    {
                        yield return parent;
                    }
                }
            }
        }

        /// <summary>
        /// Yields nothing unless the item is an IEntityParent that resolves to a job, either
        /// through its containing job or by being the job itself.
        /// </summary>
        protected virtual IEnumerable<Object> GetChildItem(Object itemBeingUsed, bool onlyAllowSelected)
        {
            IEntityParent parentEnt = itemBeingUsed as IEntityParent;
            IJob currentJob = null;

            IEntity entity = parentEnt as IEntity;
            if (entity != null)
            {
                currentJob = entity.ContainingJob;
            }
            else
            {
                IJob job = parentEnt as IJob;
                if (job != null)
                {
                    currentJob = job;
                }
            }

            if (parentEnt != null && currentJob != null)
            {
                // Handlers with a NoneType may get an extra "none" placeholder after the real
                // children. They are not wrapped, and external references are not searched.
                if (NoneType.HasValue)
                {
                    foreach (Object childObject in GetReportableItems(parentEnt.Entities,
                                                                                                TypeSupported,
                                                                                                currentJob, NoneType.Value, parentEnt, onlyAllowSelected))
                    {
                        yield return childObject;
                    }
                }
                else
                {
                    foreach (Object childObject in GetReportableItems(parentEnt.Entities,
                                                                                                TypeSupported,
                                                                                                currentJob, onlyAllowSelected))
                    {
                        // Each direct child is wrapped in MFUnitContextWrapper so that it has the
                        // same shape as the proxy children below.
                        yield return new MultiFamilyUnitContextHandler.MFUnitContextWrapper(childObject);
                    }

                    // Now, try to get them from the external references
                    IEnumerable<Daldaren.ServiceInterfaces.BribeLioReferenceEntity> references = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<Daldaren.ServiceInterfaces.BribeLioReferenceEntity>(parentEnt.Entities, true);
                    foreach (Daldaren.ServiceInterfaces.BribeLioReferenceEntity reference in references)
                    {
                        // This is a bit annoying, but it will allow me to not have to repeat the hodl logic to get the right
                        // proxy entities.
                        LevelReferenceEntity levelReference = (Daldaren.EntityManager.References.LevelReferenceEntity)reference;
                        IJob proxyJob;
                        // Puts the referenced job in the proxy cache and returns it, so that proxy
                        // IDs below can be resolved against it.
                        MultiFamilyUnitContextHandler.AddJobToProxyCache(levelReference, CurrentPortal, out proxyJob);

                        List<IEntity> proxyEnts = new List<IEntity>();
                        foreach (IEntity ent in levelReference.Entities)
                        {
                            ProxyEntityBase proxyEnt = ent as ProxyEntityBase;
                            if (proxyEnt != null)
                            {
                                // Turns each proxy into the real entity inside the proxied job.
                                // Entities in the reference that are not proxies are skipped.
                                proxyEnts.Add(Daldaren.ServiceInterfaces.EntityEnumerableUtilities.FindChildEntity(proxyJob, proxyEnt.ProxiedEntityID, true));
                            }
                        }

                        foreach (Object childObject in GetReportableProxyItems(proxyEnts, TypeSupported, proxyJob, onlyAllowSelected, currentJob))
                        {
                            // Each proxy child gets a fresh Guid, so the same referenced entity
                            // reached through two references gives two separate context items.
                            yield return new MultiFamilyUnitContextHandler.MFUnitContextWrapper(childObject, Guid.NewGuid());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// From the selected job, go through the objects it is connected to until you get to the one of this type.
        /// </summary>
        /// <param name="currentJob"></param>
        public virtual DataContextPart GetPrimaryContextPart(IJob currentJob)
        {
            // Get the items
            EntityCollection items = GetPrimarySelection(TypeSupported, currentJob);
            List<ViewableObject> viewableItems = new List<ViewableObject>();

            // Sort through which ones are going to the LayoutProperties
            foreach (Object item in items)
            {
                string name;
                Guid id;

                GetTextAndIDForItem(item, out name, out id);
                viewableItems.Add(new ViewableObject(name, id, item));
            }

            // Shows a picker only when there is more than one candidate; the result is null when
            // there are none or the user cancels.
            return SelectPrimaryContextView(viewableItems, ReportStrings.Text(PrimaryContextID), HandledType);
        }

        // Common functionality
        protected IEnumerable<Object> GetReportableProxyItems(IEnumerable<IEntity> ents, Type typeToGet, IJob proxyJob, bool onlyAllowSelected, IJob proxyParentJob)
        {
            // Also go through and do the drawn item check.
            IEnumerable<IEntity> currentObjects = EntityEnumerableUtilities.Filter(ents, true, typeToGet);

            /// Remember, you only want to select the WHOLE THING if you selected it.
            IEnumerable<Object> filteredItems = FilterProxyItemsBySelection(currentObjects, proxyParentJob, typeToGet, onlyAllowSelected, proxyJob);

            return filteredItems;
        }

        protected IEnumerable<IEntity> FilterProxyItemsBySelection(IEnumerable<IEntity> currentObjects, IJob curJob,
                                Type typeLookingFor, bool onlyAllowSelected, IJob proxyJob)
        {
            bool listChanged;
            return FilterItemsBySelection(currentObjects, curJob, typeLookingFor, onlyAllowSelected, out listChanged, proxyJob);
        }

        /// <summary>
        /// After the filtered items, a NoneObject is added only when the filter left the list as it
        /// was, the caller did not limit output to the selection, and NoneObjectNeeded agrees.
        /// </summary>
        protected IEnumerable<Object> GetReportableItems(IEnumerable<IEntity> ents, Type typeToGet, IJob job,
                                NoneContainerType type, IEntityParent noneParentContainer, bool onlyAllowSelected)
        {
            // Also go through and do the drawn item check.
            IEnumerable<IEntity> currentObjects = EntityEnumerableUtilities.Filter(ents, true, typeToGet);

            bool listChanged;
            IEnumerable<IEntity> filteredItems = FilterItemsBySelection(currentObjects, job, typeToGet, onlyAllowSelected, out listChanged);

            foreach (IEntity filteredItem in filteredItems)
            {
                yield return filteredItem;
            }

            // If we didnt change the list contents, we can throw in a "none" object if necessary.
            if (!listChanged && !onlyAllowSelected)
            {
                if (NoneObject.NoneObjectNeeded(type, job))
                {
                    // The NoneObject gets the lazily filtered sequence, so it sees whatever that
                    // sequence gives when it is enumerated.
                    yield return new NoneObject(type, noneParentContainer, filteredItems);
                }
            }
        }

        protected IEnumerable<Object> GetReportableItems(IEnumerable<IEntity> ents, Type typeToGet, IJob job, bool onlyAllowSelected)
        {
            // Also go through and do the drawn item check.
            IEnumerable<IEntity> currentObjects = EntityEnumerableUtilities.Filter(ents, true, typeToGet);

            return FilterItemsBySelection(currentObjects, job, typeToGet, onlyAllowSelected);
        }

        /// <summary>
        /// Order of checks matters: elevation view first, then a direct match or a selected parent,
        /// then selected children, and last the unfiltered fallback.
        /// </summary>
        protected IEnumerable<IEntity> FilterItemsBySelection(IEnumerable<IEntity> currentObjects,
                                                        IJob curJob, Type typeLookingFor, bool onlyAllowSelected)
        {
            bool listChanged;
            return FilterItemsBySelection(currentObjects, curJob, typeLookingFor, onlyAllowSelected, out listChanged);
        }

        /// <summary>
        /// Handles all the various selection logic. Cases are:
        /// - Something is selected, and we are looking for a member, but we select a truss
        /// - Something is selected, and we are looking for a truss, but the LayoutProperties entm we have is panel
        /// - We are looking for a truss, and its parent is selected, LayoutProperties we provide the truss and all of its parents
        /// </summary>
        /// <param name="currentObjects"></param>
        /// <param name="curJob"></param>
        /// <param name="typeLookingFor"></param>
        /// <param name="onlyAllowSelected"></param>
        /// <param name="listChanged"></param>
        /// <returns></returns>
        protected IEnumerable<IEntity> FilterItemsBySelection(IEnumerable<IEntity> currentObjects,
                                                        IJob curJob, Type typeLookingFor, bool onlyAllowSelected,
                                                        out bool listChanged, IJob proxyJob = null)
        {
            // Ensure that we arent working off of any duplicates.
            List<IEntity> currentObjectsList = new List<IEntity>(currentObjects.GroupBy(a => a.ID).Select(b => b.First()));

            listChanged = false;

            // Handle any elevation-specific items.
            bool handledElevationObjects = false;
            List<IEntity> outList = ReportSelectionHelper.HandleEntitiesInElevationView(CurrentPortal, currentObjectsList, out handledElevationObjects);

            // Make sure we still wanted to handle the elevation objects.
            if (handledElevationObjects)
            {
                listChanged = true;
                return outList;
            }

            // Handle all of the selection cases.
            if (curJob.SelectedItems.Count > 0 && currentObjects.Any())
            {
                bool itemsHaveDirectMatchingSelection = false;
                List<IEntity> directMatchingSelectedItems = new List<IEntity>();

                if(proxyJob != null)
                {
                    directMatchingSelectedItems = ReportSelectionHelper.HandleItemsSelected(currentObjectsList, curJob, typeLookingFor, out itemsHaveDirectMatchingSelection, proxyJob);
                }
                else
                {
                    directMatchingSelectedItems = ReportSelectionHelper.HandleItemsSelected(currentObjectsList, curJob, typeLookingFor, out itemsHaveDirectMatchingSelection);
                }

                //if all items selected are proxy entities then only allow selected
                int numberOfProxyItems = curJob.SelectedItems.GetAllOfType(typeLookingFor).GetAllOfType(typeof(ProxyDataEntity)).Count;

                if (numberOfProxyItems > 0 && numberOfProxyItems == curJob.SelectedItems.GetAllOfType(typeLookingFor).Count)
                {
                    onlyAllowSelected = true;
                }

                // Next, do a pass for whether any parents of these items are in the list, and if so, whether thats where
                // we should be centered.
                bool parentSelectedItem = false;
                List<IEntity> parentEntitiesSelected = ReportSelectionHelper.HandleParentItemsSelected(currentObjectsList, curJob, out parentSelectedItem);

                // Selected children are looked at only when nothing matched directly and no parent
                // was selected, so they never override those matches.
                if (!itemsHaveDirectMatchingSelection && !parentSelectedItem)
                {
                    bool changedSelection = false;

                    currentObjectsList = ReportSelectionHelper.HandleChildItemsSelected(curJob, typeLookingFor, currentObjectsList,
                                                                                        out changedSelection);

                    listChanged |= changedSelection;

                    // If this OK and honoring only items that are selected, output it.
                    if (onlyAllowSelected && changedSelection)
                    {
                        return currentObjectsList;
                    }
                }
                else
                {
                    // Dont use the child items to override the current selection.
                    List<IEntity> outProvided = new List<IEntity>();

                    if (itemsHaveDirectMatchingSelection)
                    {
                        outProvided.AddRange(directMatchingSelectedItems);
                    }

                    if (parentSelectedItem)
                    {
                        outProvided.AddRange(parentEntitiesSelected);
                    }

                    // Remove duplicates - it is possible that the filter function that determines children can return these.
                    outProvided = outProvided.Distinct().ToList();

                    // Now, dont let people chain off of the editor object this was called for.
                    listChanged = currentObjects.Count() != outProvided.Count;

                    return outProvided;
                }
            }

            // Base case, if we arent doing what is done above, dont restrict the output.
            if (!onlyAllowSelected)
            {
                return currentObjectsList;
            }

            return Enumerable.Empty<IEntity>();
        }

        public virtual List<Object> SelectSecondarys(List<object> objectsViewing, DataContextType typeShowing)
        {
            return objectsViewing;
        }

        // Helpers

        /// <summary>
        /// Level selection from the selector
        /// </summary>
        /// <param name="objectsViewing"></param>
        /// <param name="comboLabel"></param>
        /// <param name="typeShowing"></param>
        /// <returns></returns>
        private DataContextPart SelectPrimaryContextView(List<ViewableObject> objectsViewing, string comboLabel, DataContextType typeShowing)
        {
            DataContextPart selectedPart = null;

            if (objectsViewing.Count > 1)
            {
                ComboSelectorViewModel viewModel = new ComboSelectorViewModel(objectsViewing[0], objectsViewing,
                                            ReportStrings.Text(ReportStrings.ID.ReportIntegration_ContextSelector_Title), comboLabel);

                ComboSelectorView view = new ComboSelectorView();
                WindowHelper.MakeDialogWindow(view);
                view.DataContext = viewModel;
                // ShowDialog is assumed to return a value; closing the dialog gives false, and the
                // part stays null.
                bool result = view.ShowDialog().Value;
                if (result)
                {
                    ComboSelectorViewModel resultModel = view.DataContext as ComboSelectorViewModel;
                    // The picker starts on the first candidate, so confirming without a change
                    // uses objectsViewing[0].
                    ViewableObject finalItem = resultModel.CurrentObject;
                    selectedPart = OfsDataProviderHelper.CreateContextPart(typeShowing,
                                                                            finalItem.GetObject(),
                                                                            finalItem.GetID());
                }
            }
            else if (objectsViewing.Count == 1)
            {
                selectedPart = OfsDataProviderHelper.CreateContextPart(typeShowing,
                                                                            objectsViewing[0].GetObject(),
                                                                            objectsViewing[0].GetID());
            }

            return selectedPart;
        }


        /// <summary>
        /// Gets the "primary" selection, which is just all of this type selected if there are some, and all of this type
        /// if not.
        /// </summary>
        /// <param name="typeToSearchFor"></param>
        /// <param name="job"></param>
        /// <returns></returns>
        private EntityCollection GetPrimarySelection(Type typeToSearchFor, IJob job)
        {
            EntityCollection outEntities = new EntityCollection();
            // When anything is selected, only selected items of this type count; if none of them
            // are of this type the result is empty, and the code does not fall back to the whole
            // job.
            if (job.SelectedItems.Count > 0)
            {
                foreach (HitTestDetail detail in job.SelectedItems.GetAllOfType(typeToSearchFor))
                {
                    // A selected detail whose entity is not an IEntity adds null to the
                    // collection.
                    outEntities.Add(detail.Entity as Daldaren.ServiceInterfaces.IEntity);
                }
            }
            else
            {
                outEntities.Add(Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(((IEntityParent)job).Entities, true, typeToSearchFor).ToArray());
            }
            return outEntities;
        }

        /// <summary>
        /// Clear whatever internal cache, if needed, the provider uses.  NOT for external use.
        /// </summary>
        internal virtual void ClearCache()
        {
        }

    }
}
