using System;

namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of design usage types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>
	[Flags]
	public enum DesignUsageTypes
	{
		/// <summary>
		/// A member used both ways holds 0x3.
		/// </summary>
		None = 0x0,
		SingleMember = 0x1,
		Truss = 0x2,
	}
}
