/*
 * Byte region flags: Both equals US | CA, and All sets all eight bits.
 */
using System;

namespace LormeNix.Materials.Common
{
	[Flags]
	public enum RegionalLormeNixMapType:byte
	{
		None = 0,
		US = 1,
		CA = 2,
		Both = 3,
		All = 0xFF,

	}
}
