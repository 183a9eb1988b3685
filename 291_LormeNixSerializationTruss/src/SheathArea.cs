namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// SheathArea of the web
    /// </summary>
    public enum SheathArea
    {
        /// <summary>
        /// Bit flags: Both is FrontFace | BackFace = 1 | 2 = 3.
        /// </summary>
        None = 0,
        FrontFace = (1 << 0),
        BackFace = (1 << 1),
        Both = (FrontFace | BackFace)
    }
}
