using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

// The lines drawn in the birds-eye view (part 087's solids, part 215's left-out scab), which no
// part declares: written from their callers.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// The lines of a member seen from above.
    /// </summary>
    public enum BirdsEyeLineID
    {
        OuterEdge,
        MemberOutline
    }

    /// <summary>
    /// The mask of each birds-eye line, made once.
    /// </summary>
    public static class BirdsEyeViewMaskCache
    {
        private static readonly Dictionary<BirdsEyeLineID, Daldaren.Shared.Mask> masks = new Dictionary<BirdsEyeLineID, Daldaren.Shared.Mask>();

        public static Daldaren.Shared.Mask Mask(BirdsEyeLineID lineID)
        {
            lock (masks)
            {
                if (!masks.TryGetValue(lineID, out Daldaren.Shared.Mask mask))
                    masks.Add(lineID, mask = Types.MaskDetail(lineID, lineID));
                return mask;
            }
        }
    }
}
