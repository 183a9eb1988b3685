using System;
namespace Daldaren.Materials
{
	/// <summary>
	/// Set of is used as flags on Bitwise manipulations.
	/// </summary>
	[Flags]
	public enum PlyFlag : byte
	{
		Empty = 0,
		One = 1,
		Two = 2,
		Three = 4,
		Four = 8,
		Five = 16
	}
}
