/*
 * Describes a DataMover template as a serializable tree: the template holds areas, each area holds
 * providers, and each provider holds selected data ids and selection rules, with areas and
 * providers sharing an Id and optional Blob through ITemplateNode. It also carries the export
 * options, import mode, action, file name and the source and target connection details. Every list
 * and connection property turns null into a fresh empty value, so after construction none of them
 * reads as null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Serializable representation of the XML "template" file used by the DataMover tool.
	/// Intended to capture all of the information a user needs to enter in the DataMover UI
	/// so that the same selections can be made later, this type does not provide meaningful
	/// run-time functionality but simply acts as serialization helper.
	/// </summary>
	[PersistentlySerializable]
	public sealed class DataMoverTemplate
	{
		/// <summary>
		/// New templates start at this version through the _schemaVersion initializer; a
		/// deserialized file can replace it with the value stored in its SchemaVersion attribute.
		/// </summary>
		const int _currentSchemaVersion = 4;

		public DataMoverTemplate()
		{
			// Callers have expectation of reference stability on this collection so don't recreate it with each
			// initialization.
			Areas = null;
			ExportOptions = null;

			// Passing null through the setters stores empty ConnectionDetails, which lets
			// FromDBSpecified and ToDBSpecified read IsEmpty without a null check.
			FromDB = null;
			ToDB = null;
		}

		public static int CurrentSchemaVersion
		{
			get { return _currentSchemaVersion; }
		}

		[XmlAttribute]
		public int SchemaVersion
		{
			get { return _schemaVersion; }
			set { _schemaVersion = value; }
		}
		int _schemaVersion = _currentSchemaVersion;

		#region Serialized data properties

		public List<Area> Areas
		{
			get { return _areas; }
			set { _areas = value ?? new List<Area>(); }
		}
		List<Area> _areas;

		public List<System.Guid> ExportOptions
		{
			get { return _exportOptions; }
			set { _exportOptions = value ?? new List<System.Guid>(); }
		}
		List<System.Guid> _exportOptions;

		public LormeNix.Common.BusinessManagers.SystemConfiguration.ImportMode ImportMode
		{
			get { return _importMode; }
			set { _importMode = value; }
		}
		LormeNix.Common.BusinessManagers.SystemConfiguration.ImportMode _importMode;

		[Obsolete( "Only for deserializing older files. Moving forward should use the FromDB property" )]
		public string DBConnFrom
		{
			get { return _dbConnFrom; }
			set { _dbConnFrom = value; }
		}
		string _dbConnFrom;

		public SqlHelper.ConnectionDetails FromDB
		{
			get { return _fromDB; }
			set { _fromDB = value ?? new SqlHelper.ConnectionDetails(); }
		}
		SqlHelper.ConnectionDetails _fromDB;

		/// <summary>
		/// Following the XmlSerializer Specified convention, FromDB is written only when its
		/// connection details are not empty.
		/// </summary>
		public bool FromDBSpecified
		{
			get { return !_fromDB.IsEmpty; }
		}

		[Obsolete( "Only for deserializing older files. Moving forward should use the ToDB property" )]
		public string DBConnTo
		{
			get { return _dbConnTo; }
			set { _dbConnTo = value; }
		}
		string _dbConnTo;

		public SqlHelper.ConnectionDetails ToDB
		{
			get { return _toDB; }
			set { _toDB = value ?? new SqlHelper.ConnectionDetails(); }
		}
		SqlHelper.ConnectionDetails _toDB;

		/// <summary>
		/// Same rule as FromDBSpecified, applied to ToDB.
		/// </summary>
		public bool ToDBSpecified
		{
			get { return !_toDB.IsEmpty; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}
		string _fileName;

		public DataTransferOptions.Action Action
		{
			get { return _action; }
			set { _action = value; }
		}
		DataTransferOptions.Action _action;

		#endregion Serialized data properties

		#region Nested types

		public sealed class Data
		{
			[XmlAttribute]
			public string Id
			{
				get { return _id; }
				set { _id = value; }
			}
			string _id;
		}

		public sealed class Provider : ITemplateNode
		{
			#region Serialized data properties

			[XmlAttribute]
			public Guid Id
			{
				get { return _id; }
				set { _id = value; }
			}
			Guid _id;

			public MemoryBlob Blob
			{
				get { return _blob; }
				set { _blob = value; }
			}
			MemoryBlob _blob;

			public List<Data> DataItems
			{
				get { return _dataItems; }
				set { _dataItems = value ?? new List<Data>(); }
			}
			/// <summary>
			/// Both the initializer and the setter keep this list non-null, whether the object is
			/// built in code or by deserialization.
			/// </summary>
			List<Data> _dataItems = new List<Data>();

			[XmlArrayItem( "Rule" )]
			public List<ActiveSelectionRule> SelectionRules
			{
				get { return _selectionRules; }
				set { _selectionRules = value ?? new List<ActiveSelectionRule>(); }
			}
			List<ActiveSelectionRule> _selectionRules = new List<ActiveSelectionRule>();

			#endregion Serialized data properties
		}

		public sealed class SelectionRuleData
		{
			[XmlAttribute]
			public string Substring
			{
				get { return _substring; }
				set { _substring = value; }
			}
			string _substring;
		}

		public sealed class ActiveSelectionRule
		{
			[XmlAttribute]
			public string NodePath
			{
				get { return _nodePath; }
				set { _nodePath = value; }
			}
			string _nodePath;

			/// <summary>
			/// Stored as a plain int rather than an enum, so the serialized attribute carries the
			/// number itself.
			/// </summary>
			[XmlAttribute]
			public int Type
			{
				get { return _type; }
				set { _type = value; }
			}
			int _type;

			public SelectionRuleData Data
			{
				get { return _data; }
				set { _data = value; }
			}
			SelectionRuleData _data;
		}

		public sealed class Area : ITemplateNode
		{
			#region Serialized data properties

			[XmlAttribute]
			public Guid Id
			{
				get { return _id; }
				set { _id = value; }
			}
			Guid _id;

			public MemoryBlob Blob
			{
				get { return _blob; }
				set { _blob = value; }
			}
			MemoryBlob _blob;

			public List<Provider> Providers
			{
				get { return _providers; }
				set { _providers = value ?? new List<Provider>(); }
			}
			/// <summary>
			/// As with Provider's lists, this list starts empty and a null assignment yields a new
			/// empty list.
			/// </summary>
			List<Provider> _providers = new List<Provider>();

			#endregion Serialized data properties
		}

		/// <summary>
		/// Lets code handle Area and Provider nodes alike by their Id and Blob.
		/// </summary>
		public interface ITemplateNode
		{
			Guid Id { get; set; }
			MemoryBlob Blob { get; set; }
		}

		#endregion Nested types
	}
}
