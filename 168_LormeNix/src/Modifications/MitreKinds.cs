namespace LormeNix.Modifications
{
    /// <summary>
    /// Which chord's plates a bevel mitres; Both (2, as the truss files number it) cuts the plates of both.
    /// </summary>
    public enum MitreChordType
    {
        Both = 2,
    }

    /// <summary>
    /// Which face of the truss a bevel mitres; Back is 1, as the truss files number it.
    /// </summary>
    public enum MitreFace2
    {
        Back = 1,
    }
}
