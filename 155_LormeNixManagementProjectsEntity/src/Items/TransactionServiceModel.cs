/*
 * Maps a service line attached to a structure, and optionally to a set, so it can be priced like
 * an item. It reports the item pricing level and the service item type, takes its name from the
 * linked service configuration, and returns fixed values for the aggregate set, length, truss
 * type, manual category and volume that pricing asks of items. Its first pricing row, if any, is
 * its pricing record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Fusion.Resources;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.TransactionServices")]
    public class TransactionServiceModel : IPriceableTransactionService, IPricingContextProvider
    {
        [InverseProperty("Service")]
        internal ICollection<ServiceItemPricingModel> Pricings { get; } = new List<ServiceItemPricingModel>();


        [Column("TransactionServicesId")]
        public Guid Id { get; internal set; }

        [Column("TransactionServices_Id")]
        [Key]
        public long? DatabaseId { get; private set; }

        [Column("Structures_Id")]
        [ForeignKey("Structure")]
        public long StructureDbId { get; private set; }

        [Column("Sets_Id")]
        [ForeignKey("Set")]
        public long? SetDbId { get; private set; }

        [Column("ServicesId")]
        [ForeignKey("ServiceConfiguration")]
        public Guid ServiceId { get; private set; }

        [Column("CanApplyTax")]
        public bool CanApplyTax { get; set; }

        [Column("Quantity")]
        public int Quantity { get; internal set; }

        [NotMapped]
        public float TotalQuantity
        {
            get => Quantity;
            // The setter casts to int, which truncates toward zero: 2.7 becomes 2 and -1.5 becomes
            // -1.
            set => Quantity = (int) value;
        }

        [NotMapped]
        public PricingLevel PricingGroupLevel => PricingLevel.Item;

        [NotMapped]
        public IPricingRecord Pricing => Pricings.FirstOrDefault();

        [NotMapped]
        public long? AggregateSetDbId => null;

        [NotMapped]
        public Guid? AggregateSetId => null;

        /// <summary>
        /// Reads through the navigation, so ServiceConfiguration must be loaded; with it null this
        /// getter throws NullReferenceException.
        /// </summary>
        [NotMapped]
        public string Name => ServiceConfiguration.Name;

        [NotMapped]
        public ItemAndPieceType ItemType => ItemAndPieceType.ServiceItem;

        public StructureModel Structure { get; private set; }

        public SetModel Set { get; private set; }

        public ServiceConfigurationModel ServiceConfiguration { get; internal set; }


        [NotMapped]
        public double LinealLength => 0.0;

        public string GetTrussType()
        {
            return Resource.PricingDetails_NotApplicable;
        }

        public string GetItemType()
        {
            return Resource.PricingDetails_ProductCategoryServices;
        }


        [NotMapped]
        string IPricingContextProvider.ManualCategory => string.Empty;

        [NotMapped]
        float IPricingContextProvider.NominalVolume => 0.0F;
    }
}
