using System.Linq;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using Daldaren.Geometry;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Provides commonly used methods for hoist zones.
	/// </summary>
	public static class HoistZonePropertyUtilities
	{
		/// <summary>
		/// Takes a hoist zone scheme and applies its properties to an existing hoist zone entity
		/// </summary>
		/// <param name="schemeData">The hoist zone scheme to draw properties from</param>
		/// <param name="target">The hoist zone in entity form that will be the target of the operation</param>
		public static void CopyHoistZoneSchemeToEntityData(IHoistZoneBasics schemeData, HoistZoneProperties target)
		{
			// Only mass, capacity and label breakout come from a scheme. Location, angle, bottom
			// height and the scheme name are left as they are.
			target.HoistMass = schemeData.HoistMass;
			target.HoistCapacity = schemeData.HoistCapacity;
			target.LabelBreakoutOption = schemeData.LabelBreakoutOption;
		}

		/// <summary>
		/// Compares two hoist zones for severity level of the difference between the two. This determines how
		/// individual hoist zone properties are merged together or how far the trusses need to regenerate
		/// Moderate severity currently defaults to the same severity as it computes it based off the two edit types
		/// of no impact or small impact (moderate impact)
		/// </summary>
		/// <param name="A">One hoist zone to compare</param>
		/// <param name="B">The other hoist zone to compare</param>
		public static HoistZoneEditType ComparePropertiesForSeverity(HoistZoneProperties A, HoistZoneProperties B)
		{
			// Every comparison reports SmallImpact whatever the inputs are, even when they are
			// identical or null.
			return HoistZoneEditType.SmallImpact;
		}

		/// <summary>
		/// Copies all non-severe properties of a hoist zone
		/// </summary>
		/// <param name="mzFrom">The hoist zone to apply non-severe properties from</param>
		/// <param name="mzTo">The hoist zone to apply non-severe properties to</param>
		public static void CopyNonSevereProperties(HoistZoneProperties mzFrom, HoistZoneProperties mzTo)
		{
			// These are the same three fields that a scheme applies, so copying a scheme and
			// copying non-severe properties stay in step.
			mzTo.HoistMass = mzFrom.HoistMass;
			mzTo.HoistCapacity = mzFrom.HoistCapacity;
            mzTo.LabelBreakoutOption = mzFrom.LabelBreakoutOption;
		}

		/// <summary>
		/// Copies all properties that impact trusses of a hoist zone
		/// </summary>
		/// <param name="mzFrom">The hoist zone to apply properties from</param>
		/// <param name="mzTo">The hoist zone to apply properties to</param>
		public static void CopyTrussImpactedProperties(HoistZoneProperties mzFrom, HoistZoneProperties mzTo)
		{
			// Nothing for hoist zones currently
		}

		/// <summary>
		/// Copies all non-severe and moderate properties of a hoist zone
		/// </summary>
		/// <param name="mzFrom">The hoist zone to apply properties from</param>
		/// <param name="mzTo">The hoist zone to apply properties to</param>
		public static void CopyNonSevereAndMildProperties(HoistZoneProperties mzFrom, HoistZoneProperties mzTo)
		{
			// Mild properties add nothing beyond the non-severe set, so this only delegates.
			CopyNonSevereProperties(mzFrom, mzTo);
		}
	}
}
