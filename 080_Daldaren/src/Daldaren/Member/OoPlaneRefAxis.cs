using LormeNix.DisplayProperties;

namespace Daldaren.Member 
{
    /// <summary>
    /// Out of Plane Reference Axes for Membership
    /// </summary>
    public enum OoPlaneRefAxis
    {
        /// <summary>
        /// Center is the default value, since it is zero.
        /// </summary>
        Center,
        Back,
        Front,
        // Part 088's names (the outlooker infill's justification): none is centred, left lies on
        // the reference line's left (+Y, back), right on its right (-Y, front).
        None = Center,
        Left = Back,
        Right = Front
    }
}
