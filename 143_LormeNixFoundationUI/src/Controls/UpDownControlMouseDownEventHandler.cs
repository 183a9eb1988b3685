namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// A handler for a delegate used in the up/down control
    /// </summary>
    public delegate void UpDownControlMouseDownEventHandler();
}
