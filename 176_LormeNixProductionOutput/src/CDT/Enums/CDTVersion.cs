namespace LormeNix.Production.Output.CDT.Enums
{
    /// <summary>
    /// Saved by name; V3 is the default value, but the scheme constructor sets V4.
    /// </summary>
    public enum CDTVersion
    {
        V3,
        V4,
        V5
    }
}
