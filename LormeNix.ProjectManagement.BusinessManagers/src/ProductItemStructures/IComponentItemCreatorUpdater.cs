using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Creates and updates the component items of a structure (and their components) from trusses
    /// and wall panels: the projects shell's truss and model import and the management costing
    /// (part 153) use it.
    /// </summary>
    public interface IComponentItemCreatorUpdater
    {
        /// <summary>
        /// A new component item with a new component made from the truss, in the item container.
        /// The design status check (the projects dialog service's) is asked whether an item whose
        /// design failed or is missing is imported; the answer for all such items is carried in
        /// isImportAllFailedOrUndesignedItems. Null when the item is not imported.
        /// </summary>
        ComponentItem CreateNewComponentItemAndComponent(ITruss truss, Structure structure, IItemContainer itemContainer, IPricingEngine pricingEngine,
            Func<SimpleDesignStatus?, bool?, string, bool, Tuple<bool, bool?>> checkDesignStatus, ref bool? isImportAllFailedOrUndesignedItems,
            IModelTruss modelTruss = null, Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap = null,
            Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid));

        /// <summary>
        /// A new component item of the truss that shares an existing component, in the item container.
        /// originalAndNewLocalIds maps the component's pieces' ids to the new item's.
        /// </summary>
        ComponentItem CreateNewItemWithExistingComponent(ITruss truss, IItemContainer itemContainer, Component existingComponent, IPricingEngine pricingEngine,
            IModelTruss modelTruss, Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap,
            IDictionary<Guid, Guid> originalAndNewLocalIds, Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid));

        /// <summary>
        /// Fills the component from the truss (and its model item, if any); fillMeasures says whether
        /// its measures are refilled. originalAndNewLocalIds collects the ids the refill replaces.
        /// </summary>
        void FillComponent(Component component, ITruss truss, IModelEntityItem modelItem, bool fillMeasures, IDictionary<Guid, Guid> originalAndNewLocalIds);

        /// <summary>
        /// Updates the component item from the truss after its component was refilled; with no stock
        /// length provider the default one is used.
        /// </summary>
        void UpdateComponentItem(ComponentItem componentItem, ITruss truss, IModelEntityItem modelItem, StockLengthProvider stockLengthProvider, bool ignoreSavingLaborSettings,
            IDictionary<Guid, Guid> originalAndNewLocalIds, Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid));

        /// <summary>
        /// Overwrites the component item with the truss (isUpdateDesign: only the design is updated).
        /// </summary>
        void OverwriteComponentItem(ComponentItem componentItem, ITruss truss, bool isUpdateDesign, IDictionary<Guid, Guid> originalAndNewLocalIds);

        /// <summary>
        /// The truss helper over the truss.
        /// </summary>
        ITrussHelper CreateTrussHelper(ITruss truss);

        /// <summary>
        /// A new component item under the item parent, priced by the pricing engine; null when the
        /// parent can hold none.
        /// </summary>
        ComponentItem CreateComponentItemByParent(IItemParent itemParent, IPricingEngine pricingEngine);

        /// <summary>
        /// Fills the wall panel's (or wall part's) component item from the model's wall entity; gives
        /// the pieces that could not be placed in it.
        /// </summary>
        IEnumerable<IPiece> FillWallPanel(ComponentItem componentItem, IEntityItem wallEntity, bool filterLoadCaseMemberSizes, StockLengthProvider stockLengthProvider,
            Guid reportGroupId, Guid reportGroupItemSettingsId);
    }
}
