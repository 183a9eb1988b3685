/*
 * Models seam lines on wall sheathing and collections of them. Each SheetSeam holds a line
 * segment, the lateral side it lies on, a join flag and a primary-side flag. Its offset is the X
 * coordinate of the segment's first point, which serves both as the sort key and for detecting
 * duplicate offsets. SheetSeamArray stores a new SheetSeam built from each seam it is given
 * through Add or its copy constructor. It also offers filters that build new arrays holding the
 * seams that differ from a comparison set by segment or by primary side, or the seams at distinct
 * offsets.
 */
using System;
using System.Diagnostics;

namespace EntityWoodWall.SheetSeam
{
    [Serializable]
    public class SheetSeam
    {
        private Daldaren.Geometry.LineSeg lineSegment;
        private Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition side;
        private bool join;
        private bool isPrimarySide;

        public Daldaren.Geometry.LineSeg LineSegment
        {
            get { return lineSegment; }
            set { lineSegment = value; }
        }

        /// <summary>
        /// Requires a line segment with a first point; the seam's position is taken from that
        /// point's X only.
        /// </summary>
        public float Offset
        {
            get { return LineSegment[0].X; }
        }

        public Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition Side
        {
            get { return side; }
            set { side = value; }
        }

        public bool Join
        {
            get { return join; }
            set { join = value; }
        }

        public bool IsPrimarySide
        {
            get { return isPrimarySide; }
            set { isPrimarySide = value; }
        }

        public SheetSeam(Daldaren.Geometry.LineSeg lineSegment,
            Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition side,
            bool join,
            bool isPrimarySide)
        {
            this.lineSegment = lineSegment;
            this.side = side;
            this.join = join;
            this.isPrimarySide = isPrimarySide;
        }

        /// <summary>
        /// Copies each field of the given seam into a new SheetSeam; SheetSeamArray uses this so it
        /// does not hold the caller's instances.
        /// </summary>
        public SheetSeam(SheetSeam sheetSeam)
        {
            lineSegment = sheetSeam.LineSegment;
            side = sheetSeam.Side;
            join = sheetSeam.Join;
            isPrimarySide = sheetSeam.IsPrimarySide;
        }

        /// <summary>
        /// Orders seams by ascending Offset: negative when data1 lies at a smaller X than data2,
        /// zero when the offsets are equal.
        /// </summary>
        public static int CompareSheetSeam(SheetSeam data1, SheetSeam data2)
        {
            return data1.Offset.CompareTo(data2.Offset);
        }

        override public string ToString()
        {
            return ("(lineSegment=" + lineSegment.ToString() +
                " side=" + side.ToString() +
                " join=" + join.ToString() +
                " isPrimarySide=" + isPrimarySide.ToString() +
                ")");
        }
    }

    /// <summary>
    /// Collection of SheetSeam objects
    /// </summary>
    [Serializable]
    [Daldaren.Serialization.GuaranteedImmutable]
    [DebuggerDisplay("(Count={Count})")]
    public class SheetSeamArray : System.Collections.CollectionBase
    {
        public int Add(SheetSeam seam)
        {
            return List.Add(new SheetSeam(seam));
        }

        /// <summary>
        /// Items that are not SheetSeam objects are skipped without error; each seam that is added
        /// is copied through Add(SheetSeam).
        /// </summary>
        public void Add(System.Collections.ICollection collection)
        {
            foreach (object obj in collection)
            {
                SheetSeam seam = (obj as SheetSeam);
                if (seam != null)
                {
                    Add(seam);
                }
            }
        }

        public SheetSeam this[int index]
        {
            get { return (List[index] as SheetSeam); }
            // Unlike Add, the setter stores the given instance itself rather than a copy.
            set { List[index] = value; }
        }

        /// <summary>
        /// Sorts the underlying list in place with the given comparer.
        /// </summary>
        public void Sort(System.Collections.IComparer comparer)
        {
            this.InnerList.Sort(comparer);
        }

        public SheetSeamArray() : base()
        { }

        public SheetSeamArray(SheetSeamArray seamArray) : base()
        {
            foreach (SheetSeam seam in seamArray)
            {
                List.Add(new SheetSeam(seam));
            }
        }

        /// <summary>
        /// Segments are added in the array's current order.
        /// </summary>
        public Daldaren.Geometry.LineSegArray ToLineSegArray()
        {
            Daldaren.Geometry.LineSegArray lineSegArray = new Daldaren.Geometry.LineSegArray();

            foreach (SheetSeam seam in this)
            {
                lineSegArray.Add(seam.LineSegment);
            }

            return lineSegArray;
        }

        /// <summary>
        /// Keeps each input seam whose segment is equivalent to none of compareSeams' segments;
        /// with an empty compareSeams every input seam is kept.
        /// </summary>
        public static SheetSeamArray GetUniqueSegments(
            SheetSeamArray inSeams,
            SheetSeamArray compareSeams)
        {
            SheetSeamArray retSeams = new SheetSeamArray();

            foreach (SheetSeam seam in inSeams)
            {
                bool isUnique = true;

                foreach (SheetSeam compareSeam in compareSeams)
                {
                    isUnique &= !seam.LineSegment.EquivalentSegment(compareSeam.LineSegment);
                }
                if (isUnique)
                {
                    retSeams.Add(seam);
                }
            }
            return retSeams;
        }

        /// <summary>
        /// Keeps an input seam only when its IsPrimarySide differs from that of every compare seam;
        /// with an empty compareSeams all are kept.
        /// </summary>
        public static SheetSeamArray GetUniquePrimarySides(
            SheetSeamArray inSeams,
            SheetSeamArray compareSeams)
        {
            SheetSeamArray retSeams = new SheetSeamArray();

            foreach (SheetSeam seam in inSeams)
            {
                bool isUnique = true;

                foreach (SheetSeam compareSeam in compareSeams)
                {
                    isUnique &= (seam.IsPrimarySide != compareSeam.IsPrimarySide);
                }
                if (isUnique)
                {
                    retSeams.Add(seam);
                }
            }
            return retSeams;
        }

        /// <summary>
        /// Keeps the first seam found at each offset and drops later seams whose offset lies within
        /// ToleranceDistance of one already kept; e.g. seams at 0, 600 and then 0 again keep only
        /// the first two.
        /// </summary>
        public static SheetSeamArray GetUniqueOffsets(SheetSeamArray seams)
        {
            SheetSeamArray retSeams = new SheetSeamArray();

            foreach (SheetSeam seam in seams)
            {
                bool isUnique = true;

                foreach (SheetSeam compareSeam in retSeams)
                {
                    // The check runs against seams already accepted, so input order decides which
                    // seam at a shared offset survives.
                    isUnique &= (Math.Abs(compareSeam.Offset - seam.LineSegment[0].X) > Daldaren.Shared.Units.ToleranceDistance);
                }
                if (isUnique)
                {
                    retSeams.Add(seam);
                }
            }
            return retSeams;
        }
    }
}
