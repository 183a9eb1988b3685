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
        // The runtime settings frame image item's name for its output: the whole frame drawn as a
        // WPF drawing, which is what the renderer draws for Wpf.
        Full = Wpf
    }
}
