using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;
using System;
using System.Collections;
using System.Diagnostics;

namespace Daldaren.Geometry
{
  [Serializable]
  [GuaranteedImmutable]
  [DebuggerDisplay("(Count={Count})")]
  public class FPointArrayReadonly : ISpecializedUndoRedoMemento, ICollection, IEnumerable, IMMDLFormatterPersist
  {
    /// <summary>
    /// Not serialized; it only holds data loaded in the older per-point layout until ordinates
    /// converts it.
    /// </summary>
    [NonSerialized]
    private FPoint[] oldPoints;
    /// <summary>
    /// Flat coordinates, X then Y per point, so point i sits at 2*i and 2*i+1 and Count is half the
    /// length.
    /// </summary>
    private float[] fps;

    #region Undo/redo implementation

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // The snapshot is a copy, so later writes through the indexer or SetIndexFromFPoint do not
      // change a stored undo state.
      float[] numArray = new float[ordinates.Length];
      ordinates.CopyTo(numArray, 0);
      return new UndoRedoMemento(new object[1]
      {
        numArray
      }, true);
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      // The stored array is taken over directly rather than copied, and any oldPoints data is not
      // consulted afterwards.
      fps = (float[]) ((object[]) memento.StateData)[0];
    }

    #endregion

    #region IMMDLFormatterPersist Members

    /// <summary>
    /// Version 0: the whole state is one float array written by PrimitivesOut and read back by
    /// PrimitivesIn.
    /// </summary>
    byte IMMDLFormatterPersist.CurrentClassVersion => 0;

    void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      fps = primitiveTypeReader.ReadFloatArray();
    }

    void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
    {
    }

    IList IMMDLFormatterPersist.FieldsOut() => null;

    void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
    {
      primitiveTypeWriter.Write(fps);
    }

    #endregion

    #region ICollection and friends

    /// <summary>
    /// Gets the number of FPoints in the array.
    /// </summary>
    public int Count => fps.Length / 2;

    /// <summary>
    /// Creates an array with size defined by the number of points
    /// </summary>
    /// <param name="numPoints">Number of points the array will hold</param>
    public FPointArrayReadonly(int numPoints) => ordinates = new float[numPoints * 2];

    /// <summary>
    /// Create an array and copy the FPoints from the source to the new array.
    /// The source array is not attached to the new array.
    /// </summary>
    /// <param name="array">The array of point to copy into the new array.</param>
    public FPointArrayReadonly(FPointArray array)
      : this(array.Count)
    {
      for (int index = 0; index < array.Count; ++index)
        SetIndexFromFPoint(index, array[index]);
    }

    /// <summary>
    /// Create an array and copy the FPoints from the source to the new array.
    /// The source array is not attached to the new array.
    /// </summary>
    /// <param name="array">The array of point to copy into the new array.</param>
    public FPointArrayReadonly(FPoint[] array)
      : this(array.Length)
    {
      for (int index = 0; index < array.Length; ++index)
        SetIndexFromFPoint(index, array[index]);
    }

    /// <summary>
    /// Deep copy an existing FPointArrayReadonly. Changes to the copy will not affect the original
    /// and vice-versa.
    /// </summary>
    /// <param name="array">The FPointArrayReadonly to copy.</param>
    public FPointArrayReadonly(FPointArrayReadonly array)
    {
      ordinates = new float[array.ordinates.Length];
      array.ordinates.CopyTo(ordinates, 0);
    }

    /// <summary>
    /// Returns the point at a specified index in the FPointArray.
    /// </summary>
    /// <param name="index">The zero-based index of the point to find.</param>
    public FPoint this[int index]
    {
      get
      {
        // An index out of range gives null rather than an exception.
        if (index < 0 || index >= Count)
          return null;
        // For index 3 the coordinates are read from positions 6 and 7.
        int num1 = index * 2;
        float x = ordinates[num1];
        float num2 = ordinates[num1 + 1];
        return new FPoint(x, num2);
      }
      set => SetIndexFromFPoint(index, value);
    }

    private float[] ordinates
    {
      get
      {
        // Points kept in the older per-point layout are turned into the flat array on first
        // access, and oldPoints is then cleared so the conversion runs once.
        if (fps == null && oldPoints != null)
        {
          fps = new float[oldPoints.Length * 2];
          // AI: A newly created float array has all zeros so this copy must be performed to actually convert the old points
          for (int index = 0; index < oldPoints.Length; ++index)
            SetIndexFromFPoint(index, oldPoints[index]);
          oldPoints = null;
        }
        return fps;
      }
      set => fps = value;
    }

    /// <summary>
    /// Writes fps directly, not through ordinates, so it also serves the conversion inside
    /// ordinates without recursion.
    /// </summary>
    public void SetIndexFromFPoint(int index, FPoint pt)
    {
      int num = index * 2;
      fps[num] = pt.X;
      fps[num + 1] = pt.Y;
    }

    public bool IsSynchronized => fps.IsSynchronized;

    public void CopyTo(Array array, int index)
    {
      for (int index1 = 0; index1 < Count; ++index1)
        array.SetValue(this[index1], index + index1);
    }

    public object SyncRoot => fps.SyncRoot;

    public IEnumerator GetEnumerator()
    {
      // AI: Enumerator is a private nested class declared at the bottom of this file.
      return new FPointArrayReadonlyEnumerator(this);
    }

    #endregion

    /// <summary>
    /// Returns the convex hull of the array
    /// </summary>
    /// <param name="tol">Tolerance</param>
    /// <returns>Convex hull</returns>
    public FPointArray ConvexHull(float tol, bool useInteger = false)
    {
      FPointArray fpc = new FPointArray();
      // An empty array returns an empty FPointArray without calling FPointArray.ConvexHull.
      if (Count > 0)
      {
        for (int index = 0; index < Count; ++index)
        {
          FPoint pt = this[index];
          fpc.Add(pt);
        }
        return FPointArray.ConvexHull(fpc, tol, useInteger);
      }
      return fpc;
    }

    private class FPointArrayReadonlyEnumerator : IEnumerator
    {
      private FPointArrayReadonly collection;
      private int iC;

      public FPointArrayReadonlyEnumerator(FPointArrayReadonly col)
      {
        this.collection = col;
        // Starts before the first point, so the first MoveNext moves to index 0.
        this.Reset();
      }

      public void Reset() => this.iC = -1;

      public object Current
      {
        get
        {
          return this.iC > -1 && this.iC < this.collection.Count ? this.collection[this.iC] : null;
        }
      }

      public bool MoveNext()
      {
        // Stops once the last point is current; Count is read on each call.
        if (this.iC >= this.collection.Count - 1)
          return false;
        ++this.iC;
        return true;
      }
    }
  }
}
