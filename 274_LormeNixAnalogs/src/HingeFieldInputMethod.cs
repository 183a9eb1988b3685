namespace LormeNix.Analogs
{
    /// <summary>
    /// Specifies the supporting and related orientation of a member to the ground.
    /// </summary>
    public enum HingeFieldInputMethod
    {
        /// <summary>
        /// Hinge point height above the ground.
        /// </summary>
        HINGE_HEIGHT = 0,
        /// <summary>
        /// The length of the member is measured from the hinge point to the lower ground point.
        /// </summary>
        MEMBER_LENGTH_BELOW = 1,
        /// <summary>
        /// The length of the member is measured from the hinge point to the upper ground.
        /// </summary>
        MEMBER_LENGTH_ABOVE = 2,
        /// <summary>
        /// No information provided.
        /// </summary>
        NONE = 3,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Unset = NONE,
    }
}
