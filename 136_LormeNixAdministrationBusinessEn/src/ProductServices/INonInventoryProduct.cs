using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.ProductServices
{
	/// <summary>
	/// Unit of measure for service product cost calculation
	/// </summary>
	public enum UnitOfMeasure
	{
		PerOccurrence,
		PerHour,
		// A service with no unit (part 135: it rounds to none), appended.
		NA,
		// The unit systems a service's import and export (part 182) maps, as the exchange enum has them; appended.
		English,
		Metric,
	}

	/// <summary>
	/// The different rounding factors for service products.
	/// </summary>
	public enum RoundingFactor
	{
		/// <summary>
		/// QuarterHour, HalfHour and OneHour are steps of 0.25, 0.5 and 1 hour.
		/// </summary>
		None,
		QuarterHour,
		HalfHour,
		OneHour,
		EightTicks,
		FourTicks,
		Quantity,
		SixteenTicks
	}
}
