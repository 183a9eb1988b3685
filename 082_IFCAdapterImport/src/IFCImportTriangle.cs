/*
 * Holds three vertices and derives the normal and edges on demand, then decides whether two
 * triangles are duplicates, neighbours or overlapping. Overlap is tested only for pairs whose
 * normals point the same way and that share an edge. Both are projected into 2D onto axes built
 * from that edge and the normal, and the two polygons are compared first by extents and then by
 * side containment.
 */
using System.Collections.Generic;

using Daldaren.Shared;
using Vector3D = Daldaren.Geometry.Vector3D;
using Daldaren.Geometry;

namespace IFCAdapter.Import {
    public struct IFCImportTriangle {
        public Vector3DStruct[] Vertices;

        /// <summary>
        /// Recomputed on every access from the winding order 0→1→2, so swapping two vertices flips
        /// it; a degenerate triangle gives a zero cross product before normalising.
        /// </summary>
        public Vector3DStruct Normal {
            get {
                Vector3DStruct edgeOne = Vertices[1] - Vertices[0];
                Vector3DStruct edgeTwo = Vertices[2] - Vertices[0];

                Vector3DStruct norm = edgeOne.Cross(edgeTwo);
                norm.Normalize();

                return norm;
            }
        }

        /// <summary>
        /// A new list on every access, in winding order, with the last edge closing back to vertex
        /// 0.
        /// </summary>
        public List<IFCImportEdge> Edges {
            get {
                return new List<IFCImportEdge>(3) {
                new IFCImportEdge(Vertices[0], Vertices[1]),
                new IFCImportEdge(Vertices[1], Vertices[2]),
                new IFCImportEdge(Vertices[2], Vertices[0])};
            }
        }

        public IFCImportTriangle (Vector3DStruct vertexOne, Vector3DStruct vertexTwo, Vector3DStruct vertexThree) {
            Vertices = new Vector3DStruct[3];
            Vertices[0] = vertexOne;
            Vertices[1] = vertexTwo;
            Vertices[2] = vertexThree;
        }

        /// <summary>
        /// Counts matching pairs over all nine combinations, so a vertex repeated within either
        /// triangle can be counted more than once.
        /// </summary>
        private int NumberOfSharedPoints (IFCImportTriangle other) {
            int numberOfSharedPoints = 0;

            for (int thisIndex = 0; thisIndex < 3; thisIndex++) {
                for (int otherIndex = 0; otherIndex < 3; otherIndex++) {
                    if (IFCConstants.VectorsEquivalent(Vertices[thisIndex], other.Vertices[otherIndex])) {
                        numberOfSharedPoints++;
                    }
                }
            }

            return numberOfSharedPoints;
        }

        /// <summary>
        /// Two matching vertices are taken as a shared edge.
        /// </summary>
        public bool SharesEdge (IFCImportTriangle other) {
            return NumberOfSharedPoints(other) > 1;
        }

        public bool IsEquivelent (IFCImportTriangle other) {
            return NumberOfSharedPoints(other) >= 3;
        }

        /// <summary>
        /// Returns false without any geometric test when the normals differ in direction or no edge
        /// is shared.
        /// </summary>
        public bool Overlap (IFCImportTriangle other) {
            bool doTheyOverlap = false;

			Vector3D thisNormal = (Vector3D)Normal;
			if (((Vector3D)other.Normal).IsSameDirectionAs(thisNormal)) {
                if (TryFindSharedEdge(other, out IFCImportEdge commonEdge)) {
                    // hAxis runs along the shared edge and vAxis, being perpendicular to both the
                    // normal and hAxis, lies in the plane across it; both triangles use the same
                    // axes, so their 2D coordinates are comparable.
                    Vector3DStruct hAxis = commonEdge.Vertices[1] - commonEdge.Vertices[0];
                    Vector3DStruct vAxis = Normal.Cross(hAxis);

                    PolygonN mine = CreateOverlapTestPolygon(hAxis, vAxis);
                    PolygonN theirs = other.CreateOverlapTestPolygon(hAxis, vAxis);

                    doTheyOverlap = OverlapsSimple(mine, theirs);
                }
            }

            return doTheyOverlap;
        }

		bool TryFindSharedEdge (IFCImportTriangle other, out IFCImportEdge sharedEdge) {
			sharedEdge = new IFCImportEdge();
			List<IFCImportEdge> thisEdges = Edges;

			foreach (IFCImportEdge thisEdge in thisEdges) {
                for (int j = 0; j < 3; j++) {
                    IFCImportEdge otherEdge = other.Edges[j];
					if (thisEdge.Equals(otherEdge)) {
						sharedEdge = thisEdge;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Projects each vertex by dot products with the given axes; hAxis is not normalised, but
		/// any scaling applies to both triangles alike.
		/// </summary>
		PolygonN CreateOverlapTestPolygon (Vector3DStruct hAxis, Vector3DStruct vAxis) {
            FPoint[] points = new FPoint[3];

            for (int i = 0; i < 3; i++) {
                Vector3DStruct vertex = Vertices[i];
                float hCoord = vertex.Dot(hAxis);
                float vCoord = vertex.Dot(vAxis);

                points[i] = new FPoint(hCoord, vCoord);
            }

            return new PolygonN(points);
        }

        private bool OverlapsSimple (PolygonN polyA, PolygonN polyB) {
			//Trivially test overlap on 4 views
			if (polyA.Top() <= polyB.Bottom()) return false;
			if (polyA.Bottom() >= polyB.Top()) return false;
			if (polyA.Right() <= polyB.Left()) return false;
			if (polyA.Left() >= polyB.Right()) return false;

			// Any side of A lying inside B counts as overlap; the sides of B are checked against A
			// only on the first pass, when i is 0.
			for (int i = 0; i < polyA.NumPoints; i++) {
				LineSeg polyALine = polyA.Side(i);
				if (polyB.IsLineInside(polyALine, true)) {
					return true;
				} else {
					for (int j = 0; j < polyB.NumPoints; j++) {
                        LineSeg polyBLine = polyB.Side(j);
                        if (i == 0 && polyA.IsLineInside(polyBLine, true)) {
                            return true;
                        }
                    }
				}
			}

			return false;
		}
    }
}
