/*
 * Stores points as a flat float array of interleaved X,Y pairs and builds a new FPoint from them
 * on each read. A legacy FPoint array field is turned into the flat form the first time the
 * ordinates property is read, and is then cleared. Constructors size the float array first and
 * then fill it through SetIndexFromFPoint. The enumerator, CopyTo and ConvexHull all read points
 * through the indexer.
 */
using System;
using System.Collections;

namespace LormeNix.ProductionShared.Geometry
{
	[System.Diagnostics.DebuggerDisplay("(Count={Count})")]
	public class FPointArrayReadonly : ICollection
	{
		/// <summary>
		/// Used for backward compatibility with files that have not been converted from this version.
		/// </summary>
		[NonSerialized()]
		private FPoint[] oldPoints;
		/// <summary>
		/// Point k sits at fps[2k] (X) and fps[2k+1] (Y), so point 2 uses fps[4] and fps[5].
		/// </summary>
		private float[] fps;

		/// <summary>
		/// Count is half the float length, so 6 floats give 3 points.
		/// </summary>
		public int Count => fps.Length / 2;

		public FPointArrayReadonly(int numPoints)
		{
			ordinates = new float[numPoints * 2];
		}

		public FPointArrayReadonly(FPointArray array)
			: this(array.Count)
		{
			for (int i = 0; i < array.Count; i++)
			{
				SetIndexFromFPoint(i, array[i]);
			}
		}

		public FPointArrayReadonly(FPoint[] array)
			: this(array.Length)
		{
			for (int i = 0; i < array.Length; i++)
			{
				SetIndexFromFPoint(i, array[i]);
			}
		}

		/// <summary>
		/// Reading array.ordinates also converts any legacy points in the source before the floats
		/// are copied.
		/// </summary>
		public FPointArrayReadonly(FPointArrayReadonly array)
		{
			{
				// We want to do a deep copy of arrays.
				ordinates = new float[array.ordinates.Length];
				array.ordinates.CopyTo(ordinates, 0);
			}
		}

		public FPoint this[int index]
		{
			get
			{
				// An out-of-range index returns null instead of throwing, and the enumerator's
				// Current does the same.
				if (index < 0 || index >= Count)
				{
					return null;
				}

				int i = index * 2;
				return new FPoint(ordinates[i], ordinates[i + 1]);
			}

			set
			{
				SetIndexFromFPoint(index, value);
			}
		}

		private float[] ordinates
		{
			get
			{
				// The conversion runs only while fps is still null, and fps must be allocated
				// before the loop because SetIndexFromFPoint writes straight into fps.
				if (fps == null && oldPoints != null)
				{
					// We have an old one where points still exist.  Convert to new format.
					fps = new float[oldPoints.Length * 2];
					for (int i = 0; i < oldPoints.Length; i++)
					{
						SetIndexFromFPoint(i, oldPoints[i]);
					}

					// Dispose of the old ones.
					oldPoints = null;
				}

				return fps;
			}
			set
			{
				fps = value;
			}
		}

		public void SetIndexFromFPoint(int index, FPoint pt)
		{
			int i = index * 2;
			fps[i] = pt.X;
			fps[i + 1] = pt.Y;
		}

		public bool IsSynchronized => fps.IsSynchronized;

		public void CopyTo(Array array, int index)
		{
			for (int i = 0; i < this.Count; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}

		public object SyncRoot => fps.SyncRoot;

		public System.Collections.IEnumerator GetEnumerator()
		{
			return (System.Collections.IEnumerator)new FPointArrayReadonlyEnumerator(this);
		}

		/// <summary>
		/// Copies every point into a new FPointArray and passes it to FPointArray.ConvexHull, while
		/// an empty collection returns the empty array without that call.
		/// </summary>
		public FPointArray ConvexHull(float tol, bool useInteger = false)
		{
			FPointArray fpa = new FPointArray();
			if (Count > 0)
			{
				for (int index = 0; index < Count; ++index)
				{
					FPoint p = this[index];
					fpa.Add((FPoint)p);
				}
				return FPointArray.ConvexHull(fpa, tol, useInteger);
			}
			return fpa;
		}

		private class FPointArrayReadonlyEnumerator : IEnumerator
		{
			private FPointArrayReadonly collection;
			private int iC;

			public FPointArrayReadonlyEnumerator(FPointArrayReadonly col)
			{
				collection = col;
				this.Reset();
			}

			public void Reset()
			{
				// Starting at -1 makes the first MoveNext land on index 0.
				iC = -1;
			}

			public Object Current
			{
				get
				{
					if (iC > -1 && iC < collection.Count)
						return collection[iC];
					else
						return null;
				}
			}

			public bool MoveNext()
			{
				// Stops after index Count - 1, and with Count 0 the first call returns false.
				if (iC < collection.Count - 1)
				{
					iC++;
					return true;
				}
				else
					return false;
			}
		}
	}
}
