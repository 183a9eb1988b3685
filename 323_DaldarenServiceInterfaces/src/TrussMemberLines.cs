using System.Collections.Generic;
using Daldaren.Shared;

// The lines of a truss member in a truss design's elevation, as part 215's repair scab entity draws
// them (its top and offset edges and its reference line, with the member line style): written from
// that caller on the pattern of the birds-eye view's masks (325); no part declares them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>The lines of a truss member in elevation.</summary>
    public enum TrussMemberLineID
    {
        TopLine,
        OffsetLine,
        ReferenceLine
    }

    /// <summary>The mask of each truss member line, made once.</summary>
    public static class TrussMemberDrawingMaskCache
    {
        private static readonly Dictionary<TrussMemberLineID, Mask> masks = new Dictionary<TrussMemberLineID, Mask>();

        public static Mask MemberLineMask(TrussMemberLineID lineID)
        {
            lock (masks)
            {
                if (!masks.TryGetValue(lineID, out Mask mask))
                    masks.Add(lineID, mask = Types.MaskDetail(lineID, lineID));
                return mask;
            }
        }
    }
}
