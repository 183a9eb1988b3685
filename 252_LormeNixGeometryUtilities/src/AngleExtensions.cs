namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// The angle tests as the angle's own (part 324's dado cut commands ask a member's angle).
    /// </summary>
    public static class AngleExtensions
    {
        /// <summary>Whether the angle (radians) stands vertical, within the small angle tolerance.</summary>
        public static bool IsAngleVertical(this float angle)
        {
            return Angles.IsAngleVertical(angle);
        }
    }
}
