/*
 * Models a segment between two points and answers questions about it that ignore direction:
 * whether two segments have the same endpoints in either order, whether they touch at any
 * endpoint, and how long the segment is.
 */
using Daldaren.Shared;

namespace IFCAdapter.Import {
	public struct IFCImportEdge {
		public Vector3DStruct[] Vertices;

		public IFCImportEdge (Vector3DStruct VertexOne, Vector3DStruct VertexTwo) {
			Vertices = new Vector3DStruct[2];

            Vertices[0] = VertexOne;
            Vertices[1] = VertexTwo;
        }

		/// <summary>
		/// Order-independent, so A–B matches B–A and edges walked in opposite directions by
		/// neighbouring triangles still compare equal.
		/// </summary>
		public bool Equals (IFCImportEdge other) {
			bool otherOrder = IFCConstants.VectorsEquivalent (Vertices[0], other.Vertices[0]) && IFCConstants.VectorsEquivalent (Vertices[1], other.Vertices[1]);
			bool reverseOrder = IFCConstants.VectorsEquivalent (Vertices[0], other.Vertices[1]) && IFCConstants.VectorsEquivalent (Vertices[1], other.Vertices[0]);

			return otherOrder || reverseOrder;
		}

		/// <summary>
		/// True when any endpoint of this edge matches any endpoint of the other, so touching at a
		/// single point is enough.
		/// </summary>
		public bool SharesPoint (IFCImportEdge other) {
			return 
				IFCConstants.VectorsEquivalent (Vertices[0], other.Vertices[0]) ||
				IFCConstants.VectorsEquivalent (Vertices[1], other.Vertices[1]) ||
				IFCConstants.VectorsEquivalent (Vertices[0], other.Vertices[1]) ||
				IFCConstants.VectorsEquivalent (Vertices[1], other.Vertices[0]);
		}

		public float Length () {
			return Vector3DStruct.Distance (Vertices[0], Vertices[1]);
		}
	}
}
