// The reversed bearings a framing template asks of the trusses it makes (part 088's auto-frame sets
// them from the template entity's settings): written from that caller.
namespace Daldaren.Entity
{
    /// <summary>
    /// Which of a framing set truss's bearings are to be reversed when its bearings are next updated:
    /// at its start and end, at the bottom and top chord.
    /// </summary>
    public class FramingSetBearingUpdateHandler
    {
        public FramingSetBearingUpdateHandler(bool startBottomReverseBearing, bool startTopReverseBearing, bool endBottomReverseBearing, bool endTopReverseBearing)
        {
            StartBottomReverseBearing = startBottomReverseBearing;
            StartTopReverseBearing = startTopReverseBearing;
            EndBottomReverseBearing = endBottomReverseBearing;
            EndTopReverseBearing = endTopReverseBearing;
        }

        public bool StartBottomReverseBearing { get; }

        public bool StartTopReverseBearing { get; }

        public bool EndBottomReverseBearing { get; }

        public bool EndTopReverseBearing { get; }
    }

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// The framing set's reversed bearings waiting for the truss's next bearing update, or null.
        /// </summary>
        public FramingSetBearingUpdateHandler FramingSetBearingUpdateHandler { get; set; }
    }
}
