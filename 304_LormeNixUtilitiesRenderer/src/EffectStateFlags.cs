/*
 * Bit flags that switch effect states on; they combine with OR, and None clears them all.
 */
using System;

namespace LormeNix.Utilities.Renderer
{
	[Flags]
	public enum EffectStateFlags
	{
		None				= 0x00000000,

		DepthBias			= 0x00000001,
		ClipVolume			= 0x00000002,
		Fog					= 0x00000004,
		Anaglyph = 0x00008000,
	}
}
