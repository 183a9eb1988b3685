/*
 * Extends the speed web zone settings with an entity type identifier that names the truss type the
 * settings belong to. Constructors copy the identifier's name, ID and usage category into a new
 * EntityTypeIdentifier, so the source identifier instance is not shared. The zone settings
 * themselves are passed on to the base constructor. Deserialization fills the instance through
 * SerializeHelper.DataIn.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TrussTypeSpeedWebZoneSettings: SpeedWebZoneSettings, IPersist, ISerializable
    {
        /// <summary>
        /// Replaced wholesale by the TrussTypeSpeedWebZoneIdentifier setter, which stores the given
        /// reference without copying it.
        /// </summary>
        private EntityTypeIdentifier _typeIdentifier;

        #region Constructors
        public TrussTypeSpeedWebZoneSettings()
            : base()
        {
            _typeIdentifier = new EntityTypeIdentifier();
        }

        public TrussTypeSpeedWebZoneSettings(EntityTypeIdentifier entityTypeIdentifier)
            : base()
        {
            // The base zone settings stay at their defaults; only the identifier comes from the
            // argument.
            _typeIdentifier = new EntityTypeIdentifier(entityTypeIdentifier.EntityTypeName, entityTypeIdentifier.EntityTypeID, entityTypeIdentifier.TypeUsageCategory);
        }
        public TrussTypeSpeedWebZoneSettings(EntityTypeIdentifier entityTypeIdentifier, SpeedWebZoneSettings speedWebZoneSettings)
            : base(speedWebZoneSettings)
        {
            _typeIdentifier = new EntityTypeIdentifier(entityTypeIdentifier.EntityTypeName, entityTypeIdentifier.EntityTypeID, entityTypeIdentifier.TypeUsageCategory);
        }
        public TrussTypeSpeedWebZoneSettings(TrussTypeSpeedWebZoneSettings settings)
            : base(settings)
        {
            // Reads all three fields from the source's identifier, so a source whose identifier is
            // null throws NullReferenceException here.
            _typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeSpeedWebZoneIdentifier.EntityTypeName, settings.TrussTypeSpeedWebZoneIdentifier.EntityTypeID, settings.TrussTypeSpeedWebZoneIdentifier.TypeUsageCategory);
        }
        
        #endregion

        public EntityTypeIdentifier TrussTypeSpeedWebZoneIdentifier
        {
            get { return _typeIdentifier; }
            set { _typeIdentifier = value; }
        }
        #region Serialization

        /// <summary>
        /// This constructor is called during deserialization.
        /// </summary>
        /// <param name="info">_</param>
        /// <param name="context">_</param>
        private TrussTypeSpeedWebZoneSettings(SerializationInfo info, StreamingContext context)
        {
            // No base constructor is named, so the parameterless SpeedWebZoneSettings constructor
            // runs first and DataIn then fills this instance from the serialized data.
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion Serialization
    }
}
