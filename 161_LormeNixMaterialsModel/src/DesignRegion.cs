/*
 * Flag set of design regions. UnitedStatesAndCanada is the bitwise union of the two, value 3.
 */
using System;

namespace LormeNix.Materials.Model
{
    [FlagsAttribute()]
    public enum DesignRegion
    {
        None = 0,
        UnitedStates = 1,
        Canada = 2,
        UnitedStatesAndCanada = UnitedStates | Canada,
    }
}
