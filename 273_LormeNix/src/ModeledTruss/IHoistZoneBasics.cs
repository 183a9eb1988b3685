namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The hoist mass and capacity shared by hoist zone types.
	/// </summary>
	public interface IHoistZoneBasics
	{
		float HoistMass { get; }

		float HoistCapacity { get; }

		/// <summary>
		/// Whether the zone's trusses label as a group of their own (part 318's scheme, part 324's
		/// labeling comparer).
		/// </summary>
		LabelGroupBreakoutOption LabelBreakoutOption { get; }
	}
}
