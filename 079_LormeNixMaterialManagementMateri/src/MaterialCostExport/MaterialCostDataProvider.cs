/*
 * Wraps material cost export data so XmlSerializer can read and write it under a MaterialCost root
 * element. Reading checks the Version attribute and swaps in a fresh data instance before handing
 * the reader on. Writing and loading into the system go straight to the held data. The schema
 * comes from the static AddSchema method named by XmlSchemaProvider.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport
{
	[XmlRoot("MaterialCost")]
	[XmlSchemaProvider("AddSchema")]
	public class MaterialCostDataProvider : IXmlSerializable
	{
		private IMaterialCostExportData _data;

		public MaterialCostDataProvider()
		{
			_data = new MaterialCostExportData();
		}

		public MaterialCostDataProvider(IEnumerable<MaterialCostCategory> costCategories, IEnumerable<MaterialCategory> materialCategories, IEnumerable<DateTime> effectiveDates)
		{
			_data = new MaterialCostExportData(costCategories, materialCategories, effectiveDates);
		}

		public string Version
		{
			get { return this._data.Version; }
		}

		public string UnitScheme
		{
			get { return this._data.UnitScheme; }
		}

		/// <summary>
		/// Iterates through the imported costs and loads them into the host system. Returns true if successful and false if not.
		/// </summary>
		/// <returns></returns>
		internal bool LoadDataIntoSystem()
		{
			return _data.LoadDataIntoSystem();
		}

		public XmlSchema GetSchema()
		{
			// Null is returned because the schema is supplied through AddSchema instead.
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// When the reader is not on a MaterialCost element, nothing is read and the data built
			// by the constructor stays in place.
			if (reader.Name == "MaterialCost")
			{
				string version = reader.GetAttribute("Version");
				// Only "2.0" is accepted; any other value, including a missing attribute, throws
				// before the held data is replaced.
				if (version == "2.0")
				{
					_data = new MaterialCostExportData();
				}
				else
				{
					throw new XmlException("Unsupported version of Material Costing Data encountered.");
				}
				_data.ReadXml(reader);
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			_data.WriteXml(writer);
		}

		public static XmlSchemaComplexType AddSchema(XmlSchemaSet xs)
		{
			xs.XmlResolver = new XmlUrlResolver();

			XmlSchema schema = MaterialCostExportData.CreateXmlSchema();

			xs.Add(schema);

			return (XmlSchemaComplexType)schema.SchemaTypes[new XmlQualifiedName("MaterialCost")];
		}
	}
}
