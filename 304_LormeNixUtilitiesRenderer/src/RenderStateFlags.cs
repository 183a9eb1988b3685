/*
 * Bit flags for render states, combined with OR; AlphaBlending sits apart at bit 15.
 */
using System;

namespace LormeNix.Utilities.Renderer {
    [Flags]
	public enum RenderStateFlags : int
	{
        None            = 0x00000000,
		Lighting        = 0x00000001,
		Texturing       = 0x00000002,
		Culling         = 0x00000004,
		FillMode        = 0x00000008,
		AlphaBlending   = 0x00008000,
		/// <summary>
		/// All is 0x800F, the OR of the five states.
		/// </summary>
		All = (Lighting|Texturing|Culling|FillMode|AlphaBlending),
	}
}
