namespace LormeNix.Production.Output.CDT.Enums
{
    /// <summary>
    /// Saved by name; V3 is the default value, but the scheme constructor sets V4.
    /// </summary>
    public enum CDTVersion
    {
        V3,
        V4,
        V5,
        // Named by the writer: V8 writes metric files (millimetres), V9 inches; Random is named
        // by the nailing check.
        V8,
        V9,
        Random
    }
}
