using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The layers of a plan diagram: the top and the bottom chords of a frame, grouped by their
    /// layer in ascending order, each layer listed by its members' internal labels.
    /// </summary>
    public static class FramePlanHelper
    {
        /// <summary>
        /// Gives false, with both lists empty, when the frame has no top or bottom chord.
        /// </summary>
        public static bool TryGetPlanLayers(IFrameDimensionInfo frame, out List<List<string>> topLayers, out List<List<string>> bottomLayers)
        {
            IList<IMember> members = frame?.Members ?? new List<IMember>();
            topLayers = GetLayers(members, CutMemberType.TopChord);
            bottomLayers = GetLayers(members, CutMemberType.BottomChord);
            return topLayers.Count > 0 || bottomLayers.Count > 0;
        }

        private static List<List<string>> GetLayers(IList<IMember> members, CutMemberType memberType)
        {
            return members.Where(member => member.MemberType == memberType)
                .GroupBy(member => member.Layer)
                .OrderBy(layer => layer.Key)
                .Select(layer => layer.Select(member => member.InternalLabel).ToList())
                .ToList();
        }
    }
}
