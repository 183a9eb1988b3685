/*
 * One deflection row of design results: for a span, the horizontal, local and vertical
 * deflections, each beside its allowed value, plus span length, deflection name and number.
 */
using LormeNix.Foundation.Units;

namespace LormeNix.ModeledTruss
{
	public interface IDeflectionDesignResultItem : IDesignResultItemEx, IDesignResultItem
	{
		/// <summary>
		/// Deflections and their limits are tagged LengthSpecial, while span length is tagged
		/// Small, so the two carry different unit tags.
		/// </summary>
		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float AllowedHorizontalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float AllowedLocalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float AllowedVerticalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float SpanLength { get; }

		string DeflectionName { get; }

		int DeflectionNumber { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float HorizontalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float LocalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float VerticalDeflection { get; }

		string SpanID { get; }
	}
}
