// The end cut of a truss member as part 080's member geometry reads it (MemberInfo, MemberCalculator);
// no part declares it (part 318's TrussProperties.TrussEndCut is a nested enumeration of the truss
// defaults, without these values).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How the end of a member is cut.
    /// </summary>
    public enum TrussEndCut
    {
        /// <summary>Cut square to the member.</summary>
        Square,
        /// <summary>Cut at an angle other than square.</summary>
        Angle,
        /// <summary>Cut by two or more lines.</summary>
        Bevel,
        /// <summary>A hip member's end: the shorter of the two edge spans is kept.</summary>
        Hip,
        /// <summary>A valley member's end: the longer of the two edge spans is kept.</summary>
        Valley,
        /// <summary>A common member's end: the shorter of the two edge spans is kept.</summary>
        Common
    }
}
