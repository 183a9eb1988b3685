namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Foundation.Utilities;

    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Represents a generic entity key value pair.
    /// </summary>
    [Table("Common.Settings")]
    public class SettingsModel
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [Column("SettingsId")]
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or ses the setting binary data if the setting was saved as binary data.
        /// </summary>
        /// <value>The setting binary data.</value>
        [Column("SettingBinaryData")]
        public byte[] SettingBinaryData { get; set; }

        /// <summary>
        /// Gets or sets the type of the setting.
        /// </summary>
        [Column("SettingType")]
        public string SettingType { get; set; }

        /// <summary>
        /// Gets or sets the date that this setting object was first created.
        /// </summary>
        [Column("CreatedDate")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets the record version.
        /// </summary>
        /// <value>The record version.</value>
        [Timestamp]
        [Column("RecordVersion")]
        public byte[] RecordVersion { get; internal set; }

        /// <summary>
        /// Gets or ses the setting XML data if the setting was saved as XML data.
        /// </summary>
        /// <value>The setting XML data.</value>
        [Column("SettingXMLData")]
        public string SettingXmlData { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SetingDataType" /> byte value the defines what the value
        /// held in this <see cref="SettingsModel" />'s <see cref="SettingXmlData" /> or
        /// <see cref="SettingBinaryData" /> is or represents.
        /// </summary>
        /// <value>The type of the setting data.</value>
        [Column("SettingDataType")]
        public byte SettingDataTypeByte { get; set; }

        /// <summary>
        /// Gets the owner id.
        /// </summary>
        /// <value>The owner identifier.</value>
        [Column("OwnerId")]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Gets the type of the owner.
        /// </summary>
        /// <value>The type of the owner.</value>
        [Column("OwnerType")]
        public byte OwnerTypeByte { get; set; }

        /// <summary>
        /// Gets or sets the version of our data.
        /// </summary>
        /// <value>The data version.</value>
        [Column("DataVersion")]
        public string DataVersion { get; set; }
    }
}
