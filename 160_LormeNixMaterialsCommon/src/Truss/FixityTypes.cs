using System;

namespace LormeNix.Materials.Common.Truss
{
	/// <summary>
	/// Defines the fixing modes for satisfying design criteria.
	/// </summary>
	/// <remarks>
	/// These values are paralel to MaterialFlags found in TrussDataContext and affect the same APIs.
	/// Added in WebBase 6.26.17.  Ported to Access Techtalk 12.29.12.
	/// Migrated to C# 26 July 2013.
	/// </remarks>
	[Flags]
	public enum FixityTypes : uint
	{
		/// <summary>No Fixity.</summary>
		None = 0,

		// Primary fixing modes.

		/// <summary>Lock the current depth.</summary>
		FixDepth = 1 << 0,

		/// <summary>Lock the current wood species.</summary>
		FixSpecies = 1 << 1,

		/// <summary>Lock the current wood grade.</summary>
		FixGrade = 1 << 2,

		/// <summary>Lock the current width.</summary>
		FixWidth = 1 << 3,

		/// <summary>Lock the specified depth.</summary>
		MaxDepth = 1 << 4,

		/// <summary>Lock the specified width.</summary>
		MaxWidth = 1 << 5,

		/// <summary>Lock the depth.</summary>
		MinDepth = 1 << 6,

		/// <summary>lock the width.</summary>
		MinWidth = 1 << 7,
		
		// anchor style minimum material allowed on this chord.
		/// <summary>Lock the current edgewise use</summary>
		FixEdgewise = 1 << 8,

		/// <summary>Lock the current flatwise use</summary>
		FixFlatwise = 1 << 9,

		/// <summary>Lock the wood condition. AKA:  Dry use, Wet use.</summary>
		FixCondition = 1 << 10,

		/// <summary>Lock the current treatment. </summary>
		FixTreatment = 1 << 11,

		/// <summary>Combination of FixSpecies and FixGrade.</summary>
        FixSpeciesGrade = FixSpecies | FixGrade,

		/// <summary>Combination of FixDepth and FixWidth.</summary>
		FixSize = FixDepth | FixWidth,

		/// <summary>Combination of FixDepth, FixWidth, FixSpecies, and FixGrade.</summary>
		FixAll = FixDepth | FixWidth | FixSpecies | FixGrade,		

		/// <summary>Combination of Max Depth and Max Width.</summary>
		MaxSizes = MaxDepth | MaxWidth,

		/// <summary>Combination of MinDepth and MinWidth.</summary>
		MinSizes = MinDepth | MinWidth,

		/// <summary>Combination of FixDepth, MinDepth, MaxDepth.</summary>
		DepthSet = FixDepth | MinDepth | MaxDepth,

		/// <summary>Combination of FixWidth, MinWidth, MaxWidth.</summary>
        WidthSet = FixWidth | MinWidth | MaxWidth,

        /// <summary>Combination of FixFlatwise and FixEdgewise.</summary>
        FixOrient = FixFlatwise | FixEdgewise,
        // The combinations the materials API (part 159) matches substitutions by.
        WidthMaxDepthMax = MaxWidth | MaxDepth,
	}
}
