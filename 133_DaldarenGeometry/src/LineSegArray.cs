using System;
using System.Collections;
using System.Diagnostics;
using Daldaren.Serialization;

namespace Daldaren.Geometry {
  /// <summary>
  /// The LineSegArray object provides a strongly typed sized collection of LineSeg objects.
  /// </summary>
  [Serializable()]
  [GuaranteedImmutable()]
  [DebuggerDisplay("(Count={Count})")]
  public class LineSegArray : System.Collections.CollectionBase {

    /// <summary>
    /// Adds a LineSeg to the array.
    /// </summary>
    /// <param name="seg">The LineSeg to add.</param>
    /// <returns>The index of the added LineSeg.</returns>
    public int Add(LineSeg seg) {
      return List.Add(new LineSeg(seg));
    }

    /// <summary>
    /// Adds a LineSeg to the array.
    /// </summary>
    /// <param name="pt1">The 1st point of the LineSeg to add.</param>
    /// <param name="pt2">The 2nd point of the LineSeg to add.</param>
    /// <returns>The index of the added LineSeg.</returns>
    public int Add(FPoint pt1, FPoint pt2) {
      return List.Add(new LineSeg(pt1, pt2));
    }

    /// <summary> 
    /// Adds a Collection of Items and/or Ranges to the Collection.
    /// </summary>
    /// <param name="collection">The collection to add.</param>
    public void Add(ICollection collection) {
      foreach (Object obj in collection) {
        if (obj is LineSeg) {
          Add(obj as LineSeg);
        }
      }
    }

    /// <summary>
    /// The LineSeg stored in the table, at the specified index.
    /// </summary>
    public LineSeg this[int index] {
      get { return (LineSeg)List[index]; }
      set { List[index] = value; }
    }

    public void Sort(IComparer comparer) {
      InnerList.Sort(comparer);
    }

    /// <summary>
    /// ArrayList.Sort takes only an IComparer, so the items are sorted in a separate array and then
    /// written back in order.
    /// </summary>
    public void Sort(Comparison<LineSeg> comparison) {
      LineSeg[] arr = (LineSeg[])InnerList.ToArray(typeof(LineSeg));
      Array.Sort(arr, comparison);
      Clear();
      InnerList.AddRange(arr);
    }

    /// <summary>
    /// The default constructor for the LineSegArray class.
    /// </summary>
    public LineSegArray() {
    }

    public LineSegArray(LineSegArray segArray) {
      foreach (LineSeg seg in segArray) {
        List.Add(new LineSeg(seg[0], seg[1]));
      }
    }

    /// <summary>
    /// This function will return a collection of unioned segments. For example the 
    /// following would occur
    /// IN  1(------)2
    ///         4(------)3
    /// OUT 1(------------)2
    /// </summary>
    public LineSegArray MergeSegments() {
      // Results collect here while a private copy is consumed, so this collection is left
      // unchanged; an empty collection yields an empty result.
      LineSegArray segArray = new LineSegArray();
      LineSegArray localSegArray = new LineSegArray(this);

      while (localSegArray.Count > 0) {
        // Take the last remaining segment as the seed of a new union and remove it from the pool.
        LineSeg currentSeg = new LineSeg(localSegArray[(localSegArray.Count - 1)]);
        localSegArray.RemoveAt(localSegArray.Count - 1);

        int count = -1;

        // Repeat full passes until one removes nothing, because a seed enlarged by a union may now
        // reach segments an earlier pass skipped.
        while (count != localSegArray.Count) {
          count = localSegArray.Count;

          // Walks backwards so RemoveAt does not shift the indices still to be visited.
          for (int i = localSegArray.Count - 1; i >= 0; i--) {
            LineSeg overlapSeg;
            // Short-circuit order matters: UnionLine is called only after the equivalence, overlap
            // or parallel-and-touching test has passed, and a segment is removed only when its
            // test holds.
            if ((currentSeg.EquivalentSegment(localSegArray[i], Daldaren.Shared.Units.ToleranceDistance)) ||
              (currentSeg.Overlap(localSegArray[i], Daldaren.Shared.Units.ToleranceDistance, out overlapSeg, 0.0025f) && currentSeg.UnionLine(localSegArray[i])) ||
              ((currentSeg.Length() < (float)Daldaren.Shared.Units.ToleranceDistance || localSegArray[i].Length() < (float)Daldaren.Shared.Units.ToleranceDistance || currentSeg.IsParallel(localSegArray[i])) &&
              (currentSeg.PointOn(localSegArray[i][0]) || currentSeg.PointOn(localSegArray[i][1])) && (currentSeg.UnionLine(localSegArray[i])))) {
              localSegArray.RemoveAt(i);
            }
          }
        }
        // Every seed produces exactly one output segment, even when nothing merged with it.
        segArray.Add(currentSeg);
      }

      return segArray;
    }
  }
}
