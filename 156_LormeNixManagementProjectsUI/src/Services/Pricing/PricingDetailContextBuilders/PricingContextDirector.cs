/*
 * Assembles the pricing detail sections for an item or a service and hands them to the calculator
 * for totals. For an item the list is one material section, zero or more labor sections, then at
 * most one delivery section; a service gets its service section and an optional delivery section.
 * The builder supplies a fresh context for each section. The calculator runs only once the list is
 * complete, because its shares and rounding correction depend on the full count and on which
 * section comes last.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.UI.Shell.PricingDetails;

namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    /// <summary>
    /// Director class responsible for directing building of section contexts and calculating
    /// </summary>
    class PricingContextDirector : IPricingContextDirector
    {
        #region Fields
        private readonly IPricingContextCalculator _pricingContextCalculator;
        private readonly IPricingContextBuilder _contextBuilder;
        #endregion
        #region Constructor
        public PricingContextDirector(IPricingContextBuilder contextBuilder, IPricingContextCalculator pricingContextCalculator)
        {
            _contextBuilder = contextBuilder;
            _pricingContextCalculator = pricingContextCalculator;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Gets the list of sections
        /// </summary>
        /// <param name="pricingEngine">The pricing engine</param>
        /// <param name="structure">The structure that holds the item.</param>
        /// <param name="item">The item to obtain granular pricing data</param>
        /// <returns></returns>
        public IEnumerable<PricingDetailContext> GetPricingContextModels(IPricingEngine pricingEngine, StructureModel structure, ItemModel item)
        {
            // Order matters: the calculator puts rounding leftovers on the last entry, which is
            // the delivery section when present, otherwise the last labor section, otherwise the
            // material section.
            var pricingDetailsContext = new List<PricingDetailContext>();
            pricingDetailsContext.Add(GetMaterialContext(structure, item));
            pricingDetailsContext.AddRange(GetLaborContext(structure, item));
            pricingDetailsContext.AddRange(GetDeliveryContext(structure, item, structure.OrderTransaction.DeliveryCostCalculation.DistributionLevel));
            // Calculation mutates the contexts already in the list; the same list is returned with
            // its totals filled in.
            _pricingContextCalculator.CalculatePricingForContext(pricingEngine, structure, item, pricingDetailsContext);
            return pricingDetailsContext;
        }
        /// <summary>
        /// Gets the list of sections for services
        /// </summary>
        /// <param name="pricingEngine">The pricing engine</param>
        /// <param name="structure">The structure that holds the service.</param>
        /// <param name="service">The service to obtain granular pricing data</param>
        /// <returns></returns>
        public IEnumerable<PricingDetailContext> GetPricingContextModels(IPricingEngine pricingEngine, StructureModel structure, TransactionServiceModel service)
        {
            var pricingDetailsContext = new List<PricingDetailContext>();
            // Services skip the material and labor sections; their labor and overhead come
            // straight from the service pricing.
            pricingDetailsContext.Add(_contextBuilder.BuildServiceContext(structure, service));
            pricingDetailsContext.AddRange(GetDeliveryContext(structure, service, structure.OrderTransaction.DeliveryCostCalculation.DistributionLevel));
            _pricingContextCalculator.CalculatePricingForContext(pricingEngine, structure, service, pricingDetailsContext);
            return pricingDetailsContext;
        }

        #endregion
        #region Private Methods

        private PricingDetailContext GetMaterialContext(StructureModel structure, ItemModel item)
        {
            // Ancillary and member items are priced from their first piece, so such an item needs
            // at least one piece or First throws; all other types use the composite material
            // section.
            return item.ItemType != ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Ancillary && item.ItemType != ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Member
                            ? _contextBuilder.BuildComponentCompositeMaterialContext(structure, item)
                            : _contextBuilder.BuildAncillaryMaterialContext(structure, item, item.Pieces.First());
        }
        private IEnumerable<PricingDetailContext> GetLaborContext(StructureModel structure, ItemModel item)
        {
            var laborContextModels = new List<PricingDetailContext>();

            // When cost breakdowns are present, each one except the piece-based ones becomes a
            // labor section; if every breakdown is piece-based, no labor section is added and the
            // item's own labor cost is not used.
            if (item.ItemCostBreakdowns.Any())
            {
                laborContextModels.AddRange(item.ItemCostBreakdowns
                    .Where(breakdown => breakdown.CalculationType != CalculationType.Pieces)
                    .Select(itemCostBreakdown => _contextBuilder.BuildLaborContext(structure, item, itemCostBreakdown)));
            }
            else if (item.Pricing.LaborCost > decimal.Zero)
            {
                // With no breakdowns, a single labor section is built from the item's pricing, and
                // only when its labor cost is positive.
                laborContextModels.Add(_contextBuilder.BuildLaborContext(structure, item));
            }

            return laborContextModels;
        }
        private IEnumerable<PricingDetailContext> GetDeliveryContext(StructureModel structure, IPricingContextProvider item, DistributionLevel distributionLevel)
        {
            var deliveryCost = new List<PricingDetailContext>();

            // Delivery gets its own section only when costs are distributed per item and the item
            // has a positive delivery cost; at other levels no delivery section is produced.
            if (distributionLevel == DistributionLevel.Item && item.Pricing.DeliveryCost > decimal.Zero)
            {
                deliveryCost.Add(_contextBuilder.BuildDeliveryContext(structure, item));
            }

            return deliveryCost;
        }
        #endregion
    }
}
