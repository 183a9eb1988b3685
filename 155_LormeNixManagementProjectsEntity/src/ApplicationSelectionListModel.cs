/*
 * Entity Framework mapping of one BusinessMgmt.ApplicationSelectionLists row: a named list with an
 * integer position, grouped under a category Guid.
 */
namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("BusinessMgmt.ApplicationSelectionLists")]
    public sealed class ApplicationSelectionListModel
    {
        /// <summary>
        /// Holds the category link only as a Guid; no navigation property is declared.
        /// </summary>
        [Column("ApplicationSelectionListCategoriesId")]
        public Guid CategoryId { get; set; }

        [Column("ApplicationSelectionListsId")]
        [Key]
        public Guid Id { get; set; }

        [Column("ListName")]
        public string ListName { get; set; }

        [Column("ItemOrder")]
        public int ItemOrder { get; set; }
    }
}
