/*
 * Bit flags that choose global effects; DepthBias, ClipVolume and Fog use the same bits as in
 * EffectStateFlags.
 */
using System;

namespace LormeNix.Utilities.Renderer.Effects
{
    [Flags]
    public enum GlobalEffectTypes
    {
        None = 0x00,
        DepthBias = 0x01,
		ClipVolume = 0x02,
        Fog = 0x04,
        /// <summary>
        /// All covers only these three, value 0x07.
        /// </summary>
        All = (DepthBias | ClipVolume | Fog),
    }
}
