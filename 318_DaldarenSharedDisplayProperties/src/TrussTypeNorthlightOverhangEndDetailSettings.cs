using LormeNix.DisplayProperties;
using LormeNix.Settings.Kernel;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.Fabrication.TrussDataExchanger;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The settings for detail type where the detail applies to a truss type.
	/// This is environment dependent and the monster truss code does not know how to render it.
	/// </summary>
	[Serializable]

	
	public class TrussTypeNorthlightOverhangEndDetailSettings : NorthlightOverHangEndDetailSettings, IPersist, ISerializable
	{
		/// <summary>
		/// Links these settings to one truss type by ID; the name is only for display and may be
		/// refreshed.
		/// </summary>
		private EntityTypeIdentifier _typeIdentifier;
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the TrussTypeNorthlightOverhangEndDetailSettings class.
		/// </summary>
		public TrussTypeNorthlightOverhangEndDetailSettings ()
		{
			// Starts with an empty identifier so TrussTypeEndDetailIdentifier is never null after
			// construction.
			_typeIdentifier = new EntityTypeIdentifier();
		}

		/// <summary>
		/// Initializes a new instance of the TrussTypeNorthlightOverhangEndDetailSettings class.
		/// </summary>
		/// <param name="eType">The element type to associate the detail with.</param>
		public TrussTypeNorthlightOverhangEndDetailSettings (EntityTypeIdentifier eType)
		{
			// Copies the identifier so later renames on the caller's object do not change this
			// one.
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// Takes the detail values from settings and the identity from eType, giving an existing
		/// detail to another type.
		/// </summary>
		public TrussTypeNorthlightOverhangEndDetailSettings(EntityTypeIdentifier eType, NorthlightOverHangEndDetailSettings settings):base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="settings">The object to copy.</param>
		public TrussTypeNorthlightOverhangEndDetailSettings(TrussTypeNorthlightOverhangEndDetailSettings settings) : base(settings)
		{
			// Deep copies the identifier, so renaming the copy's type leaves the source unchanged.
			_typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private TrussTypeNorthlightOverhangEndDetailSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Does not chain to a base serialization constructor; all state comes through
			// SerializeHelper.
			SerializeHelper.DataIn(this, info, context);
		}
		
		#endregion

		//public properties

		/// <summary>
		///Get/set the entityTypeIdentifer for this ovehangDetail type.
		/// </summary>
		public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
			get  { return _typeIdentifier; }
			set { _typeIdentifier = value; }
		}
	}
}
