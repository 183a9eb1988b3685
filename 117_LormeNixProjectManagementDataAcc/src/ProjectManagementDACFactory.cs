/*
 * Registers which data access class serves each project management entity type, by overriding
 * AddTypesManually to fill the base factory's type map. Many entity types share one data access
 * class: the group kinds share GroupDAC, set-like entities such as packages and BOM carts share
 * SetDAC, and both invoicing types share InvoicingDAC.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.DataAccess.Groups;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess
{
    /// <summary>
    /// Represents the data access factory for project management root business entities.
    /// </summary>
    public class ProjectManagementDACFactory : BaseDACFactory
    {
        #region - Constructors -
        /// <summary>
        /// Constructor for project management DAC factory.
        /// </summary>
        public ProjectManagementDACFactory()
        {
        }
        #endregion

        #region - Virtual Methods -

        /// <summary>
        /// Add the types to the type map at the time the factory is first constructed.
        /// </summary>
        protected override void AddTypesManually()
        {
            // Each group variant registered here maps to the same GroupDAC, so that class must
            // handle all of them. An entity type left out of this method gets no mapping from it.
            AddTypeToMap<StructureGroup, GroupDAC>();
            AddTypeToMap<StructureDeliveryGroup, GroupDAC>();
            AddTypeToMap<StructureProductionGroup, GroupDAC>();
            AddTypeToMap<BandingPack, GroupDAC>();
            AddTypeToMap<ProjectGroup, GroupDAC>();
            AddTypeToMap<ProjectDeliveryGroup, GroupDAC>();
            AddTypeToMap<ProjectProductionGroup, GroupDAC>();
            AddTypeToMap<InvoiceGroup, GroupDAC>();
            // AggregateSet, Package and the three BOM types map to SetDAC rather than GroupDAC.
            AddTypeToMap<AggregateSet, SetDAC>();
            AddTypeToMap<SealGroup, GroupDAC>();
            // SealGroupItem is the only item type here, and it maps to GroupItemDAC, while
            // SealGroup itself uses GroupDAC.
            AddTypeToMap<SealGroupItem, GroupItemDAC>();
            AddTypeToMap<Package, SetDAC>();
            AddTypeToMap<SupplierGroup, GroupDAC>();
            AddTypeToMap<ProductionPack, GroupDAC>();
            // The transaction-level and group-level invoicing entities share InvoicingDAC.
            AddTypeToMap<TransactionInvoicing, InvoicingDAC>();
            AddTypeToMap<GroupInvoicing, InvoicingDAC>();
            AddTypeToMap<BOMShoppingCart, SetDAC>();
            AddTypeToMap<BOMShoppingCartGroup, SetDAC>();
            AddTypeToMap<BOMMaterialGroup, SetDAC>();
        }

        #endregion
    }
}
