/*
 * Declares handler delegate types for hyperlink clicks and item clicks, each taking a sender and
 * its own event-args type.
 */
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure.BarItems
{
    public delegate void LormeNixDevExHyperlinkClickEventHandler(object sender, LormeNixDevExHyperlinkClickEventArgs e);

    public delegate void LormeNixDevExItemClickEventHandler(object sender, LormeNixDevExItemClickEventArgs e);

}
