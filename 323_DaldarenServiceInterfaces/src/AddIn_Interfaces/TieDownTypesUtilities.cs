/*
 * Translates a TieDownTypes value into the LormeNix.ModeledTruss.TieDownTypes enum by matching
 * each named case.
 */
using LormeNix.ModeledTruss;

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces
{
	public static class TieDownTypesUtilities
	{
		public static LormeNix.ModeledTruss.TieDownTypes ConvertTieDownType(TieDownTypes type)
		{
			// Each case is matched by name, so the mapping holds even if the two enums number
			// their members differently.
			switch (type)
			{
				case TieDownTypes.None:
					return LormeNix.ModeledTruss.TieDownTypes.None;

				case TieDownTypes.Standard:
					return LormeNix.ModeledTruss.TieDownTypes.Standard;

				case TieDownTypes.OverHeelWebTieDown:
					return LormeNix.ModeledTruss.TieDownTypes.OverHeelWebTieDown;

				case TieDownTypes.VerticalWebTieDown:
					return LormeNix.ModeledTruss.TieDownTypes.VerticalWebTieDown;

				case TieDownTypes.OverHeelWebTieDownVerticalWebTieDown:
					return LormeNix.ModeledTruss.TieDownTypes.OverHeelWebTieDownVerticalWebTieDown;

				case TieDownTypes.VerticalWebTieDownOverHeelWebTieDown:
					return LormeNix.ModeledTruss.TieDownTypes.VerticalWebTieDownOverHeelWebTieDown;

				// Any value without a listed case falls back to Standard rather than throwing.
				default:
					return LormeNix.ModeledTruss.TieDownTypes.Standard;

			}
		}
	}
}
