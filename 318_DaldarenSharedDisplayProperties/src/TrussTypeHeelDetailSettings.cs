/*
 * Extends HeelDetailSettings with an EntityTypeIdentifier that ties the heel settings to a truss
 * type. The constructors that take an identifier or another instance build a new identifier from
 * its name, ID and usage category instead of keeping the caller's object.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TrussTypeHeelDetailSettings : HeelDetailSettings, IPersist, ISerializable
    {
        private EntityTypeIdentifier _typeIdentifier;

        public TrussTypeHeelDetailSettings() : base()
        {
            _typeIdentifier = new EntityTypeIdentifier();
        }
        public TrussTypeHeelDetailSettings(EntityTypeIdentifier eType) : base()
        {
            // A new identifier is created from the fields of eType, so later changes to eType do
            // not reach this object.
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }
        public TrussTypeHeelDetailSettings(EntityTypeIdentifier eType, HeelDetailSettings settings) : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }
        public TrussTypeHeelDetailSettings(TrussTypeHeelDetailSettings settings)
            : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(
                settings.TrussTypeEndDetailIdentifier.EntityTypeName,
                settings.TrussTypeEndDetailIdentifier.EntityTypeID,
                settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
        }

        /// <summary>
        /// Deserialization constructor; after the implicit parameterless base constructor runs,
        /// SerializeHelper.DataIn fills the object from info.
        /// </summary>
        private TrussTypeHeelDetailSettings( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// The setter stores the given identifier directly, unlike the constructors.
        /// </summary>
        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
        {
            get => _typeIdentifier;
            set => _typeIdentifier = value;
        }
    }
}
