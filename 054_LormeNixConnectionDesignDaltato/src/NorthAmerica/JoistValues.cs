/*
 * Describes one supported joist for the design input: its type, width and height in inches, ply
 * count, load and uplift in pounds, plus skew and slope details, all written as XML elements.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class JoistValues
	{
		#region Fields

		private Enum type;
		private Double width;
		private Double height;
		private Int32 ply;
		/// <summary>
		/// Load is a whole number of pounds; the formatter appends the unit only when the value is
		/// written out.
		/// </summary>
		private Int32 load;
		private Int32 uplift;
		/// <summary>
		/// Skew and slope stay null until they are set; their constructors round the angle to a
		/// whole number.
		/// </summary>
		private SkewValues skew;
		private SlopeValues slope;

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

		public Int32 Load
		{
			[XmlElement]
			[XmlElementFormatter("{0} Pounds")]
			get { return load; }
			set { load = value; }
		}

		public Int32 Uplift
		{
			[XmlElement]
			[XmlElementFormatter("{0} Pounds")]
			get { return uplift; }
			set { uplift = value; }
		}

		public SkewValues Skew
		{
			[XmlElement]
			get { return skew; }
			set { skew = value; }
		}

		public SlopeValues Slope
		{
			[XmlElement]
			get { return slope; }
			set { slope = value; }
		}

		#endregion Publics
	}
}
