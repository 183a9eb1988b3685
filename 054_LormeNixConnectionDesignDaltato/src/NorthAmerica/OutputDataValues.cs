/*
 * Carries one connector result from the design engine: model and catalog details, note and
 * backer-block enums, dimensions in inches, capacities in pounds, a cost index, the connector type
 * and its nail groups. The connector type is fixed at construction, while everything else is set
 * through properties. The copy constructor duplicates a result, including fresh NailValues copies,
 * and ToString flattens it into one line of text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal class OutputDataValues
	{
		#region Fields

		private string modelName;
		private string specialInfo;
		private string catalogPage;
		private System.Enum noteType;
		private System.Enum backerBlock;
		private double bSize;
		private double wSize;
		private double hSize;
		private double tfSize;
		private int loadCapacity;
		private int upliftCapacity;
		private int costIndex;
		private ConnectorType connectorType;
		private List<NailValues> nailList = new List<NailValues>();

		#endregion Fields

		#region Constructors

		public OutputDataValues(ConnectorType connectorType)
		{
			this.connectorType = connectorType;
		}

		/// <summary>
		/// The connector type is copied into the field directly because ConnectorType has no
		/// setter; the other scalars go through their properties.
		/// </summary>
		public OutputDataValues(OutputDataValues other)
		{
			connectorType = other.connectorType;
			BSize = other.BSize;
			CatalogPage = other.CatalogPage;
			CostIndex = other.CostIndex;
			HSize = other.HSize;
			LoadCapacity = other.LoadCapacity;
			ModelName = other.ModelName;
			NoteType = other.NoteType;
			BackerBlock = other.BackerBlock;
			SpecialInfo = other.SpecialInfo;
			TFSize = other.TFSize;
			UpliftCapacity = other.UpliftCapacity;
			WSize = other.WSize;

			// nailList was already created empty by its initializer, so each source nail is copied
			// and appended, which leaves the two results with separate nail objects.
			foreach (var nail in other.NailList)
				NailList.Add(new NailValues(nail));
		}

		#endregion Constructors

		#region Publics

		public string ModelName
		{
			[XmlElement]
			get { return modelName; }
			set { modelName = value; }
		}

		public string SpecialInfo
		{
			[XmlElement]
			get { return specialInfo; }
			set { specialInfo = value; }
		}

		public string CatalogPage
		{
			[XmlElement]
			get { return catalogPage; }
			set { catalogPage = value; }
		}

		public System.Enum NoteType
		{
			[XmlElement]
			get { return noteType; }
			set { noteType = value; }
		}

		public System.Enum BackerBlock
		{
			[XmlElement]
			get { return backerBlock; }
			set { backerBlock = value; }
		}

		public double BSize
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return bSize; }
			set { bSize = value; }
		}

		public double WSize
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return wSize; }
			set { wSize = value; }
		}

		public double HSize
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return hSize; }
			set { hSize = value; }
		}

		public double TFSize
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return tfSize; }
			set { tfSize = value; }
		}

		public int LoadCapacity
		{
			[XmlElement]
			[XmlElementFormatter("{0} Pounds")]
			get { return loadCapacity; }
			set { loadCapacity = value; }
		}

		public int UpliftCapacity
		{
			[XmlElement]
			[XmlElementFormatter("{0} Pounds")]
			get { return upliftCapacity; }
			set { upliftCapacity = value; }
		}

		public int CostIndex
		{
			[XmlElement]
			get { return costIndex; }
			set { costIndex = value; }
		}

		/// <summary>
		/// There is no setter, so a constructor is the only place this value is set.
		/// </summary>
		public ConnectorType ConnectorType
		{
			[XmlElement]
			get { return connectorType; }
		}

		public IList<NailValues> NailList
		{
			[XmlEnumerableElement(Name = "NailList", ChildName = "Nail")]
			get { return nailList; }
		}

		/// <summary>
		/// A private constant note attached as an XML element that describes where this data comes
		/// from; it holds no state.
		/// </summary>
		private string __TraceFileNotes
		{
			[XmlElement]
			get
			{
				return "OutputData contains values directly from " + "design engine. It is used to create its parent DesignEngine_Output_Structure.";
			}
		}

		#endregion Publics

		#region Overrides

		/// <summary>
		/// Joins ModelName and SpecialInfo with no separator and adds '*' when NoteType converts to
		/// a nonzero number (a null NoteType converts to 0). It then appends ", " and each nail's
		/// text. For example, ModelName A, SpecialInfo B, a nonzero NoteType and one nail "10 x N
		/// on X" give "AB*, 10 x N on X".
		/// </summary>
		public override string ToString()
		{
			StringBuilder nailValuesString = new StringBuilder();
			nailValuesString.Append(ModelName);
			nailValuesString.Append(SpecialInfo);
			if (Convert.ToInt32(NoteType) != 0)
				nailValuesString.Append('*');

			foreach (NailValues nail in NailList)
				nailValuesString.Append(string.Format(", {0}", nail.ToString()));

			return nailValuesString.ToString();
		}

		#endregion Overrides
	}
}
