namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A gusset repair of a damaged member or joint.
	/// </summary>
	public interface IRepairGusset : IRepairPart
	{
		float Angle { get; }

		/// <summary>The gusset's label (part 324's gusset line type command shows it).</summary>
		string Label { get; }

		bool SingleLayer { get; }

		float Width { get; }

		float Length { get; }

		RepairSize RepairSizeDetermination { get; }

		bool UsePresetSizes { get; }

		bool UpgradeOption_CheckGrainDirection { get; }

		bool UpgradeOption_DoubleLayer { get; }

		RepairLineType RepairLineDefinition { get; }

		/// <summary>
		/// The gusset's outline in the truss's elevation (part 215's entity creator dimensions it).
		/// </summary>
		LormeNix.Geometry.Polygon2D Polygon { get; }

		/// <summary>
		/// The point the gusset is placed and turned about, from which its offsets are measured.
		/// </summary>
		LormeNix.Geometry.Point2D Origin { get; }

		LormeNix.Geometry.Point2D RefPoint1 { get; }

		LormeNix.Geometry.Point2D RefPoint2 { get; }

		float HorizOffset { get; }

		float VertOffset { get; }

		bool UseOrthogonalOffset { get; }

		RepairLateralJustification GussetLateralJustification { get; }

		RepairMedialJustification GussetMedialJustification { get; }

		float MinPercentSharedLoad { get; }

		float PercentSharedLoad { get; }

		LormeNix.MaterialManagement.BusinessInterfaces.ISheet Sheathing { get; }
	}
}
