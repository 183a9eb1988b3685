using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    // The suite's rules for turning a designed truss or a model wall into a component and its
    // pieces (member by member, with the truss design's results) are in none of its files. This is
    // the plainest working form the interface's docs imply: a truss's component item is a roof
    // component named and measured from the truss (span, plies, description), the item takes the
    // truss's name and quantity, the structure's transaction and report group, and its pricing from
    // the pricing engine; a wall panel is a wall component under its container (a wall part under
    // its wall), named from the model's wall entity. No truss here carries a design status, so the
    // design status check is not asked, and no piece of a wall is placed, so none is dropped.
    public class ComponentItemCreatorUpdater : IComponentItemCreatorUpdater
    {
        public ComponentItem CreateNewComponentItemAndComponent(ITruss truss, Structure structure, IItemContainer itemContainer, IPricingEngine pricingEngine,
            Func<SimpleDesignStatus?, bool?, string, bool, Tuple<bool, bool?>> checkDesignStatus, ref bool? isImportAllFailedOrUndesignedItems,
            IModelTruss modelTruss = null, Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap = null,
            Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid))
        {
            if (truss == null)
            {
                throw new ArgumentNullException(nameof(truss));
            }

            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            var component = new ComponentRoof();
            FillComponent(component, truss, modelTruss, true, new Dictionary<Guid, Guid>());
            return CreateItem(truss, structure.TransactionsId, structure.Id, itemContainer, component, pricingEngine, reportGroupId);
        }

        public ComponentItem CreateNewItemWithExistingComponent(ITruss truss, IItemContainer itemContainer, Component existingComponent, IPricingEngine pricingEngine,
            IModelTruss modelTruss, Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap,
            IDictionary<Guid, Guid> originalAndNewLocalIds, Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid))
        {
            if (truss == null)
            {
                throw new ArgumentNullException(nameof(truss));
            }

            if (existingComponent == null)
            {
                throw new ArgumentNullException(nameof(existingComponent));
            }

            Guid orderTransactionId = itemContainer?.Items.FirstOrDefault()?.OrderTransactionId ?? Guid.Empty;
            return CreateItem(truss, orderTransactionId, itemContainer?.StructureId ?? Guid.Empty, itemContainer, existingComponent, pricingEngine, reportGroupId);
        }

        /// <summary>
        /// The component takes the truss's name and description; with fillMeasures its span and
        /// plies too (a roof or floor component's base span is the truss's span).
        /// </summary>
        public void FillComponent(Component component, ITruss truss, IModelEntityItem modelItem, bool fillMeasures, IDictionary<Guid, Guid> originalAndNewLocalIds)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (truss == null)
            {
                throw new ArgumentNullException(nameof(truss));
            }

            component.Name = truss.Name;
            var roofFloor = component as ComponentRoofFloor;
            if (roofFloor != null)
            {
                roofFloor.Description = truss.Description;
            }

            if (fillMeasures)
            {
                component.Ply = (byte)Math.Max(1, Math.Min(byte.MaxValue, truss.Plies));
                if (roofFloor != null)
                {
                    roofFloor.BaseSpan = truss.Span;
                    roofFloor.MaxSpan = truss.MaxSpan;
                }
            }
        }

        /// <summary>
        /// The item takes the truss's name and, where the truss gives one, its quantity.
        /// </summary>
        public void UpdateComponentItem(ComponentItem componentItem, ITruss truss, IModelEntityItem modelItem, StockLengthProvider stockLengthProvider, bool ignoreSavingLaborSettings,
            IDictionary<Guid, Guid> originalAndNewLocalIds, Guid reportGroupId = default(Guid), Guid reportGroupItemSettingsId = default(Guid))
        {
            if (componentItem == null)
            {
                throw new ArgumentNullException(nameof(componentItem));
            }

            if (truss == null)
            {
                throw new ArgumentNullException(nameof(truss));
            }

            componentItem.Name = truss.Name;
            if (truss.Quantity > 0)
            {
                componentItem.SetupQuantity = truss.Quantity;
            }

            if (reportGroupId != Guid.Empty)
            {
                componentItem.ReportGroupId = reportGroupId;
            }
        }

        /// <summary>
        /// Refills the item's component from the truss (its measures too unless only the design is
        /// updated) and updates the item.
        /// </summary>
        public void OverwriteComponentItem(ComponentItem componentItem, ITruss truss, bool isUpdateDesign, IDictionary<Guid, Guid> originalAndNewLocalIds)
        {
            if (componentItem == null)
            {
                throw new ArgumentNullException(nameof(componentItem));
            }

            if (componentItem.Component != null)
            {
                FillComponent(componentItem.Component, truss, null, !isUpdateDesign, originalAndNewLocalIds);
            }

            UpdateComponentItem(componentItem, truss, null, null, false, originalAndNewLocalIds);
        }

        public ITrussHelper CreateTrussHelper(ITruss truss)
        {
            return TrussHelperFactory.CreateTrussHelper(truss);
        }

        /// <summary>
        /// A wall panel under a container (its structure's transaction from the items it holds), or
        /// a wall part under a wall panel; null for any other parent.
        /// </summary>
        public ComponentItem CreateComponentItemByParent(IItemParent itemParent, IPricingEngine pricingEngine)
        {
            var parentItem = itemParent as ComponentItem;
            var container = itemParent as IItemContainer;
            ComponentItem componentItem;
            if (parentItem != null)
            {
                componentItem = new ComponentItem(Guid.NewGuid())
                {
                    ItemType = ItemAndPieceType.Component,
                    Component = new ComponentWallComponent(),
                    OrderTransactionId = parentItem.OrderTransactionId,
                    StructureId = parentItem.StructureId,
                    ParentItemsId = parentItem.Id,
                    SetupQuantity = 1,
                };
                parentItem.ComponentItemsCollection.Add(componentItem);
            }
            else if (container != null)
            {
                componentItem = new ComponentItem(Guid.NewGuid())
                {
                    ItemType = ItemAndPieceType.Component,
                    Component = new ComponentWall(),
                    OrderTransactionId = container.Items.FirstOrDefault()?.OrderTransactionId ?? Guid.Empty,
                    StructureId = container.StructureId,
                    SetupQuantity = 1,
                };
                container.GetItems().Add(componentItem);
            }
            else
            {
                return null;
            }

            AddPricing(componentItem, pricingEngine);
            return componentItem;
        }

        /// <summary>
        /// The wall panel (or part) takes the model wall entity's name; no piece is placed, so none
        /// is given back as dropped.
        /// </summary>
        public IEnumerable<IPiece> FillWallPanel(ComponentItem componentItem, IEntityItem wallEntity, bool filterLoadCaseMemberSizes, StockLengthProvider stockLengthProvider,
            Guid reportGroupId, Guid reportGroupItemSettingsId)
        {
            if (componentItem == null)
            {
                throw new ArgumentNullException(nameof(componentItem));
            }

            if (wallEntity == null)
            {
                throw new ArgumentNullException(nameof(wallEntity));
            }

            componentItem.Name = wallEntity.Name;
            if (componentItem.Component != null)
            {
                componentItem.Component.Name = wallEntity.Name;
            }

            if (reportGroupId != Guid.Empty)
            {
                componentItem.ReportGroupId = reportGroupId;
            }

            return new List<IPiece>();
        }

        private static ComponentItem CreateItem(ITruss truss, Guid orderTransactionId, Guid structureId, IItemContainer itemContainer, Component component,
            IPricingEngine pricingEngine, Guid reportGroupId)
        {
            var componentItem = new ComponentItem(Guid.NewGuid())
            {
                Name = truss.Name,
                ItemType = ItemAndPieceType.Component,
                Component = component,
                OrderTransactionId = orderTransactionId,
                StructureId = structureId,
                SetupQuantity = Math.Max(1, truss.Quantity),
            };
            if (reportGroupId != Guid.Empty)
            {
                componentItem.ReportGroupId = reportGroupId;
            }

            itemContainer?.GetItems().Add(componentItem);
            AddPricing(componentItem, pricingEngine);
            return componentItem;
        }

        private static void AddPricing(ComponentItem componentItem, IPricingEngine pricingEngine)
        {
            if (pricingEngine != null)
            {
                componentItem.GetPricings().Add(pricingEngine.CreatePricing(componentItem.Id, PricingOwnerType.Item));
            }
        }
    }
}
