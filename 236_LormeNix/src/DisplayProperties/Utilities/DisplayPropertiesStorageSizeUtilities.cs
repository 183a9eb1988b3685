/*
 * Measures how many bytes display properties take when serialized with BinaryFormatter, building
 * PropertiesStorageSize trees, and lays out the first level of a tree as a DataSet.
 * CalcStorageSize sizes each node through StorageSizeForProperties and
 * CalculateStorageSizeForProperties and recurses into its children. PopulateStorageSizeDataSet
 * then reads the resulting tree.
 */
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using System;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.DisplayProperties.PropertySettings;
using LormeNix.DisplayProperties.Utilities.StringInterpolation;

namespace LormeNix.DisplayProperties.Utilities
{
	public class DisplayPropertiesStorageSizeUtilities
	{
		/// <summary>
		/// An object implementing IDisplayPropertiesStorageSize keeps its own StorageSize, which is
		/// added to rather than reset, so calling this twice on one object counts its bytes twice.
		/// Its children are attached as child entries. Any other object gets a fresh entry, and its
		/// child bytes are only summed into it, with no child entries. Only children implementing
		/// IDisplayPropertiesBase are measured, each one using itself as its child list.
		/// </summary>
		public static PropertiesStorageSize CalcStorageSize(IDisplayProperties parent, IEnumerable<IDisplayProperties> children)
		{
			IDisplayPropertiesStorageSize iDPStorageSize = parent as IDisplayPropertiesStorageSize;
			if (iDPStorageSize != null)
			{
				long displayPropertiesStorageSize = LormeNix.DisplayProperties.Utilities.DisplayPropertiesStorageSizeUtilities.StorageSizeForProperties(parent);
				long childrenStorageSize = 0;

				iDPStorageSize.StorageSize.AddPropertiesSize(displayPropertiesStorageSize);

				foreach (IDisplayProperties childItem in children)
				{
					IDisplayPropertiesBase childItemStorageSize = childItem as IDisplayPropertiesBase;
					if (childItemStorageSize != null)
					{
						PropertiesStorageSize childSize = CalcStorageSize(childItem, childItemStorageSize);
						iDPStorageSize.StorageSize.AddChild(childSize);

						childrenStorageSize += childSize.StorageSizeBytes;
					}
				}

				return iDPStorageSize.StorageSize;
			}
			else
			{
				PropertiesStorageSize storageSize = new PropertiesStorageSize(parent);

				long displayPropertiesStorageSize = LormeNix.DisplayProperties.Utilities.DisplayPropertiesStorageSizeUtilities.StorageSizeForProperties(parent);
				long childrenStorageSize = 0;

				storageSize.AddPropertiesSize(displayPropertiesStorageSize);

				foreach (IDisplayProperties childItem in children)
				{
					IDisplayPropertiesBase childItemStorageSize = childItem as IDisplayPropertiesBase;
					if (childItemStorageSize != null)
					{
						PropertiesStorageSize childSize = CalcStorageSize(childItem, childItemStorageSize);
						storageSize.AddPropertiesSize(childSize.StorageSizeBytes);

						childrenStorageSize += childSize.StorageSizeBytes;
					}
				}

				return storageSize;
			}
		}

		/// <summary>
		/// Returns 0 for objects that are not IDisplayPropertiesBase. Otherwise it measures the
		/// base properties, or the persisted properties when there are no base properties.
		/// </summary>
		public static long StorageSizeForProperties(IDisplayProperties properties)
		{
			long StorageSize = 0;
			IDisplayPropertiesBase displayPropertiesBase = properties as IDisplayPropertiesBase;

			if (displayPropertiesBase != null)
			{
				PropertiesBase baseProperties = displayPropertiesBase.GetBaseProperties();
				if (baseProperties != null)
				{
					StorageSize = DisplayPropertiesStorageSizeUtilities.CalculateStorageSizeForProperties(baseProperties);
				}
				else
				{
					StorageSize = DisplayPropertiesStorageSizeUtilities.CalculateStorageSizeForProperties(properties.GetPersistedProperties());
				}
			}

			return StorageSize;
		}

		/// <summary>
		/// The size is the length of the whole BinaryFormatter stream, header and type data
		/// included, not just the field data. Null gives 0, and a type not marked serializable
		/// makes Serialize throw.
		/// </summary>
		public static long CalculateStorageSizeForProperties<T>(T properties)
		{
			if (properties is null)
			{
				return 0;
			}

			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream mem = new MemoryStream())
			{
				formatter.Serialize(mem, properties);

				return mem.Length;
			}
		}

		/// <summary>
		/// Builds one parent row, plus one child row for each direct child. Percent is a fraction
		/// of the parent, not multiplied by 100: 250 of 1000 bytes gives 0.25. A zero-byte parent
		/// makes this a float division by zero, giving Infinity or NaN.
		/// </summary>
		public static DataSet PopulateStorageSizeDataSet(PropertiesStorageSize parent)
		{
			DataSet storageSizeDataSet = DefineStorageSizeDataSet();

			long parentStorageSize = parent.StorageSizeBytes;
			PopulateParentStorageSizeRow(storageSizeDataSet.Tables["ParentStorageSize"], parent.Name, parentStorageSize);

			// These table names must match the ones in DefineStorageSizeDataSet.
			DataTable childStorageSizeTable = storageSizeDataSet.Tables["ChildStorageSize"];
			foreach (var child in parent.Children)
			{
				PopulateChildStorageSizeRow(childStorageSizeTable,
											child.Name,
											child.StorageSizeBytes,
											((float)child.StorageSizeBytes) / parentStorageSize);
			}

			return storageSizeDataSet;

			static void PopulateParentStorageSizeRow(DataTable table, string name, long size)
			{
				DataRow parentRow = table.NewRow();
				parentRow["Name"] = name;
				parentRow["Size"] = size;
				table.Rows.Add(parentRow);
			}

			static void PopulateChildStorageSizeRow(DataTable table, string name, long size, float percent)
			{
				DataRow parentRow = table.NewRow();
				parentRow["Name"] = name;
				parentRow["Size"] = size;
				parentRow["Percent"] = percent;
				table.Rows.Add(parentRow);
			}
		}

		/// <summary>
		/// The parent table holds Name and Size. The child table adds Percent and an ID numbered
		/// from 0 in steps of one.
		/// </summary>
		static private DataSet DefineStorageSizeDataSet()
		{
			DataTable CreateParentStorageSizeTable()
			{
				return new DataTable("ParentStorageSize")
				{
					Columns = {
							   CreateDataColumn("System.String", "Name", false, "Name", true, true),
							   CreateDataColumn("System.Int64", "Size", false, "Size", true, false)}
				};
			}

			DataTable CreateChildStorageSizeTable()
			{
				return new DataTable("ChildStorageSize")
				{
					Columns = {
							   CreateDataColumn("System.Int32", "ID", true, "ID", true, true),
							   CreateDataColumn("System.String", "Name", false, "Name", true, false),
							   CreateDataColumn("System.Int64", "Size", false, "Size", true, false),
							   CreateDataColumn("System.Single", "Percent", false, "Percent", true, false)}
				};
			}

			// Only the type, name and autoIncrement arguments are used; every column gets the fixed
			// settings below, whatever other flags are passed.
			static DataColumn CreateDataColumn(string type, string name, bool autoIncrement, string caption, bool readOnly, bool unique)
			{
				return new DataColumn()
				{
					DataType = Type.GetType(type),
					ColumnName = name,
					AutoIncrement = autoIncrement,
					AutoIncrementSeed = 0,
					AutoIncrementStep = 1,
					Caption = "ChildItem",
					ReadOnly = false,
					Unique = false,
				};
			};

			return new DataSet()
			{
				Tables = {
						   CreateParentStorageSizeTable(),
						   CreateChildStorageSizeTable()}
			};
		}
	}
}
