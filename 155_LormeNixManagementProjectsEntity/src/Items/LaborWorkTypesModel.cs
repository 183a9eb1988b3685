/*
 * Maps one labor work type row with its Guid key, a separate WorkTypeId and a display name;
 * ItemCostBreakdownModel points at it through LaborWorkTypesId, and every setter is private, so
 * only Entity Framework fills it.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.LaborWorkTypes")]
    public class LaborWorkTypesModel : ObservableObject
    {
        #region Database Mapped Columns
        [Key]
        [Column("LaborWorkTypesId")]
        public Guid Id { get; private set; }

        [Column("WorkTypeId")]
        public Guid WorkTypeId { get; private set; }

        [Column("WorkTypeName")]
        public string WorkTypeName { get; private set; }
        #endregion Database Mapped Columns
    }
}
