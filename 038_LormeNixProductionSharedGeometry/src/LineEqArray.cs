using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// Collection of Line Equations
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("(Count={Count})")]
    public class LineEqArray : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add Line
        /// </summary>
        /// <param name="line">Line Equation to be added</param>
        public int Add(LineEq line) { return this.List.Add(line); }

        /// <summary>
        /// Add a Line if the line is not already in the collection
        /// </summary>
        /// <param name="line">Line to be potentially added</param>
        /// <param name="considerDirection">If true consider the direction of the line when determining if the line is a duplicate</param>
        public int AddUnique(LineEq line, bool considerDirection)
        {
            // Stays -1 when a matching line is already present, so callers can tell a skipped line
            // from an added one.
            int index = -1;
            // Duplicate detection is a linear scan under the angle tolerance, so adding n lines
            // one by one costs quadratic time.
            if (!Contains(line, considerDirection))
            {
                index = Add(line);
            }
            return index;
        }

        /// <summary>
        /// Add Collection of Lines
        /// </summary>
        /// <param name="collection">Collection of Line Equations</param>
        public void Add(System.Collections.ICollection collection)
        {
            // Entries of any other type, including null, are skipped silently rather than
            // rejected.
            foreach (object entry in collection)
            {
                if (entry is LineEq)
                {
                    Add(entry as LineEq);
                }
            }
        }

        /// <summary>
        /// Index operator
        /// </summary>
        public LineEq this[int index]
        {
            get { return (LineEq)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Sort lines using given comparer
        /// </summary>
        /// <param name="comparer">IComparer object</param>
        public void Sort(System.Collections.IComparer comparer)
        {
            this.InnerList.Sort(comparer);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LineEqArray() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public LineEqArray(LineEqArray lineArray)
        {
            // The copy shares the same LineEq objects with the source; only the list itself is
            // new.
            foreach (LineEq line in lineArray)
            {
                List.Add(line);
            }
        }

        /// <summary>
        /// Determines if a line with the same properties as a line already exists in the collection
        /// </summary>
        /// <param name="line">Line to check if it is already in the collection</param>
        /// <param name="considerDirection">If true the direction of the line will be used in the comparison</param>
        /// <returns>True if the line is already in the collection of lines</returns>
        public bool Contains(LineEq line, bool considerDirection)
        {
            // The first match within Tolerance.Angle wins, so two stored lines that each match the
            // query give the same result as one.
            foreach (LineEq existingLine in this.InnerList)
            {
                // With direction considered, lines that are equal but point opposite ways count as
                // different; EquivalentLine2 is used to ignore that.
                if (considerDirection)
                {
                    if (existingLine.EquivalentLine(line, Tolerance.Angle))
                    {
                        return true;
                    }
                }
                else // Don't consider direction when comparing lines
                {
                    if (existingLine.EquivalentLine2(line, Tolerance.Angle))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if a particular reference to a line already exists in the collection
        /// </summary>
        /// <param name="line">Line to check if it is already in the collection</param>
        /// <returns>Returns true if the line already exists in the collection</returns>
        public bool ContainsReference(LineEq line)
        {
            // Compares identity only, so an equal but separate LineEq instance is not found here.
            foreach (LineEq existingLine in this.InnerList)
            {
                if ((object)existingLine == (object)line)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
