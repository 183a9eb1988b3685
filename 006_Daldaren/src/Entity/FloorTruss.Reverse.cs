using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// Part 088's reversal of a truss that fills a gap (IModifyProfileAndEntities), for the floor truss:
// written from its callers; a second call undoes the first.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Turns the truss end for end: the reference segment runs the other way and the end cuts
        /// change ends with it.
        /// </summary>
        public void ReverseEntityAndChildrenProfiles()
        {
            LineSeg refSeg = RefSegment;
            if (refSeg == null)
            {
                return;
            }
            LineEq startCut = MemberInfo.StartCutLines.Count > 0 ? MemberInfo.StartCutLines[0] : null;
            LineEq endCut = MemberInfo.EndCutLines.Count > 0 ? MemberInfo.EndCutLines[0] : null;
            UpdateReferenceSegment(new LineSeg(refSeg.EndPoint, refSeg.StartPoint), endCut, startCut);
        }
    }
}
