/*
 * Holds a slope type and angle, as used by JoistValues.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class SlopeValues
	{
		#region Constructors

		public SlopeValues(Enum slopeType, Double angle)
		{
			// Rounds to a whole number with halves away from zero (4.5 gives 5); assigning Angle
			// afterwards skips this rounding.
			Angle = Math.Round(angle, MidpointRounding.AwayFromZero);
			Type = slopeType;
		}

		#endregion Constructors

		#region Publics

		public Double Angle { [XmlElement] get; set; }

		public Enum Type { [XmlElement] get; set; }

		#endregion Publics
	}
}
