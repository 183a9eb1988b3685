namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The hoist mass and capacity shared by hoist zone types.
	/// </summary>
	public interface IHoistZoneBasics
	{
		float HoistMass { get; }

		float HoistCapacity { get; }
	}
}
