/*
 * Holds the TFSlope type and angle used by InputDataValues.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class TFSlopeValues
	{
		#region Constructors

		public TFSlopeValues(Enum tfSlopeType, Double angle)
		{
			// Rounds to a whole number with halves away from zero, so 0.5 gives 1 and the default
			// 0 stays 0.
			Angle = Math.Round(angle, MidpointRounding.AwayFromZero);
			Type = tfSlopeType;
		}

		#endregion Constructors

		#region Publics

		public Double Angle { [XmlElement] get; set; }

		public Enum Type { [XmlElement] get; set; }

		#endregion Publics
	}
}
