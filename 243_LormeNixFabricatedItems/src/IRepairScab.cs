namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A scab repair of a damaged member.
	/// </summary>
	public interface IRepairScab : IRepairPart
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
	}
}
