using LormeNix.Geometry;

namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A damage along a member: its point and length.
	/// </summary>
	public interface IMemberDamage : IDamage
	{
		Point2D DamagePoint { get; }

		float DamageLength { get; }
	}
}
