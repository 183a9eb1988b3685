using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.UI.Shell.PricingDetails;

namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    /// <summary>
    /// This class encapsulates building of each section of the granular pricing data model's pricing context.
    /// Anytime a new section to be added, just modify this class accordingly and call director's method accordingly
    /// </summary>
    class PricingContextBuilder : IPricingContextBuilder
    {
        #region Fields
        /// <summary>
        /// Converts structure area, volume and length into the display units before they are stored
        /// on the context.
        /// </summary>
        private readonly IUnitsAPIWrapper _unitsAPI;
        #endregion
        #region Constructor
        public PricingContextBuilder(IUnitsAPIWrapper unitsAPI)
        {
            _unitsAPI = unitsAPI;
            // The builder holds one context at a time; every Build method fills it and GetContext
            // swaps in a fresh one, so a builder must not be shared across concurrent builds.
            Context = new PricingDetailContext();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Builds the labor section
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="item"></param>
        /// <param name="breakdown"></param>
        /// <returns></returns>
        public PricingDetailContext BuildLaborContext(StructureModel structure, IPricingContextProvider item, ItemCostBreakdownModel breakdown = null)
        {
            // Structure data goes first because it zeroes NominalVolume and LinealLength, which
            // the piece setters then fill; reversing the order would wipe them.
            SetStructureData(structure);
            SetItemData(item);
            SetLaborData(item, breakdown);
            return GetContext();
        }
        /// <summary>
        /// Builds the composite and component material (windows in particular) section
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public PricingDetailContext BuildComponentCompositeMaterialContext(StructureModel structure, ItemModel item)
        {
            SetStructureData(structure);
            SetItemData(item);
            SetPieceData(item);
            return GetContext();
        }

        /// <summary>
        /// Builds the ancillary (material) section
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="item"></param>
        /// <param name="piece"></param>
        /// <returns></returns>
        public PricingDetailContext BuildAncillaryMaterialContext(StructureModel structure, IPricingContextProvider item, PieceModel piece)
        {
            SetStructureData(structure);
            SetItemData(item);
            SetPieceData(item, piece);
            return GetContext();
        }
        /// <summary>
        /// Builds the service section
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="service"></param>
        /// <returns></returns>
        public PricingDetailContext BuildServiceContext(StructureModel structure, TransactionServiceModel service)
        {
            SetStructureData(structure);
            SetItemData(service);
            SetServiceData(service);
            return GetContext();
        }
        /// <summary>
        /// Builds the delivery section
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public PricingDetailContext BuildDeliveryContext(StructureModel structure, IPricingContextProvider item)
        {
            SetStructureData(structure);
            SetItemData(item);
            SetDeliveryData(item.Pricing, (decimal)item.TotalQuantity);
            return GetContext();
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Hands back the built context and replaces it, so the next Build call starts from empty
        /// values instead of inheriting the last section's costs.
        /// </summary>
        public PricingDetailContext GetContext()
        {
            var builtContext = Context;
            Reset();
            return builtContext;
        }
        /// <summary>
        /// Sets data at the structure level.
        /// </summary>
        /// <param name="structure"></param>
        private void SetStructureData(StructureModel structure)
        {
            Context.Structure = structure;
            // reset "cost context" properties
            Context.NominalVolume = 0;
            Context.LinealLength = 0;
            // EstimatedArea is nullable; a structure with no estimated area is treated as zero area.
            Context.Area = _unitsAPI.ConvertAreaToExternalUnits((double)structure.EstimatedArea.GetValueOrDefault());
        }
        /// <summary>
        /// Sets data at the item level.
        /// </summary>
        /// <param name="item"></param>
        private void SetItemData(IPricingContextProvider item)
        {
            Context.ItemId = item.Id;
            Context.ItemName = item.Name;
            Context.ItemType = item.GetItemType();
            Context.TrussType = item.GetTrussType();
        }
        /// <summary>
        /// Sets pricing context model data for labor.
        /// </summary>
        private void SetLaborData(IPricingContextProvider item, ItemCostBreakdownModel breakdown)
        {
            Context.Category = Fusion.Resources.Resource.PricingDetails_ProductCategoryLabor;
            // With a breakdown, only one of Overhead or LaborCost is set from its unit cost, so
            // each breakdown row carries a single kind of labour cost.
            if (breakdown != null)
            {
                if (breakdown.IsOverhead)
                {
                    Context.Overhead = breakdown.UnitCost;
                }
                else
                {
                    Context.LaborCost = breakdown.UnitCost;
                }
            }
            else
            {
                Context.LaborCost = item.Pricing.LaborCost;
                Context.Overhead = item.Pricing.Overhead;
            }
            // Work units are counted only when the item earns markup from work units, and only for
            // breakdown rows; a labour row without a breakdown always gets zero. For example 2.5
            // work units times 4 pieces gives 10.
            Context.WorkUnitAmount = item.Pricing.WorkUnitsToGetMarkup > decimal.Zero ? (breakdown?.WorkUnits * (decimal)item.TotalQuantity) ?? decimal.Zero : decimal.Zero;
        }
        /// <summary>
        /// Sets pricing context model data for services.
        /// </summary>
        private void SetServiceData(IPricingContextProvider item)
        {
            Context.Category = item.Name;
            Context.LaborCost = item.Pricing.LaborCost;
            Context.Overhead = item.Pricing.Overhead;
            // Services take WorkUnitsToGetMarkup as it stands, not multiplied by quantity.
            Context.WorkUnitAmount = item.Pricing.WorkUnitsToGetMarkup;
        }
        /// <summary>
        /// Sets pricing context model data for piece level
        /// </summary>
        /// <param name="piece"></param>
        private void SetPieceData(IPricingContextProvider item, PieceModel piece)
        {
            // The category falls back from the material category name to the manual category, then
            // the material name, then the item name. The material category itself must not be
            // null.
            Context.Category = piece.Material.MaterialCategory.MaterialCategoryName  ?? item.ManualCategory ?? piece.Material.MaterialName ?? item.Name;
            Context.MaterialCost = item.Pricing.MaterialCost;
            // Volume and length are per piece, so they are scaled by the item quantity after the
            // unit conversion.
            Context.NominalVolume = _unitsAPI.ConvertNominalVolumeToExternalUnits((double)item.NominalVolume) * item.TotalQuantity;
            Context.LinealLength = _unitsAPI.ConvertLinealLengthToExternalUnits(item.LinealLength) * item.TotalQuantity;
        }
        /// <summary>
        /// Sets pricing context model data for composite level
        /// </summary>
        private void SetPieceData(IPricingContextProvider item)
        {
            Context.Category = Fusion.Resources.Resource.PricingDetails_ProductCategoryMaterial;
            Context.MaterialCost = item.Pricing.MaterialCost;
            Context.NominalVolume = _unitsAPI.ConvertNominalVolumeToExternalUnits((double)item.NominalVolume) * item.TotalQuantity;
            Context.LinealLength = _unitsAPI.ConvertLinealLengthToExternalUnits(item.LinealLength) * item.TotalQuantity;
        }
        /// <summary>
        /// Sets pricing context model data for delivery.
        /// </summary>
        /// <param name="pricing"></param>
        /// <param name="quantity"></param>
        private void SetDeliveryData(ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPricingRecord pricing, decimal quantity)
        {
            // Per-piece delivery is scaled by quantity and the undistributed part is added once.
            // For example 3 × 10 + 5 gives 35.
            Context.DeliveryCost = ((pricing.DeliveryCost * quantity) + pricing.DeliveryCostNotDistributed);
            Context.Category = Fusion.Resources.Resource.PricingDetails_Delivery;
        }
        private PricingDetailContext Context { get; set; }

        private void Reset()
        {
            Context = new PricingDetailContext();
        }
        #endregion        
    }
}
