using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using System;
using System.Collections.Generic;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Class for Handling NoneObjects.
    /// </summary>
    public class NoneObjectContextHandler : BaseContextHandler
    {
        /// <summary>
        /// The type handled.
        /// </summary>
        public override DataContextType HandledType
        {
            get
            {
                return DataContextType.NoneObject;
            }
        }

        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // No relationships possible
                yield break;
            }
        }

        /// <summary>
        /// Gets the list of filters for the NoneObjects.
        /// </summary>
        public override List<DataFilter> Filters
        {
            get { return new List<DataFilter>(); }
        }

        /// <summary>
        /// Gets the list of sorters for the NoneObjects.
        /// </summary>
        public override List<DataSort> Sorters
        {
            get { return new List<DataSort>(); }
        }

        /// <summary>
        /// The type supported by this class.
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(NoneObject); }
        }

        /// <summary>
        /// A property to return the primary context id for the items this object supports.
        /// </summary>
        public override ReportingStrings.ReportStrings.ID PrimaryContextID
        {
            get
            {
                return ReportingStrings.ReportStrings.ID.GenericText_None;
            }
        }

        /// <summary>
        /// Method to get the name and id of the item passed in for this handler.
        /// </summary>
        /// <param name="itemToGet">The item to get the name and id for.</param>
        /// <param name="itemName">Out Param the item name.</param>
        /// <param name="itemID">Out Param the items id.</param>
        protected override void GetTextAndIDForItem(Object itemToGet, out String itemName, out Guid itemID)
        {
            // None Object has no name or ID
            itemName = String.Empty;
            itemID = Guid.Empty;
        }

        /// <summary>
        /// Returns an empty list when the parent is not a NoneObject, so callers never get null.
        /// </summary>
        internal override IEnumerable<Object> GetAssociatedItems(Object parentItem, DataContextType typeLookingFor, bool onlyAllowSelected)
        {
            var noneObj = parentItem as NoneObject;
            if (null != noneObj)
            {
                var associatedItems = new List<Object>();
                // Set by FilterItemsBySelection; when true, no extra NoneObject is added for the
                // grouping.
                var emptySlot = false;
                // The job contains the items being gotten
                var job = noneObj.Job;
                // Shared by the Bundle and MultiFamilyUnit cases so the entities already found can
                // be reused as the new NoneObject's contents.
                var entsFound = new List<IEntity>();
                switch (typeLookingFor)
                {
                    // The job goes back unfiltered because this return skips the Bundle and
                    // MultiFamilyUnit filtering loop below.
                    case DataContextType.Job:
                        associatedItems.Add(job);
                        return associatedItems;

                    case DataContextType.Bundle:
                        entsFound.AddRange(FilterItemsBySelection(noneObj.GetEntitiesNotExcluded(typeof(IBundleEx)), job, typeof(IBundleEx), onlyAllowSelected, out emptySlot, null));
                        associatedItems.AddRange(entsFound);
                        // A nested NoneObject is added only when no empty slot was reported and
                        // NoneObjectNeeded says the container still needs one.
                        if (!emptySlot && NoneObject.NoneObjectNeeded(NoneContainerType.Bundle, noneObj.ContainerEntity))
                        {
                            // We did not find the proper set of items, lets add a none object for this group too
                            // The excluded items need to be in there too.                            
                            entsFound.AddRange(noneObj.ExcludedEntityContainers);
                            // The new NoneObject gets the found entities plus the excluded
                            // containers.
                            associatedItems.Add(new NoneObject(NoneContainerType.Bundle,
                                                               noneObj.ContainerEntity,
                                                               entsFound));
                        }
                        break;
                    case DataContextType.Level:
                        // Levels replace the list outright and get no selection filtering here.
                        associatedItems = new List<Object>(noneObj.GetEntitiesNotExcluded(typeof(BribeLio)));
                        break;
                    case DataContextType.MultiFamilyUnit:
                        entsFound.AddRange(FilterItemsBySelection(noneObj.GetEntitiesNotExcluded(typeof(BribeLioReferenceEntity)), job, typeof(BribeLioReferenceEntity), onlyAllowSelected, out emptySlot, null));
                        associatedItems.AddRange(entsFound);
                        if (!emptySlot && NoneObject.NoneObjectNeeded(NoneContainerType.MultiFamilyUnit, noneObj.ContainerEntity))
                        {
                            // The excluded items need to be in there too.
                            entsFound.AddRange(noneObj.ExcludedEntityContainers);
                            associatedItems.Add(new NoneObject(NoneContainerType.MultiFamilyUnit,
                                                               noneObj.ContainerEntity,
                                                               entsFound));
                        }
                        break;
                    case DataContextType.FloorPanel:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(IFloorPanel)), typeof(IFloorPanel), job, onlyAllowSelected));
                        break;
                    case DataContextType.Wall:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(ICommonWall)), typeof(ICommonWall), job, onlyAllowSelected));
                        break;
                    case DataContextType.Member:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(IMemberReportable)), typeof(IMemberReportable), job, onlyAllowSelected));
                        break;
                    case DataContextType.WoodWall:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(Daldaren.Entity.IWoodWall)), typeof(Daldaren.Entity.IWoodWall), job, onlyAllowSelected));
                        break;
                    case DataContextType.Truss:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(ITrussProfile)), typeof(ITrussProfile), job, onlyAllowSelected));
                        break;
                    case DataContextType.PlanViewMaterialsList:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(IPlanViewMaterialList)), typeof(IPlanViewMaterialList), job, onlyAllowSelected));
                        break;
                    case DataContextType.FloorContainer:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(IFloorContainer)), typeof(IFloorContainer), job, onlyAllowSelected));
                        break;
                    case DataContextType.Plane:
                        associatedItems.AddRange(GetReportableItems(noneObj.GetEntitiesNotExcluded(typeof(IPlane)), typeof(IPlane), job, onlyAllowSelected));
                        break;
                    default:
                        // If we don't find it, then we can't have anything here.
                        break;
                }
                // Filter the associatedItems to only what we want.
                var retItems = new List<Object>();
                // Only entities and NoneObjects survive this loop, and entities survive only for
                // the Bundle and MultiFamilyUnit container types. For any other container type,
                // every entity is dropped and only NoneObjects come back.
                foreach (var item in associatedItems)
                {
                    var ent = item as IEntity;
                    if (null != ent)
                    {
                        if (noneObj.ContainerType == NoneContainerType.Bundle)
                        {
                            // If they are not stacked and have the proper type, then they have no bundles.
                            if (ent is Daldaren.ServiceInterfaces.Stacking.IStackable)
                            {
                                // An entity that is not IStackable is dropped here, and so is one
                                // that is stacked.
                                if (!(ent as Daldaren.ServiceInterfaces.Stacking.IStackable).IsStacked)
                                    retItems.Add(ent);
                            }
                        }
                        else if (noneObj.ContainerType == NoneContainerType.MultiFamilyUnit)
                        {
                            // If there is no container ID for these items then they have no RU's in the heirarchy.
                            if (null == ent.ContainingReferenceUnit)
                                retItems.Add(ent);
                        }
                    }
                    else if (item is NoneObject)
                    {
                        // Nested NoneObjects always pass, so a report can go one grouping deeper.
                        retItems.Add(item);
                    }
                }
                return retItems;
            }
            // Default
            return new List<Object>();
        }
    }
}
