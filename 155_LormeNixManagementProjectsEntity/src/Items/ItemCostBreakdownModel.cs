/*
 * Maps one cost breakdown row of an item: the item it belongs to, a labor work type, a number of
 * work units, a unit cost and a stored calculation type. Entity Framework fills it from the
 * BusinessMgmt.ItemCostBreakdowns table and resolves the Item and LaborWorkType navigations from
 * the two foreign key columns. Most setters are private or internal, so outside the assembly the
 * row is read-only.
 */
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.ItemCostBreakdowns")]
    public class ItemCostBreakdownModel : ObservableObject, IBusinessObjectModel
    {
        /// <summary>
        /// Resolved from Items_Id, which matches ItemModel.DatabaseId (the item table's long key),
        /// not the item's Guid Id.
        /// </summary>
        public ItemModel Item { get; private set; }
        public LaborWorkTypesModel LaborWorkType { get; private set; }

        #region BusinessObject
        [NotMapped]
        public BusinessObjectType BusinessObjectType => BusinessObjectType.Item;
        #endregion BusinessObject

        #region Database Mapped Columns
        [Key]
        [Column("ItemCostBreakdownsId")]
        public Guid Id { get; private set; }

        /// <summary>
        /// A long row number kept beside the Guid key; it is not the key of this table.
        /// </summary>
        [Column("ItemCostBreakdowns_Id")]
        public long DatabaseId { get; private set; }

        [Column("LaborWorkTypesId")]
        [ForeignKey("LaborWorkType")]
        public Guid LaborWorkTypesId { get; private set; }

        [Column("WorkUnits")]
        public decimal WorkUnits { get; internal set; }

        [Column("Items_Id", Order = 0)]
        [ForeignKey("Item")]
        public long Items_Id { get; private set; }

        [Column("CalculationType")]
        public byte CalculationTypeByte { get; internal set; }

        [Column("UnitCost")]
        public decimal UnitCost { get; internal set; }
        #endregion Database Mapped Columns

        #region Property Helpers
        [NotMapped]
        public CalculationType CalculationType
        {
            // A plain cast: a stored byte with no named CalculationType member still comes back,
            // as an unnamed enum value.
            get { return (CalculationType)this.CalculationTypeByte; }
        }
        #endregion Property Helpers

        /// <summary>
        /// Whether the cost is an overhead (the column the breakdown's DAC, part 117, reads and
        /// stores); the pricing details of part 156 show it apart from the labor cost.
        /// </summary>
        [Column("IsOverhead")]
        public bool IsOverhead { get; internal set; }
    }
}
