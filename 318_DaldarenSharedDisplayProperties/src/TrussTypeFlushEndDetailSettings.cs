/*
 * Extends the flush end detail settings with the entity type identifier of the truss type they
 * belong to. Each constructor builds its own EntityTypeIdentifier from the given values instead of
 * keeping the caller's object. The property setter, by contrast, stores whatever object it is
 * given. The serialization constructor fills the object through SerializeHelper.DataIn rather than
 * the base class's serialization constructor.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class TrussTypeFlushEndDetailSettings : FlushEndDetailSettings, IPersist, ISerializable
	{
		private EntityTypeIdentifier _typeIdentifier;

		public TrussTypeFlushEndDetailSettings()
		{
			_typeIdentifier = new EntityTypeIdentifier();
		}

		public TrussTypeFlushEndDetailSettings(EntityTypeIdentifier eType)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// Copies the base flush settings from settings and tags the result with a copy of eType.
		/// </summary>
		public TrussTypeFlushEndDetailSettings(EntityTypeIdentifier eType, FlushEndDetailSettings settings)
			: base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		public TrussTypeFlushEndDetailSettings(TrussTypeFlushEndDetailSettings settings)
			: base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
		}

		private TrussTypeFlushEndDetailSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
			get
			{
				return _typeIdentifier;
			}
			set
			{
				_typeIdentifier = value;
			}
		}
	}
}
