namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;

    using LormeNix.Administration.BusinessEntities.TrackingPoints;

    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    ///     Model equivalent
    /// </summary>
    [Table("BusinessMgmt.ProductionDetails")]
    public sealed class ProductionDetailsModel
    {
        /// <summary>
        ///     Gets the type of the owner.
        /// </summary>
        /// <value>
        ///     The type of the owner.
        /// </value>
        [NotMapped]
        public BusinessObjectType OwnerType => (BusinessObjectType)this.OwnerTypeByte;

        /// <summary>
        ///     <para>Gets or sets the <see cref="ProductionDetailsModel" /> owner.</para>
        ///     <para>This is a B1 entity that has a 1-to-1 dependency to a <see cref="ProductionDetailsModel" />.</para>
        /// </summary>
        /// <value>The owner database identifier.</value>
        [Column("Owner_Id")]
        [Key]
        public long OwnerDatabaseId { get; private set; }

        /// <summary>
        /// Gets the cutting schemes this production detail specifies.
        /// </summary>
        /// <value>
        /// The cutting schemes.
        /// </value>
        public CuttingSchemesModel CuttingSchemes { get; private set; }

        #region Properties

        /// <summary>
        ///     Gets or sets the Type of this <see cref="ProductionDetailsModel" />'s <see cref="OwnerDatabaseId" />
        /// </summary>
        /// <value>The type of the owner.</value>
        [Column("OwnerType")]
        public byte OwnerTypeByte { get; private set; }

        /// <summary>
        ///     Gets ors sets either null or a specified <see cref="WorkStationModel" /> intended for this
        ///     <see cref="ProductionDetailsModel" />.
        /// </summary>
        [Column("WorkStationsId")]
        public Guid? WorkStationId { get; set; }

        /// <summary>
        ///     Gets or sets the cutting sorts id.
        /// </summary>
        /// <value>The cutting sorts id.</value>
        [ForeignKey("CuttingSchemes")]
        [Column("CuttingSortsId")]
        public Guid? CuttingSortsId { get; set; }

        #endregion
    }
}
