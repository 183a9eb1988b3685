using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Display settings for drawing a material with a symbol; DisplayIndex is a byte, so at most
	/// 256 distinct positions.
	/// </summary>
	[PersistentlySerializable]
	public sealed class SymbolMaterialItem : BlockItem
	{
		private byte _displayIndex;

		private Guid _materialId;

		private Guid _symbolId;

		/// <summary>
		/// Colours are kept as strings exactly as given; no parsing or validation happens here.
		/// </summary>
		private string _strokeColor;

		private string _fillColor;

		private float _scale;

		private float _angle;

		private int _lineWeight;

		[System.Xml.Serialization.XmlAttribute]
		public byte DisplayIndex
		{
			get
			{
				return _displayIndex;
			}
			set
			{
				_displayIndex = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public Guid MaterialId
		{
			get
			{
				return _materialId;
			}
			set
			{
				_materialId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public Guid SymbolId
		{
			get
			{
				return _symbolId;
			}
			set
			{
				_symbolId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string StrokeColor
		{
			get
			{
				return _strokeColor;
			}
			set
			{
				_strokeColor = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string FillColor
		{
			get
			{
				return _fillColor;
			}
			set
			{
				_fillColor = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public float Scale
		{
			get
			{
				return _scale;
			}
			set
			{
				_scale = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public float Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				_angle = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int LineWeight
		{
			get
			{
				return _lineWeight;
			}
			set
			{
				_lineWeight = value;
			}
		}
	}
}
