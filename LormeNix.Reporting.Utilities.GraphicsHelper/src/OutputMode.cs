namespace LormeNix.Reporting.Utilities.GraphicsHelper
{
    /// <summary>
    /// The kind of output a graphics context draws into.
    /// </summary>
    public enum OutputMode
    {
        Wpf,
        Pdf,
        Standard,
    }
}
