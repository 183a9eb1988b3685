using System;
using System.Diagnostics;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Woodwall.Utilities
{
    /// <summary>
    /// This represents a collection of vertical or horizontal seams within a sheet being layout across a cross section
    /// </summary>
	[DebuggerDisplay( "(Count={Count})" )]
	[GuaranteedImmutable]
    [Serializable]
    public class SheetSeamArray : System.Collections.CollectionBase
    {
        #region Methods

        public int Add(SheetSeam seam)
        {
            // The stored item is a new SheetSeam built from the argument, so later changes to the
            // caller's seam do not reach this collection.
            return base.List.Add(new SheetSeam(seam));
        }

        /// <SUMMARY>
        /// Adds a collection of type SheetSeam to the collection
        /// </SUMMARY>
        /// <PARAM name="collection"> A collection of objects to add. </PARAM>
        public void Add(System.Collections.ICollection collection)
        {
            foreach (object item in collection)
            {
                // Items that are not SheetSeam are skipped silently, so a mixed collection adds
                // only its seams and never throws.
                if (item is SheetSeam)
                    Add(item as SheetSeam);
            }
        }

        public SheetSeam this[int index]
        {
            get { return ((SheetSeam)(base.List[index])); }
            // Unlike Add, the setter stores the passed seam itself rather than a new copy.
            set { base.List[index] = value; }
        }

        public void Sort(System.Collections.IComparer comparer)
        {
            // Sorts the inner list directly; the comparer must accept SheetSeam items.
            base.InnerList.Sort(comparer);
        }

        #endregion

        public SheetSeamArray()
        { }

        public SheetSeamArray( SheetSeamArray seamArray )
        {
            // Each seam is copied through the SheetSeam copy constructor, so the new array shares
            // no seam objects with the source.
            foreach( SheetSeam seam in seamArray )
            {
                base.List.Add( new SheetSeam( seam ) );
            }
        }

        /// <summary>
        /// Gets a SheetSeamArray from a LineSegArray
        /// </summary>
        /// <param name="lineSegs">A line segment array</param>
        /// <returns>A sheet seam array</returns>
        public static SheetSeamArray FromLineSegArray( LineSegArray lineSegs )
        {
            var sheetSeams = new SheetSeamArray();

            foreach( LineSeg lineseg in lineSegs )
            {
                // Every seam built from a segment gets the OVER lateral position and false for the
                // flag, whatever the segment.
                SheetSeam sheetSeam = new SheetSeam( lineseg, ObjectJustification.LateralPosition.OVER, false );
                sheetSeams.Add( sheetSeam );
            }

            return sheetSeams;
        }

        /// <summary>
        /// Gets a LineSegArray from a SheetSeamArray
        /// </summary>
        /// <returns>A Line Seg Array</returns>
        public LineSegArray ToLineSegArray()
        {
            LineSegArray lineSegs = new LineSegArray();

            foreach (SheetSeam sheetSeam in this)
            {
                // Only the line segment of each seam is kept; justification and other seam data
                // are lost, so a round trip is not lossless.
                lineSegs.Add(sheetSeam.LineSegment);
            }

            return lineSegs;
        }
    }

}
