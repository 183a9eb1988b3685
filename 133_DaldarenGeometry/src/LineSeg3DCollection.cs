using System;
using System.Collections;
using System.Diagnostics;
using Daldaren.Serialization;

namespace Daldaren.Geometry {
  /// <summary>
  /// The LineSeg3DCollection object provides a strongly typed sized collection of LineSeg3D objects.
  /// </summary>
  [Serializable()]
  [GuaranteedImmutable()]
  [DebuggerDisplay("(Count={Count})")]
  public class LineSeg3DCollection : System.Collections.CollectionBase {
    /// <summary>
    /// The default constructor for the LineSeg3DCollection class.
    /// </summary>
    public LineSeg3DCollection() {
    }

    /// <summary>
    /// The constructor for the object.
    /// </summary>
    /// <param name="collection">The LineSeg3DCollection to copy.</param>
    public LineSeg3DCollection(LineSeg3DCollection collection) {
      // Each segment is rebuilt from its two points, so the two collections share no segment
      // instances.
      foreach (LineSeg3D pt in collection) {
        List.Add(new LineSeg3D(pt[0], pt[1]));
      }
    }

    /// <summary>
    /// Adds a LineSeg3D to the list.
    /// </summary>
    /// <param name="seg">The LineSeg3D to be added.</param>
    /// <returns>The index of the new item.</returns>
    public int Add(LineSeg3D seg) {
      // Stores a new segment built from the given endpoints, so later changes to the argument do
      // not reach the collection.
      return List.Add(new LineSeg3D(seg[0], seg[1]));
    }

    /// <summary>
    /// Inserts a LineSeg3D into the list, at the specified index.
    /// </summary>
    /// <param name="index">The index to insert the LineSeg3D.</param>
    /// <param name="seg">The LineSeg3D to add.</param>
    public void Insert(int index, LineSeg3D seg) {
      List.Insert(index, new LineSeg3D(seg[0], seg[1]));
    }

    /// <summary> 
    /// Adds a Collection of Items and/or Ranges to the Collection.
    /// </summary>
    /// <param name="collection">The collection to add.</param>
    public void Add(ICollection collection) {
      // Items that are not LineSeg3D, including nulls, are ignored.
      foreach (Object obj in collection) {
        if (obj is LineSeg3D) {
          Add(obj as LineSeg3D);
        }
      }
    }

    /// <summary>
    /// The LineSeg3D stored in the table, at the specified index.
    /// </summary>
    public LineSeg3D this[int index] {
      get { return (LineSeg3D)List[index]; }
      set { List[index] = value; }
    }

    public void Sort(IComparer comparer) {
      InnerList.Sort(comparer);
    }

    /// <summary>
    /// ArrayList.Sort takes only an IComparer, so the items are sorted in a separate array and then
    /// written back in order.
    /// </summary>
    public void Sort(Comparison<LineSeg3D> comparison) {
      LineSeg3D[] arr = (LineSeg3D[])InnerList.ToArray(typeof(LineSeg3D));
      Array.Sort(arr, comparison);
      Clear();
      InnerList.AddRange(arr);
    }
    /// <summary>
    /// Returns whether any of the LineSeg3D segments in otherCollection overlaps a LineSeg3D in the collection.
    /// </summary>
    /// <param name="otherCollection">The other collection to check</param>
    /// <returns>Is there an overlap?</returns>
    public bool Overlaps(LineSeg3DCollection otherCollection) {
      // A null or empty other collection counts as no overlap.
      if (otherCollection == null) {
        return false;
      }
      // Null entries on either side are skipped, and the search stops at the first overlapping
      // pair.
      foreach (LineSeg3D seg1 in List) {
        if (seg1 != null) {
          foreach (LineSeg3D seg2 in otherCollection) {
            LineSeg3D overlap;
            if (seg2 != null && seg1.Overlap(seg2, out overlap)) {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Gets the longest LineSeg3D in the collection.
    /// </summary>
    public LineSeg3D GetLongestLineSeg3D() {
      // Returns null when the collection is empty or every segment has zero length.
      LineSeg3D retSeg = null;
      float maxLen = 0;
      foreach (LineSeg3D seg in List) {
        float segLen = seg.Length();
        // Strict comparison keeps the first segment found when lengths tie.
        if (segLen > maxLen) {
          maxLen = segLen;
          retSeg = seg;
        }
      }
      return retSeg;
    }
  }
}
