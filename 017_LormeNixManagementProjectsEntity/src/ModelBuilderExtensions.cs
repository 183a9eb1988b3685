/*
 * Sets up table-per-hierarchy mapping for two entity hierarchies. The pricing subtypes and the
 * facility-reference subtypes each share their base type's storage and are told apart by a byte
 * OwnerType discriminator column. Both methods return the builder they receive so that calls can
 * be chained.
 */
using System;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using LormeNix.Management.Projects.EntityFramework.Models.Facility;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public static class ModelBuilderExtensions
    {
        public static DbModelBuilder ConfigurePricing(this DbModelBuilder modelBuilder)
        {
            // Each subtype needs a distinct OwnerType value. A row is loaded as the subtype whose
            // value matches, so 3 gives a SetPricingModel.
            modelBuilder.Entity<BasePricingModel>()
                .Map<ItemPricingModel>(x => x.Requires("OwnerType").HasValue((Byte)4))
                .Map<SetPricingModel>(x => x.Requires("OwnerType").HasValue((Byte)3))
                .Map<StructurePricingModel>(x => x.Requires("OwnerType").HasValue((Byte)2))
                .Map<ServiceItemPricingModel>(x => x.Requires("OwnerType").HasValue((Byte)5))
                .Map<OrderTransactionPricingModel>(x => x.Requires("OwnerType").HasValue((Byte)1))
                .Map<InvoiceGroupPricingModel>(x => x.Requires("OwnerType").HasValue((Byte)6))
                ;
            return modelBuilder;
        }

        public static DbModelBuilder ConfigureFacilityReference(this DbModelBuilder modelBuilder)
        {
            // These two values are mapped separately from the pricing hierarchy's values.
            modelBuilder.Entity<FacilityReferenceModel>()
                .Map<StructureFacilityReferenceModel>(x => x.Requires("OwnerType").HasValue((Byte)2))
                .Map<TransactionFacilityReferenceModel>(x => x.Requires("OwnerType").HasValue((Byte)1))
                ;
            return modelBuilder;
        }
    }
}
