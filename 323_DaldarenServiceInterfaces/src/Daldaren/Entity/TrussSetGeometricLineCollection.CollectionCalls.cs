using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Entity
{
    /// <summary>
    /// Part 088 calls the roof lines as the collection they were where it was written: sorted by an
    /// untyped comparer (its click order), and a line found by itself.
    /// </summary>
    public partial class TrussSetGeometricLineCollection
    {
        public void Sort(IComparer comparer)
        {
            Sort((x, y) => comparer.Compare(x, y));
        }

        /// <summary>
        /// The line when the collection holds it, else null.
        /// </summary>
        public TrussSetGeometricLine Find(TrussSetGeometricLine line)
        {
            return Contains(line) ? line : null;
        }
    }
}
