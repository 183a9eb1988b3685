namespace LormeNix.Camber
{
    /// <summary>
    /// How a truss is cambered; numbered as the truss files store it (UNKNOWN 0, REVERSE_DEFLECTION 2).
    /// </summary>
    public enum CAMMethod
    {
        UNKNOWN = 0,
        REVERSE_DEFLECTION = 2,
    }

    /// <summary>
    /// What cambering changes in the cutting; numbered as the truss files store it.
    /// </summary>
    public enum CAMFinesse
    {
        UNDEFINED = 0,
        NO_CUTTING_CHANGE = 1,
    }
}
