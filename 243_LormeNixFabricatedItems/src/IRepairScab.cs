namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A scab repair of a damaged member: a truss member of its own (part 215's scab entity is a
	/// design member made with it).
	/// </summary>
	public interface IRepairScab : IRepairPart, ITrussMember
	{
		string Label { get; }

		/// <summary>
		/// The scab's direction in the truss's elevation, in radians.
		/// </summary>
		float Angle { get; }

		float Length { get; }

		RepairSize RepairSizeDetermination { get; }

		RepairLineType RepairLineDefinition { get; }

		/// <summary>
		/// The point the scab is placed from: its origin lies ParallelOffset along its angle.
		/// </summary>
		LormeNix.Geometry.Point2D RefPoint1 { get; }

		float ParallelOffset { get; }

		float PerpendicularOffset { get; }

		RepairLateralJustification ScabLateralPosition { get; }

		RepairMedialJustification ScabMedialPosition { get; }

		LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; }

		// The design's verdict on the scab, as part 215's scab entity draws and shows it (280's
		// RepairScab holds them).
		RepairStatus RepairStatus { get; }

		float MaxCSI { get; }

		/// <summary>The load case of the largest combined stress index, counted from 0.</summary>
		int MaxCSILC { get; }

		System.Collections.Generic.List<string> FailureNotes { get; }

		/// <summary>Whether the scab repairs a bottom chord (its label hangs below it).</summary>
		bool IsOnBottomChord { get; }
	}
}
