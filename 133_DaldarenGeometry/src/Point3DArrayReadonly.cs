/*
 * Stores a fixed-size set of 3D points packed four floats per point (X, Y, Z, Tolerance) in one
 * flat array and hands out fresh Point3D objects when read. That array is what the primitive
 * writer and reader persist and what undo/redo snapshots and restores. Count is its length divided
 * by four. Enumeration walks indices through the indexer, and the geometric helpers at the end
 * build on that enumeration.
 */
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;
using Daldaren.Shared;
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;

namespace Daldaren.Geometry
{
	#region Point3DArrayReadonly Class

	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("(Count={Count})")]
	public class Point3DArrayReadonly : ISpecializedUndoRedoMemento, ICollection, IMMDLFormatterPersist, System.Collections.Generic.IEnumerable<Point3D>
	{
		[NonSerialized]
		private Point3D[] oldPoints;
		private float[] fps;

		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			// GetData copies the array so later writes do not alter the snapshot; SetData takes
			// the stored array as is.
			float[] mystate = new float[ordinates.Length];
			ordinates.CopyTo(mystate, 0);
			return new UndoRedoMemento(new object[] { mystate }, true);
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			fps = (float[])((object[])memento.StateData)[0];
		}

		byte IMMDLFormatterPersist.CurrentClassVersion => (byte)0;

		/// <summary>
		/// Only the packed float array is persisted; FieldsIn and FieldsOut carry nothing.
		/// </summary>
		void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
		{
			fps = primitiveTypeReader.ReadFloatArray();
		}

		void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
		{
		}

		IList IMMDLFormatterPersist.FieldsOut()
		{
			return null;
		}

		void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
		{
			primitiveTypeWriter.Write(fps);
		}

		public int Count => fps.Length / 4;

		public Point3DArrayReadonly(int numPoints)
		{
			// Allocates numPoints × 4 zeros; for example, 3 points take 12 floats.
			ordinates = new float[numPoints * 4];
		}
		public Point3DArrayReadonly(Point3DArray array)
			: this(array.Count)
		{
			for (int n = 0; n < array.Count; ++n)
			{
				SetIndexFromPoint3D(n, array[n]);
			}
		}
		public Point3DArrayReadonly(System.Collections.Generic.IEnumerable<Point3D> points)
			: this(points.Count())
		{
			int n = 0;
			foreach (Point3D pt in points)
			{
				SetIndexFromPoint3D(n, pt);
				n++;
			}
		}
		public Point3DArrayReadonly(Point3DArrayReadonly array)
		{
			ordinates = new float[array.ordinates.Length];
			array.ordinates.CopyTo(ordinates, 0);
		}

		/// <summary>
		/// Reads outside 0..Count−1 return null rather than throwing, and each read builds a new
		/// Point3D, so changing the returned object leaves the stored floats untouched; the setter
		/// does no range check.
		/// </summary>
		public Point3D this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
				{
					return null;
				}
				int n = index * 4;
				return new Point3D(ordinates[n], ordinates[n + 1], ordinates[n + 2], ordinates[n + 3]);
			}
			set => SetIndexFromPoint3D(index, value);
		}

		/// <summary>
		/// On first access, a non-null oldPoints array with no packed data is converted into fps
		/// and then dropped, so later reads see only the packed form.
		/// </summary>
		private float[] ordinates
		{
			get
			{
				if (fps == null && oldPoints != null)
				{
					fps = new float[oldPoints.Length * 4];
					for (int n = 0; n < oldPoints.Length; ++n)
					{
						SetIndexFromPoint3D(n, oldPoints[n]);
					}
					oldPoints = null;
				}
				return fps;
			}
			set => fps = value;
		}

		/// <summary>
		/// Writes straight into fps, so the array must be allocated and the index within Count.
		/// </summary>
		public void SetIndexFromPoint3D(int index, Point3D pt)
		{
			int n = index * 4;
			fps[n] = pt.X;
			fps[n + 1] = pt.Y;
			fps[n + 2] = pt.Z;
			fps[n + 3] = pt.Tolerance;
		}

		#region ICollection Members

		public bool IsSynchronized => fps.IsSynchronized;

		public void CopyTo(Array array, int index)
		{
			for (int n = 0; n < Count; ++n)
			{
				array.SetValue(this[n], index + n);
			}
		}

		public object SyncRoot => fps.SyncRoot;

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new Point3DArrayReadonlyEnumerator(this);
		}

		System.Collections.Generic.IEnumerator<Point3D> System.Collections.Generic.IEnumerable<Point3D>.GetEnumerator()
		{
			foreach (Point3D point in this)
			{
				yield return point;
			}
		}

		#endregion

		#region Point3DArrayReadonly Enumerator class

		/// <summary>
		/// Walks indices through the owner's indexer; Current before the first MoveNext yields
		/// null.
		/// </summary>
		private class Point3DArrayReadonlyEnumerator : IEnumerator
		{
			private Point3DArrayReadonly collection;
			private int iC;

			public Point3DArrayReadonlyEnumerator(Point3DArrayReadonly col)
			{
				collection = col;
				Reset();
			}

			#region IEnumerator Members

			public void Reset()
			{
				iC = -1;
			}

			public object Current
			{
				get
				{
					if (iC > -1 && iC < collection.Count)
					{
						return collection[iC];
					}
					return null;
				}
			}

			public bool MoveNext()
			{
				if (iC < collection.Count - 1)
				{
					iC++;
					return true;
				}
				return false;
			}

			#endregion
		} // end class

		#endregion Point3DArray Enumerator class

		#region member functions

		/// <summary>
		/// Drops Z via Point2D and delegates to FPointArray.ConvexHull; an empty set returns an
		/// empty array.
		/// </summary>
		public FPointArray ConvexHull(float tol, bool useInteger = false)
		{
			FPointArray farray = new FPointArray();
			if (Count > 0)
			{
				for (int i = 0; i < Count; i++)
				{
					FPoint pt = this[i].Point2D();
					farray.Add(pt);
				}
				return FPointArray.ConvexHull(farray, tol, useInteger);
			}
			return farray;
		}

		/// <summary>
		/// Sums in float and divides by Count; returns null when empty, and the result is built
		/// from X, Y and Z only.
		/// </summary>
		public Point3D Centroid()
		{
			int n = Count;
			if (n <= 0)
			{
				return null;
			}
			float x = 0.0f;
			float y = 0.0f;
			float z = 0.0f;
			foreach (Point3D point in this)
			{
				x += point.X;
				y += point.Y;
				z += point.Z;
			}
			return new Point3D(x / n, y / n, z / n);
		}

		public float Zmin()
		{
			// On an empty set Zmin returns float.MaxValue and Zmax float.MinValue.
			float cMin = float.MaxValue;
			foreach (Point3D pt in this)
			{
				cMin = Math.Min(pt.Z, cMin);
			}
			return cMin;
		}

		public float Zmax()
		{
			float cMax = float.MinValue;
			foreach (Point3D pt in this)
			{
				cMax = Math.Max(pt.Z, cMax);
			}
			return cMax;
		}

		#endregion
	}

	#endregion
}
