using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// The optional default settings that a truss's defaults may give; part 168's defaults hand on theirs
	/// (a null answer: the setting is not given by these defaults).
	/// </summary>
	public abstract class OptionalDefaults
	{
		public abstract bool? IsUninhabitableAttic { get; }

		public abstract bool? OnlyUseStockedPlateMaterials { get; }

		public abstract bool? UsePlateInventoryOnly { get; }

		public abstract List<TrussLumberDefaults> TrussLumberDefaultsCollection { get; }

		public abstract string LumberSchemeName { get; set; }

		public abstract TrussLumberDefaults LumberSchemeDefaults { get; set; }

		public abstract bool SwapFlatLumberDimensions { get; set; }

		public abstract string DefaultPlateDescription { get; set; }
	}
}
