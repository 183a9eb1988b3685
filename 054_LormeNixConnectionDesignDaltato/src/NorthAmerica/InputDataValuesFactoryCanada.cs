/*
 * Specializes InputDataValuesFactoryNorthAmerica for Canada by supplying the LsdCan design method,
 * the default header and joist types, and the rules that turn a member's species, material name
 * and classification into HeaderType or JoistType values. Each rectangular classifier tests
 * species first in a fixed order and returns on the first match. It then falls back on RectEwp
 * classification and finally on the default.
 */
using System;
using LormeNix.Structure.ConnectionDesign.ThirdParty;
using Daldaren.ServiceInterfaces;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal sealed class InputDataValuesFactoryCanada : InputDataValuesFactoryNorthAmerica
	{
		#region INHERITED
		protected override ConnectorDesignMethod ConnectorDesignMethod
		{
			get { return ConnectorDesignMethod.LsdCan; }
		}

		protected override Enum DefaultRectangularHeaderType
		{
			get { return HeaderTypeNA.SawnSPF; }
		}

		protected override Enum DefaultRectangularJoistType
		{
			get { return JoistTypeNA.SawnHF; }
		}

		/// <summary>
		/// Order matters: a species that passes several tests takes the earliest, so one counted as
		/// both glulam and DF yields GlulamDFSP. A null or empty species skips straight to the
		/// classification check. For example, an empty species with RectEwp and a non-glulam name
		/// gives LVL_DFSP, while any other classification gives SawnSPF.
		/// </summary>
		protected override Enum GetSupportingRectMaterialType(string materialName, string species, MaterialClassification matClassification)
		{
			if (!String.IsNullOrEmpty(species))
			{
				if (MaterialUtilities.IsGlulam(species, matClassification))
					return HeaderTypeNA.GlulamDFSP;
				else if (MaterialUtilities.IsSpeciesLVL(species, matClassification))
					return HeaderTypeNA.LVL_DFSP;
				else if (MaterialUtilities.IsSpeciesLSL(species, matClassification))
					return HeaderTypeNA.LSL;
				else if (MaterialUtilities.IsSpeciesDF(species, matClassification))
					return HeaderTypeNA.SawnDF;
				else if (MaterialUtilities.IsSpeciesSPF(species, matClassification))
					return HeaderTypeNA.SawnSPF;
				else if (MaterialUtilities.IsSpeciesPSL(species, matClassification))
					return HeaderTypeNA.PSL;
			}

			if (matClassification == MaterialClassification.RectEwp)
			{
				if (MaterialUtilities.IsGlulam(materialName, matClassification))
					return HeaderTypeNA.GlulamDFSP;
				else
					return HeaderTypeNA.LVL_DFSP;
			}

			return DefaultRectangularHeaderType;
		}

		/// <summary>
		/// This has the same shape as the supporting case but uses JoistTypeNA values and adds HF
		/// and SP species tests. A species that matches none of these tests falls to RectEwp
		/// handling or to SawnHF.
		/// </summary>
		protected override Enum GetSupportedRectMaterialType(string materialName, string species, MaterialClassification matClassification)
		{
			if (!String.IsNullOrEmpty(species))
			{
				if (MaterialUtilities.IsGlulam(species, matClassification))
					return JoistTypeNA.GlulamDFSP;
				else if (MaterialUtilities.IsSpeciesLVL(species, matClassification))
					return JoistTypeNA.LVL_DFSP;
				else if (MaterialUtilities.IsSpeciesLSL(species, matClassification))
					return JoistTypeNA.LSL;
				else if (MaterialUtilities.IsSpeciesDF(species, matClassification))
					return JoistTypeNA.SawnDF;
				else if (MaterialUtilities.IsSpeciesHF(species, matClassification))
					return JoistTypeNA.SawnHF;
				else if (MaterialUtilities.IsSpeciesSPF(species, matClassification))
					return JoistTypeNA.SawnSPF;
				else if (MaterialUtilities.IsSpeciesSP(species, matClassification))
					return JoistTypeNA.SawnSP;
				else if (MaterialUtilities.IsSpeciesPSL(species, matClassification))
					return JoistTypeNA.PSL;
			}

			if (matClassification == MaterialClassification.RectEwp)
			{
				if (MaterialUtilities.IsGlulam(materialName, matClassification))
					return JoistTypeNA.GlulamDFSP;
				else
					return JoistTypeNA.LVL_DFSP;
			}

			return DefaultRectangularJoistType;
		}

		/// <summary>
		/// Sorts the flange depth into buckets through the MaterialUtilities IShape tests. Species
		/// is consulted only in the 1500 bucket, where an SPF species picks IJoistSPF1500 and
		/// anything else picks IJoistDF1500. A depth outside every bucket returns JoistTypeNA.None.
		/// </summary>
		protected override Enum GetSupportedIJoistType(Single flangeDepth, string species)
		{
			if (MaterialUtilities.IsIShape1125(flangeDepth))
				return JoistTypeCanada.IJoistDF1125;
			else if (MaterialUtilities.IsIShape1250(flangeDepth))
				return JoistTypeCanada.IJoistDF1250;
			else if (MaterialUtilities.IsIShape1313(flangeDepth))
				return JoistTypeCanada.IJoistDF1313;
			else if (MaterialUtilities.IsIShape1375(flangeDepth))
				return JoistTypeCanada.IJoistDF1375;
			else if (MaterialUtilities.IsIShape1500(flangeDepth))
			{
				if (MaterialUtilities.IsSpeciesSPF(species, MaterialClassification.IShape))
					return JoistTypeCanada.IJoistSPF1500;

				return JoistTypeCanada.IJoistDF1500;
			}
			else
				return JoistTypeNA.None;
		}

		#endregion INHERITED
	}
}
