namespace Daldaren.Entity
{
    /// <summary>
    /// What type of zone line is it.
    /// </summary>
    public enum ModelFixtureLineTypes
    {
        General,
        Mechanical,
        Electrical,
        Plumbing,
        /// <summary>
        /// ZoneOfProximity marks a clearance zone rather than a service trade.
        /// </summary>
        ZoneOfProximity
    }
}
