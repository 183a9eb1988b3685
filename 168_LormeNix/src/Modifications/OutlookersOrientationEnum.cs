/*
 * Lists the two outlooker orientations: OnFlat is 0 and OnEdge is 1.
 */
using System;

namespace LormeNix.Modifications
{
    [Serializable]
    public enum OutlookersOrientationEnum
    {
        OnFlat,
        OnEdge,
    }
}
