namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity
{
    /// <summary>
    /// Not derived from any entity base, so it is not cached or persisted through these classes.
    /// </summary>
    public sealed class SuiteRegistration
    {
        public string Name { get; set; }
        public string Queue { get; set; }
    }
}
