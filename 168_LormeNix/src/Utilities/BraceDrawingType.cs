namespace LormeNix.Utilities
{
    /// <summary>
    /// The kind of brace a brace drawing shows.
    /// </summary>
    public enum BraceDrawingType
    {
        Lateral,
        WebEliminator,
        Temporary,
        TI,
        WebScab,
    }
}
