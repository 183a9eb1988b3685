/*
 * Holds a byte count for one display properties object plus child entries, forming a tree that
 * GetChildData turns into tables. Sizes only grow, through AddPropertiesSize and AddChild.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.DisplayProperties.PropertySettings
{
	public class PropertiesStorageSize
	{
		private IDisplayProperties _displayProperties;
		private long _storageSizeBytes = 0;

		private bool _storageSizeInitialized = false;

		private readonly List<PropertiesStorageSize> _children = new List<PropertiesStorageSize>();

		public PropertiesStorageSize(IDisplayProperties displayProperties)
		{
			_displayProperties = displayProperties;
		}

		public long StorageSizeBytes
		{
			get
			{
				return _storageSizeBytes;
			}
		}

		/// <summary>
		/// Bytes divided by 1024 squared: 3,145,728 bytes is 3.0, which StorageSizeMB shows as
		/// "3.00 MB".
		/// </summary>
		private float StorageSizeInMB
		{
			get
			{
				return (float)(_storageSizeBytes / (Math.Pow(1024, 2)));
			}
		}

		private float StorageSizeInGB
		{
			get
			{
				return (float)(StorageSizeInMB / 1024);
			}
		}

		public bool StorageSizeInitialized
		{
			get
			{
				return _storageSizeInitialized;
			}
		}

		public string Name
		{
			get
			{
				return _displayProperties?.DisplayPropertyName;
			}
		}

		public string StorageSizeMB
		{
			get
			{
				return string.Format("{0:F} MB", StorageSizeInMB);
			}
		}

		public string StorageSizeGB
		{
			get
			{
				return string.Format("{0:F} GB", StorageSizeInGB);
			}
		}

		public IEnumerable<PropertiesStorageSize> Children
		{
			get
			{
				return _children;
			}
		}

		/// <summary>
		/// Adds the child's bytes as they are now. Bytes the child gains afterwards are not added
		/// to this total.
		/// </summary>
		public void AddChild(PropertiesStorageSize child)
		{
			_children.Add(child);
			AddPropertiesSize(child._storageSizeBytes);
		}

		public void AddPropertiesSize(long size)
		{
			_storageSizeBytes += size;
			// Marked initialized once any size is added, even zero.
			_storageSizeInitialized = true;
		}

		public DataSet GetChildData()
		{
			return Utilities.DisplayPropertiesStorageSizeUtilities.PopulateStorageSizeDataSet(this);
		}

		override public string ToString()
		{
			return string.Format("{0}", StorageSizeBytes);
		}

		/// <summary>
		/// Narrows the byte count to int, so sizes above int.MaxValue do not fit.
		/// </summary>
		public static implicit operator int(PropertiesStorageSize propertiesStorageSize)
		{
			return (int)propertiesStorageSize.StorageSizeBytes;
		}

		public bool DisplayStorageData { get; set; } = false;
	}
}
