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
    }
}
