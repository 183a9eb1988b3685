using System;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// Takes a value of one of the model's enumerations to the framing model's (or the materials')
    /// enumeration of the same meaning by its name, as MatCatMapper.Map does for the material
    /// categories: the two sides order and number their members differently (the model's structural
    /// kinds and the framing model's, the engine's fastener kinds and the materials' bits), so a
    /// cast would misread them. A name the other side lacks gives the fallback.
    /// </summary>
    internal static class EnumNameMapper
    {
        public static TTo Map<TTo>(Enum value, TTo fallback) where TTo : struct
        {
            TTo result;
            // A value with no name of its own (a combination of flags, a number) has none to match.
            if (value != null && Enum.TryParse(value.ToString(), false, out result) && Enum.IsDefined(typeof(TTo), result))
            {
                return result;
            }
            return fallback;
        }
    }
}
