using System.Collections;

namespace Daldaren.Geometry
{
    public partial class Point3DArray
    {
        /// <summary>
        /// Sorts the points in place by a comparer of points as objects.
        /// </summary>
        public void Sort(IComparer comparer)
        {
            Sort((first, second) => comparer.Compare(first, second));
        }
    }
}
