using System;
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss.LayinGableStudOptions
{
	/// <summary>
	/// AlignWithJacks is a spacing method here and also a separate bool on ILayinGableStudOptions.
	/// </summary>
	public enum SpacingMethod
	{
		LeftToRight,
		RightToLeft,
		CenterOut,
		OutsideIn,
		PeakOut,
		AlignWithJacks,
		// Part 168's lay-in gable stud options default to this one.
		Standard,
	}

	/// <summary>
	/// JackLocations may be filled in by ForceJackLookup, which needs ContainsTrussAndNotJustData
	/// to be true.
	/// </summary>
	public interface ILayinGableStudOptions
	{
		/// <summary>
		/// If true, the gable studs should be lined up with associated jack studs when possible.
		/// </summary>
		Boolean AlignWithJacks { get; }
		/// <summary>
		/// The <see cref="SpacingMethod" /> method to determine the studs' x-axis location.
		/// </summary>
		SpacingMethod SpacingMethod { get; }
		/// <summary>
		/// The horizontal distance on center between gable studs.
		/// </summary>
		float StudSpacing { get; }
		/// <summary>
		/// The minimum stud length (shorter studs are replaced with the next-longer stud).
		/// </summary>
		float MinimumStudLength { get; }
		/// <summary>
		/// Represents the location of the jack studs to ensure adjacent gable studs are evenly placed, if possible.
		/// </summary>
		Point2D[] JackLocations { get; }
		/// <summary>
		/// Indicates that an <see cref="LormeNix.ModeledTruss.IModeledTruss" /> with geometry is contained in the layin gable data.
		/// </summary>
		Boolean ContainsTrussAndNotJustData { get; }

		/// <summary>
		/// Does an expensive search to find the jack locations and assigns them to <see cref="JackLocations" />.
		/// </summary>
		/// <exception cref="InvalidOperationException">Raised if <see cref="ContainsTrussAndNotJustData" /> is false.</exception>
		void ForceJackLookup();
	}
}
