using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// ShapesXML holds markup as a string attribute, so XmlSerializer escapes it when writing and
	/// unescapes it when reading.
	/// </summary>
	[PersistentlySerializable]
	public sealed class SymbolItem
	{
		private System.Guid _id;
		private bool _isUserDefined;
		private int _sortOrder;
		private string _shapesXML;

		[System.Xml.Serialization.XmlAttribute]
		public System.Guid Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public bool IsUserDefined
		{
			get
			{
				return _isUserDefined;
			}
			set
			{
				_isUserDefined = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int SortOrder
		{
			get
			{
				return _sortOrder;
			}
			set
			{
				_sortOrder = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string ShapesXML
		{
			get
			{
				return _shapesXML;
			}
			set
			{
				_shapesXML = value;
			}
		}
	}
}
