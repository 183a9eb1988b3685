using Daldaren.Geometry;
using static Daldaren.Shared.DisplayProperties.TrussProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Class used to store info for an extension of the top chord for a top chord set down
    /// </summary>
    internal class TCSetDownExtension
    {
        //True if this is the left set down, false if it's the right set down
        public bool IsLeft
        {
            get;
        }

        //The segment index of the set down in the parent TrussTopChordSystem
        public int SetDownSegIndex
        {
            get;
        }

        //The part of the geometry that stays the same when offsetting the top chord system
        public LineSeg3D ExtTopSegA
        {
            get;
        }

        //The part of the geometry that stays the same when offsetting the top chord system
        public LineSeg3D ExtTopSegB
        {
            get;
        }

        //The part of the geometry that shrinks when adding an extension
        public LineSeg3D ExtTopSegC
        {
            get;
        }

        //The line segment for the cut line
        public LineSeg CutLineSeg
        {
            get;
        }

        //The end cut for this extension
        public TrussEndCut SpanType
        {
            get;
        }

        //Constructor
        public TCSetDownExtension(bool isLeft, int setDownSegIndex, LineSeg3D extTopSegA, LineSeg3D extTopSegB,
            LineSeg3D extTopSegC, LineSeg cutLineSeg, TrussEndCut spanType)
        {
            // All values are set only here and exposed through get-only properties, so an instance
            // cannot change after construction; a different extension needs a new object.
            IsLeft = isLeft;
            // Stored as given without range checking, so it is only meaningful against the segment
            // list of the parent top chord system it was taken from.
            SetDownSegIndex = setDownSegIndex;
            ExtTopSegA = extTopSegA;
            ExtTopSegB = extTopSegB;
            ExtTopSegC = extTopSegC;
            CutLineSeg = cutLineSeg;
            // SpanType holds the end cut for this extension, despite its name.
            SpanType = spanType;
        }
    }
}
