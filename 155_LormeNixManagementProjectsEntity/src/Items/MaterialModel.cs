/*
 * Maps one material row and derives from it the MaterialKey that material cost lookups use, such
 * as the stock-length check in ItemModel.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Materials.Common;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("MaterialMgmt.Materials")]
    public class MaterialModel
    {
        private readonly Lazy<MaterialKey> _materialKey;

        public MaterialModel()
        {
            // The lambda reads DatabaseId, Id and CategoriesId on first access, not at
            // construction, so the key reflects the loaded values; if it is read before loading,
            // it keeps the defaults for the life of the object.
            this._materialKey = new Lazy<MaterialKey>(() => MaterialKey.Create(this.DatabaseId, this.Id, this.CategoriesId));
        }

        #region Database Mapped Columns
        [Column("MaterialCategoriesId")]
        [ForeignKey("MaterialCategory")]
        public Guid CategoriesId { get; private set; }

        [Column("Materials_Id")]
        [Key]
        public int DatabaseId { get; private set; }

        [Column("MaterialsID")]
        public Guid Id { get; private set; }

        [Column("MaterialName")]
        public string MaterialName { get; internal set; }
        #endregion Database Mapped Columns

        #region Navigation Properties
        public virtual MaterialCategoryModel MaterialCategory { get; set; }
        #endregion Navigation Properties

        #region Property Helpers
        [NotMapped]
        public MaterialKey MaterialKey => this._materialKey.Value;
        #endregion Property Helpers
    }
}
