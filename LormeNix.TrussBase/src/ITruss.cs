using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.EntityTypes;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// A truss design: what the persistence, framing model and management interfaces hand on of a truss.
	/// </summary>
	public interface ITruss : System.ICloneable
	{
		/// <summary>
		/// Gets the truss's name (its label in the job).
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The truss's defaults (its application type among them).
		/// </summary>
		ITrussDefaults Defaults { get; }

		/// <summary>
		/// The values the truss's entity type results set (attic and gambrel dimensions, ...).
		/// </summary>
		EntityTypeResults EntityTypeResults { get; }

		/// <summary>
		/// The steepest top chord slope of the truss.
		/// </summary>
		float MaxTopChordSlope();

		/// <summary>
		/// The truss's pieces.
		/// </summary>
		ITrussPieces Pieces { get; }

		/// <summary>
		/// The truss's span.
		/// </summary>
		float Span { get; }

		IBearingCollection Bearings { get; }

		IAnalogModel AnalogModel { get; }

		IAnalysisModel AnalysisModel { get; }

		ITrussEndInformation LeftEnd { get; }

		ITrussEndInformation RightEnd { get; }

		ICuttingInformation CuttingInformation { get; }

		// Read by the truss library (part 095): the truss id, girder flag, plies and spacing.
		System.Guid ID { get; }

		bool IsGirder { get; }

		int Plies { get; }

		float Center { get; }

		// Read by the job conversion (part 287).
		System.Guid EntityTypeId { get; }
		int NumberOfSplices { get; }

		// Read by part 266's cloud export (part 300's trusses have them).
		int Quantity { get; }

		string Description { get; }

		double MaxSpan { get; }

		float TopChordPitch { get; }

		float BottomChordPitch { get; }

		int NumberOfJoints { get; }

		// Read by the projects shell's import (part 182): the master truss a copy was made from
		// (none for a master), and how many of the truss the model holds.
		System.Guid? MasterID { get; }

		int ModelQuantity { get; }

		// Written by the structure integration (part 185): the walls the truss connects to beyond
		// its own bearings (part 300's trusses keep a copy of the list).
		System.Collections.Generic.IEnumerable<ConnectionDetails> ConnectingWalls { get; set; }
	}
}
