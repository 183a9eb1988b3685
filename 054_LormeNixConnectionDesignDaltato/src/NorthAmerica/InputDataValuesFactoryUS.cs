/*
 * Supplies the US rules for the shared input factory: design method LsdUs, SawnHF as the fallback
 * for headers and joists, and species rules that turn rectangular and I-joist materials into
 * engine type names.
 */
using System;
using Daldaren.ServiceInterfaces;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal sealed class InputDataValuesFactoryUS : InputDataValuesFactoryNorthAmerica
	{
		/// <summary>
		/// This method is passed to the load combination calls in the base factory.
		/// </summary>
		protected override ConnectorDesignMethod ConnectorDesignMethod => ConnectorDesignMethod.LsdUs;

		protected override Enum DefaultRectangularHeaderType => HeaderTypeUS.SawnHF;

		protected override Enum DefaultRectangularJoistType => JoistTypeNA.SawnHF;

        #region Supporting Member
        protected override Enum GetSupportingRectMaterialType(string materialName, string species, MaterialClassification matClassification)
        {
			// Species is tested first, in the order shown, and the first match wins. A rectangular
			// EWP with no matched species then becomes GlulamDFSP if its name reads as glulam,
			// else LVL_DFSP, and anything else becomes SawnHF. Example: dimension lumber with an
			// unrecognised species ends at SawnHF.
			if (!string.IsNullOrEmpty(species) && !string.IsNullOrEmpty(species))
			{
				if (MaterialUtilities.IsGlulam(species, matClassification))
				{
					// Results mix the HeaderTypeNA and HeaderTypeUS enums; only the member name
					// matters, because the engine value is looked up from ToString.
					return HeaderTypeNA.GlulamDFSP;
				}
				if (MaterialUtilities.IsSpeciesLVL(species, matClassification))
				{
					return HeaderTypeNA.LVL_DFSP;
				}
				if (MaterialUtilities.IsSpeciesLSL(species, matClassification))
				{
					return HeaderTypeNA.LSL;
				}
				if (MaterialUtilities.IsSpeciesDF(species, matClassification))
				{
					return HeaderTypeNA.SawnDF;
				}
				if (MaterialUtilities.IsSpeciesHF(species, matClassification))
				{
					return HeaderTypeUS.SawnHF;
				}
				if (MaterialUtilities.IsSpeciesSPF(species, matClassification))
				{
					return HeaderTypeNA.SawnSPF;
				}
				if (MaterialUtilities.IsSpeciesSP(species, matClassification))
				{
					return HeaderTypeUS.SawnSP;
				}
				if (MaterialUtilities.IsSpeciesPSL(species, matClassification))
				{
					return HeaderTypeNA.PSL;
				}
			}
			if (matClassification == MaterialClassification.RectEwp)
			{
				if (MaterialUtilities.IsGlulam(materialName, matClassification))
				{
					return HeaderTypeNA.GlulamDFSP;
				}
				return HeaderTypeNA.LVL_DFSP;
			}
			return DefaultRectangularHeaderType;
		}
		#endregion

		/// <summary>
		/// US supported I-joists map by flange depth only; species is ignored here, and unmatched
		/// depths get JoistTypeNA.None.
		/// </summary>
		protected override Enum GetSupportedIJoistType(float flangeDepth, string species)
		{
			// Depths are checked in the order shown, and results use the JoistTypeUS enum, whose
			// member names must exist in the engine's JoistType enum.
			if (MaterialUtilities.IsIShape1125(flangeDepth))
			{
				return JoistTypeUS.IJoistDF1125;
			}
			if (MaterialUtilities.IsIShape1250(flangeDepth))
			{
				return JoistTypeUS.IJoistDF1250;
			}
			if (MaterialUtilities.IsIShape1313(flangeDepth))
			{
				return JoistTypeUS.IJoistDF1313;
			}
			if (MaterialUtilities.IsIShape1375(flangeDepth))
			{
				return JoistTypeUS.IJoistDF1375;
			}
			if (MaterialUtilities.IsIShape1500(flangeDepth))
			{
				return JoistTypeUS.IJoistDF1500;
			}
			return DefaultSupportedIJoistType;
		}

		protected override Enum GetSupportedRectMaterialType(string materialName, string species, MaterialClassification matClassification)
		{
			// Mirrors the header mapping rule for rule with JoistTypeNA values, including the
			// rectangular EWP fallback to LVL_DFSP and the SawnHF default.
			if (!string.IsNullOrEmpty(species))
			{
				if (MaterialUtilities.IsGlulam(species, matClassification))
				{
					return JoistTypeNA.GlulamDFSP;
				}
				if (MaterialUtilities.IsSpeciesLVL(species, matClassification))
				{
					return JoistTypeNA.LVL_DFSP;
				}
				if (MaterialUtilities.IsSpeciesLSL(species, matClassification))
				{
					return JoistTypeNA.LSL;
				}
				if (MaterialUtilities.IsSpeciesDF(species, matClassification))
				{
					return JoistTypeNA.SawnDF;
				}
				if (MaterialUtilities.IsSpeciesHF(species, matClassification))
				{
					return JoistTypeNA.SawnHF;
				}
				if (MaterialUtilities.IsSpeciesSPF(species, matClassification))
				{
					return JoistTypeNA.SawnSPF;
				}
				if (MaterialUtilities.IsSpeciesSP(species, matClassification))
				{
					return JoistTypeNA.SawnSP;
				}
				if (MaterialUtilities.IsSpeciesPSL(species, matClassification))
				{
					return JoistTypeNA.PSL;
				}
			}
			if (matClassification == MaterialClassification.RectEwp)
			{
				if (MaterialUtilities.IsGlulam(materialName, matClassification))
				{
					return JoistTypeNA.GlulamDFSP;
				}
				return JoistTypeNA.LVL_DFSP;
			}
			return DefaultRectangularJoistType;
		}
	}
}
