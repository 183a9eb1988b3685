namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which face of a wall a component is set to. Written from its callers (part 194's elevation
    /// transformer and wall utilities), with only the values they use.
    /// </summary>
    public enum ComponentJustification
    {
        Inner,
        Center,
        Outer,
        // The names part 330's shear panels give the same faces.
        InsideFace = Inner,
        Centerline = Center,
        OutsideFace = Outer,
    }
}
