/*
 * Describes timber group entries with a type, an integer value and a name; TimberGroupType.None is
 * 0, so an unset value reads as None.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public enum TimberGroupType
    {
        None,
        Wood,
        HangerWood,
    }

    public interface ITimberGroupInfo : ICloneable
    {
        TimberGroupType Type { get; }
        int Value { get; }
        string Name { get; }
    }
}
