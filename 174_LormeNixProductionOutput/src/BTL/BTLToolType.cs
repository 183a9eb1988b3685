namespace LormeNix.Production.Output.BTL
{
    /// <summary>
    /// The key group that a processing's tool gives it (the first number of its PROCESSKEY):
    /// drill holes and free contours both belong to group 0, as the holes of OutputGenerator's
    /// KEYGROUP_0 and the free contours of BTLModule do.
    /// </summary>
    public enum BTLToolType : byte
    {
        Drilling = 0,
        FreeContour = 0,
    }
}
