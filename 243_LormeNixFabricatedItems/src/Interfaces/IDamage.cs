using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A damage record of a truss piece: its kind, whether and how it is repaired, and the
	/// materials of its scab and gusset repairs.
	/// </summary>
	public interface IDamage
	{
		bool IsRepair { get; }

		bool IsCustomRepair { get; }

		IMaterial ScabMaterial { get; }

		IMaterial ScabFastener { get; }

		IMaterial GussetMaterial { get; }

		IMaterial GussetFastener { get; }

		DamageType DamageType { get; }
	}
}
