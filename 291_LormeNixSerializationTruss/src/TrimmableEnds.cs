/*
 * Pairs an optional trimmable-end choice and material Guid with separate left and right
 * TrimEndInfo records. Either end may be null, and the constructor stores the given objects
 * without copying them.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class TrimmableEnds
    {
        public TrimmableEndEnum? TrimmableEnd { get; set; }

        public Guid? PosiMaterialID { get; set; }

        public TrimEndInfo LeftEnd { get; set; }

        public TrimEndInfo RightEnd { get; set; }

        public TrimmableEnds() { }

        public TrimmableEnds(TrimmableEndEnum? trimmableEnd, Guid? posiMaterialID, TrimEndInfo leftEnd, TrimEndInfo rightEnd)
        {
            TrimmableEnd = trimmableEnd;
            PosiMaterialID = posiMaterialID;
            LeftEnd = leftEnd;
            RightEnd = rightEnd;
        }
    }
}
