using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Plate press settings for a specific joint.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class PlatePressEntityTypeData : XmlSerializableBase, LormeNix.EngineeringApp.IPlatePressEntityTypeData
    {
        /// <summary>
        /// The plate press settings type.
        /// </summary>
        short _platePressSettingsType;

        /// <summary>
        /// Gets or sets the type of the plate press settings.
        /// </summary>
        /// <value>
        /// The type of the plate press settings.
        /// </value>
        public short PlatePressSettingsType
        {
            get
            {
                return _platePressSettingsType;
            }
            set
            {
                // Stored as a raw short with no range check.
                _platePressSettingsType = value;
            }
        }

        /// <summary>
        /// The entity type id for this data.
        /// </summary>
        Guid _entityTypeId;
        /// <summary>
        /// The entity type id for this object.
        /// </summary>
        public Guid EntityTypeId
        {
            get
            {
                return _entityTypeId;
            }
            set
            {
                _entityTypeId = value;
            }
        }
    }
}
