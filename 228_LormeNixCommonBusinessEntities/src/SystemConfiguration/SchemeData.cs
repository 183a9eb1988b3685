/*
 * Serializable record of one named scheme: its data version, a settings blob and its dependency
 * list.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	[Serializable]
	[PersistentlySerializable]
	public sealed class SchemeData
	{
		private string _name;
		private string _dataVersionString;
		private MemoryBlob _settings;
		private DependencyData[] _dependencies = new DependencyData[0];

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		[XmlAttribute("DataVersion")]
		public string DataVersionString
		{
			get { return _dataVersionString; }
			set { _dataVersionString = value; }
		}

		/// <summary>
		/// Computed view of DataVersionString, which is the value that gets serialized. A null
		/// string reads as SchemaVersion.Empty, and assigning null clears the string.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public SchemaVersion DataVersion
		{
			get
			{
				if (_dataVersionString != null)
				{
					return new SchemaVersion(_dataVersionString);
				}
				return SchemaVersion.Empty;
			}
			set { _dataVersionString = value == null ? null : value.ToString(); }
		}

		public MemoryBlob Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public DependencyData[] Dependencies
		{
			get { return _dependencies; }
			// Null becomes an empty array, so Dependencies is never null and callers can iterate
			// it directly.
			set { _dependencies = value ?? new DependencyData[0]; }
		}
	}
}
