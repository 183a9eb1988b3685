/*
 * Declares a tool-tip active-object-info handler delegate and, in a separate namespace, a command
 * delegate.
 */
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    public delegate void LormeNixDevExGetActiveObjectInfoHandler(object sender, LormeNixDevExToolTipControllerGetActiveObjectInfoEventArgs e);
}

namespace LormeNix.DevEx.Structure.Accordion
{
    /// <summary>
    /// The tag is typed object, so handlers must cast it themselves.
    /// </summary>
    public delegate void StartCommand(object commandTag);
}
