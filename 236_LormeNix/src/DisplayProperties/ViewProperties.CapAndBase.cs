// The view switch part 215's truss design drawing reads (written from that caller; no part
// declares it).
namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether a capped truss's cap and base are drawn together in its elevation; off by default.
        /// </summary>
        public bool DisplayCapAndBase { get; set; }
    }
}
