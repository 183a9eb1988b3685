/*
 * Holds the header's type, width, height and ply count as XML-representable data, and the
 * formatter attributes write width and height with an "Inches" suffix.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class HeaderValues
	{
		#region Fields

		private Enum type;
		private Double width;
		private Double height;
		/// <summary>
		/// Number of plies; an unset value stays 0.
		/// </summary>
		private Int32 ply;

		#endregion Fields

		#region Publics

		public Enum Type
		{
			[XmlElement]
			get { return type; }
			set { type = value; }
		}

		public Double Width
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return width; }
			set { width = value; }
		}

		public Double Height
		{
			[XmlElement]
			[XmlElementFormatter("{0} Inches")]
			get { return height; }
			set { height = value; }
		}

		public Int32 Ply
		{
			[XmlElement]
			get { return ply; }
			set { ply = value; }
		}

		#endregion Publics
	}
}
