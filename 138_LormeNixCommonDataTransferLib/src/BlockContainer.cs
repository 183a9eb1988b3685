using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Container for data blocks
	/// package as a lists of serializable block data objects.
	/// </summary>
	[PersistentlySerializable]
	public sealed class BlockContainer : PersistedData
	{
		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		private BlockContainer()
		{
			// These assignments go through the setters, which turn null into empty collections, so
			// a new or deserialized container never holds null lists.
			Schemesets = null;
			Settings = null;
			MaterialInfo = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public static BlockContainer Create( BlockType type )
		{
			// The constructor is private, so every instance built in code comes from here with an
			// explicit block type.
			return new BlockContainer { Type = type };
		}

		#endregion constructors

		#region public properties

		/// <summary>
		/// Id of the block.
		/// </summary>
		[XmlAttribute]
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}
		private Guid _id;

		/// <summary>
		/// The type of block data serializer to use for this block.
		/// </summary>
		[XmlAttribute]
		public BlockType Type
		{
			get { return _type; }
			set { _type = value; }
		}
		private BlockType _type;

		/// <summary>
		/// Block-Level Schemesets
		/// </summary>
		public List<SchemeSetData> Schemesets
		{
			get { return _schemesets; }
			// Null becomes an empty list, so the getter never returns null.
			set { _schemesets = value ?? new List<SchemeSetData>(); }
		}
		private List<SchemeSetData> _schemesets;

		/// <summary>
		/// Block-level settings
		/// </summary>
		public List<SettingsData> Settings
		{
			get { return _settings; }
			set { _settings = value ?? new List<SettingsData>(); }
		}
		private List<SettingsData> _settings;

		/// <summary>
		/// Block-level Material Management stuff, symbols, aliases, and validation rules of set
		/// </summary>
		public MaterialDataSets MaterialInfo
		{
			get { return _materialInfo; }
			// Null becomes an empty MaterialDataSets.
			set { _materialInfo = value ?? new MaterialDataSets(); }
		}
		private MaterialDataSets _materialInfo;

		#endregion public properties

		#region enumeration - block data types

		/// <summary>
		/// Types of block data.
		/// </summary>
		[PersistentlySerializable]
		public enum BlockType
		{
			/// <summary>
			/// The serializer for a block is chosen from this value. Renaming or reordering members
			/// can change how stored blobs are read.
			/// </summary>
			Costing
		}

		#endregion enumeration - block data types
	}
}
