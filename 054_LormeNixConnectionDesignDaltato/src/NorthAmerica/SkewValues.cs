/*
 * Holds a skew type and angle, as used by JoistValues.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class SkewValues
	{
		#region Constructors

		public SkewValues(Enum skewType, Double angle)
		{
			// Halves round away from zero, so 2.5 gives 3 and -2.5 gives -3; later Angle
			// assignments are not rounded.
			Angle = Math.Round(angle, MidpointRounding.AwayFromZero);
			Type = skewType;
		}

		#endregion Constructors

		#region Publics

		public Double Angle { [XmlElement] get; set; }

		public Enum Type { [XmlElement] get; set; }

		#endregion Publics
	}
}
