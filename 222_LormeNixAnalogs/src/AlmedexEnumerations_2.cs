///*****************************************************************************
///  ANALOG
///*****************************************************************************
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Analogs
{
	#region ENUMERATIONS
	// bracing types
	[Serializable]
	public enum BraceType
	{
		/// <summary>
		/// Single values are powers of two so they combine bitwise; LATERALS is 1|2|4 = 7,
		/// T_I_BRACES is 8|16 = 24 and ELIMINATORS is 32|64 = 96.
		/// </summary>
		NO_BRACES = 0,
		ONE_LATERAL = 1,
		TWO_LATERAL = 2,
		THREE_LATERAL = 4,
		LATERALS = 7,
		T_BRACE = 8,
		I_BRACE = 16,
		T_I_BRACES = 24,
		ELIMINATOR = 32,
		DBL_ELIMINATOR = 64,
		ELIMINATORS = 96,
		CENTRES = 128,
		STABILIZER = 256,
		IN_PLANE = 512,
		WOOD = 8192,
		METAL = 16384,
		UNKNOWN = 32768
	}
	[Serializable]
	public enum JointConstraintType
	{
		None,
		Displacement,
		Force
	}

	[Serializable]
	public enum JointConstraintRange
	{
		/// <summary>
		/// With implicit numbering NoLimit is 0 and GreaterThanLimit is 1, so the sign gives the
		/// direction of the limit.
		/// </summary>
		LessThanLimit = -1,
		NoLimit,
		GreaterThanLimit,
	}
	#endregion
}
