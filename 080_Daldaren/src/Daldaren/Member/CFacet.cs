/*
 * Describes one face of a shape as a face type plus byte indices into a shared PointCollection,
 * not as coordinates. Each geometric accessor resolves its indices through verts.ExtractPoint, so
 * the same facet gives different geometry for different point collections. Serialization goes
 * through SerializeHelper in both directions, and undo/redo saves and restores exactly the index
 * array and the face type.
 */
using System;
using LormeNix.Persistence.Utilities;
using Daldaren.Geometry;

namespace Daldaren.Member
{
	[Serializable]
	public class CFacet : Interfaces.IPersist, System.Runtime.Serialization.ISerializable, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento
	{
		private FaceType ft;

		/// <summary>
		/// Each entry is a position in the PointCollection passed to the accessors; a byte limits
		/// indices to 0..255.
		/// </summary>
		private byte[] verticeIndices;

		public byte[] Indices
		{
			get
			{
				return verticeIndices;
			}
			internal set
			{
				this.verticeIndices = value;
			}
		}

		public FaceType FType => ft;

		internal CFacet(int[] indices, FaceType faceType)
		{
			ft = faceType;
			// Indices must fit 0..255, since the byte cast in the default unchecked context keeps
			// only the low 8 bits, so 256 would be stored as 0.
			verticeIndices = new byte[indices.Length];
			for (int i = 0; i < indices.Length; i++)
			{
				verticeIndices[i] = (byte)indices[i];
			}
		}

		public CFacet(CFacet face)
		{
			ft = face.ft;
			// The copy gets its own array, so later changes to the source's Indices array do not
			// reach it.
			verticeIndices = new byte[face.nVertices()];
			for (int i = 0; i < face.nVertices(); i++)
			{
				verticeIndices.SetValue(face.Indices[i], i);
			}
		}

		private CFacet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Serialization.SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Serialization.SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Builds the plane from the first three vertices only, so the facet needs at least three
		/// indices.
		/// </summary>
		public Daldaren.Geometry.Plane3D FacePlane(PointCollection verts)
		{
			return new Daldaren.Geometry.Plane3D(Vertex(0, verts), Vertex(1, verts), Vertex(2, verts));
		}

		public int nVertices()
		{
			return Indices.Length;
		}

		public Point3D Vertex(int index, PointCollection verts)
		{
			return verts.ExtractPoint(Indices[index]);
		}

		public System.Collections.ArrayList Vertices(PointCollection verts)
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList(nVertices());
			byte[] indices = Indices;
			foreach (byte index in indices)
			{
				arrayList.Add(verts.ExtractPoint(index));
			}
			return arrayList;
		}

		public FPoint XView(int index, PointCollection v)
		{
			return v.ExtractPoint(Indices[index]).Point2DX();
		}

		public FPoint YView(int index, PointCollection v)
		{
			return v.ExtractPoint(Indices[index]).Point2DY();
		}

		public FPoint ZView(int index, PointCollection v)
		{
			return v.ExtractPoint(Indices[index]).Point2DZ();
		}

		UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
		{
			// SetData reads this array back by position: element 0 is the index array and element
			// 1 is the face type.
			return new UndoRedoMemento(new object[] { verticeIndices, ft })
			{
				IsAllValueTypes = true
			};
		}

		void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			object[] stateData = memento.StateData;
			verticeIndices = (byte[])stateData[0];
			ft = (FaceType)stateData[1];
		}
	}
}
