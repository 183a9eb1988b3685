/*
 * Maps a set row that groups items, transaction services, nested sub-sets, package links and set
 * pricings within a structure, and exposes it to pricing through IPriceableSet. Entity Framework
 * fills the navigation collections through the InverseProperty pairs, and the pricing side reads
 * them back through the explicit interface members. The priceable items of a set are its items
 * that have no associated linked component, followed by all of its services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.Sets")]
    public class SetModel : IPriceableSet
    {
        [InverseProperty("Set")]
        internal ICollection<ItemModel> Items { get; } = new List<ItemModel>();

        [InverseProperty("Set")]
        internal ICollection<TransactionServiceModel> Services { get; } = new List<TransactionServiceModel>();

        [InverseProperty("ParentSet")]
        internal ICollection<SetModel> SubSets { get; } = new List<SetModel>();

        [InverseProperty("Set")]
        internal ICollection<TransactionGroupPackageModel> TransactionGroupPackages { get; } = new List<TransactionGroupPackageModel>();

        [InverseProperty("Set")]
        internal ICollection<SetPricingModel> Pricings { get; } = new List<SetPricingModel>();



        [Column("Sets_Id")]
        [Key]
        public long? DatabaseId { get; private set; }

        [Column("SetsId")]
        public Guid Id { get; set; }

        [Column("Structures_Id")]
        [ForeignKey("Structure")]
        public long StructureId { get; set; }

        [Column("SetName")]
        public string Name { get; set; }

        [Column("ParentSets_Id")]
        [ForeignKey("ParentSet")]
        public long? ParentSetDatabaseId { get; private set; }

        [NotMapped]
        public PricingLevel PricingGroupLevel => PricingLevel.Set;

        [NotMapped]
        public IPricingRecord Pricing 
        {
            get
            {
                // Returns null when no pricing row is loaded, otherwise the first one in
                // collection order.
                if (!Pricings.Any())
                {
                    return null;
                }
                return Pricings.First();
            }
        }

        public StructureModel Structure { get; private set; }

        public SetModel ParentSet { get; private set; }


        private readonly Lazy<IEnumerable<ItemModel>> _filteredItems;

        public SetModel()
        {
            // The Lazy caches only the deferred Where query from FilterItems, not its results, so
            // each enumeration re-reads the current Items.
            _filteredItems = new Lazy<IEnumerable<ItemModel>>(FilterItems);
        }


        IEnumerable<IPriceableSet> IPriceableSet.SubSets => SubSets;

        /// <summary>
        /// Builds a new list of the filtered items on each read and appends the services after
        /// them, so items always come before services.
        /// </summary>
        IEnumerable<IPriceableItem> IPriceableSet.Items => new List<IPriceableItem>(_filteredItems.Value).Concat(Services);


        private IEnumerable<ItemModel> FilterItems()
        {
            // All is true for an empty sequence, so an item with no component links is kept; an
            // item is dropped as soon as one of its links has an AssociatedItemDatabaseId.
            return Items.Where(x => x.ComponentLinkedItems.All(y => !y.AssociatedItemDatabaseId.HasValue));
        }
    }
}
