/*
 * Declares two tab-page handler delegates that share a signature shape and differ only in their
 * cancel or changed event-args type.
 */
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    public delegate void LormeNixDevExTabPageCancelEventHandler(object sender, LormeNixDevExTabPageCancelEventArgs e);
    public delegate void LormeNixDevExTabPageChangedEventHandler(object sender, LormeNixDevExTabPageChangedEventArgs e);
}
