namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The frame a wall's height is given in (part 204's sheathing and top plates ask a wall for
    /// its top height at an end): its own frame, above its level (LOCAL), or the building's
    /// elevation, its level's height added (Elevation).
    /// </summary>
    public enum CoordinateSystem
    {
        LOCAL,
        Elevation
    }
}
