// The hover-over template part 215's repair scab entity fills (its tokens are 325's HoverTokens),
// beside the wall brace and lintel templates; written from that caller.
namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        /// <summary>The text shown over a repair scab in a truss's elevation, its tokens filled in.</summary>
        public string RepairScabHoverOverTemplate { get; set; } = "Repair Scab: %RSLabel%\nMaterial: %RSMaterial%\nMax CSI: %RSMaxCSILC% (Load Case %RSLoadCase%)\n%RSStatus%";
    }
}
