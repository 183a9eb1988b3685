using LormeNix.DisplayProperties;

namespace Daldaren.Member 
{
    /// <summary>
    /// In Plane Reference Axes for Membership
    /// </summary>
    public enum InPlaneRefAxis
    {
        /// <summary>
        /// Center is the default value, since it is zero.
        /// </summary>
        Center,
        Top,
        Bottom
    }
}
