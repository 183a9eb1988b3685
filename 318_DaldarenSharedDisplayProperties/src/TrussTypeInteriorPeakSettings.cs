/*
 * Interior peak settings tagged with the entity type identifier of one truss type. Each
 * constructor that receives an identifier or another instance builds its own new
 * EntityTypeIdentifier from the name, ID and usage category. The tag is therefore not shared with
 * the source.
 */
using System;
using System.Runtime.Serialization;
using Daldaren;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class TrussTypeInteriorPeakSettings : InteriorPeakSettings, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
	{
		public TrussTypeInteriorPeakSettings() : base()
		{
			_typeIdentifier = new EntityTypeIdentifier();
		}

		/// <summary>
		/// With no explicit base call, the base parameterless constructor runs, so the peak values
		/// start at their defaults.
		/// </summary>
		public TrussTypeInteriorPeakSettings(EntityTypeIdentifier eType)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// The peak values are copied from settings by the base copy constructor.
		/// </summary>
		public TrussTypeInteriorPeakSettings(EntityTypeIdentifier eType, InteriorPeakSettings settings)
			: base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		public TrussTypeInteriorPeakSettings(TrussTypeInteriorPeakSettings settings)
			: base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
		}

		public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
			get
			{
				return _typeIdentifier;
			}
			set
			{
				// Unlike the constructors, the setter stores the given reference without copying
				// it.
				_typeIdentifier = value;
			}
		}

		private EntityTypeIdentifier _typeIdentifier = null;

		private TrussTypeInteriorPeakSettings(SerializationInfo info, StreamingContext context)
		{
			// The base parameterless constructor applies the defaults first, then DataIn fills the
			// fields.
			SerializeHelper.DataIn(this, info, context);
		}
	}
}
