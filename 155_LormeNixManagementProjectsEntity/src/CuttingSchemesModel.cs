/*
 * Entity Framework mapping of BusinessMgmt.CuttingSorts rows, each pairing an id with a sort file
 * name.
 */
namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("BusinessMgmt.CuttingSorts")]
    public class CuttingSchemesModel
    {
        /// <summary>
        /// The key is read from the CuttingSortsId column as a nullable Guid.
        /// </summary>
        [Column("CuttingSortsId")]
        [Key]
        public Guid? CuttingSortsId
        {
            get;
            set;
        }

        [Column("SortFileName")]
        public string SortFileName
        {
            get;
            set;
        }
    }

}
