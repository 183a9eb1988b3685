/*
 * One bearing row of design results: it adds required and actual size, type, horizontal and
 * vertical reactions, hold down and bearing id to the load case data of IDesignResultItemEx, and
 * it links back to its bearing.
 */
using System;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Objects;
using LormeNix.Pieces;

namespace LormeNix.ModeledTruss
{
	public interface IBearingDesignResultItem : IDesignResultItemEx, IDesignResultItem
	{
		/// <summary>
		/// Tagged as a small length; the two reactions below are tagged as large forces.
		/// </summary>
		[ExternalUnit(MeasurementType.Length, "Small")]
		float RequiredSize { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float Size { get; }

		string Type { get; }

		[ExternalUnit(MeasurementType.Force, "Large")]
		float HorizontalReaction { get; }

		[ExternalUnit(MeasurementType.Force, "Large")]
		float VerticalReaction { get; }

		string HoldDown { get; }

		string BearingID { get; }

		bool IsDesignedBearingLoadCase();

		Bearings.IBearing GetBearing();
	}
}
