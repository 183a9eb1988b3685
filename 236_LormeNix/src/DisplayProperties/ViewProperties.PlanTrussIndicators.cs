// The two plan-view switches that part 215's floor truss plan indicators read (written from that
// caller; no part declares them).
namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether a floor truss's vertical webs are marked in the plan view.
        /// </summary>
        public bool DisplayTrussVerticalInPlan { get; set; }

        /// <summary>
        /// Whether the places where a floor truss's sloped webs meet its top chord are marked in
        /// the plan view.
        /// </summary>
        public bool DisplayTrussWebIntersectionsInPlan { get; set; }
    }
}
