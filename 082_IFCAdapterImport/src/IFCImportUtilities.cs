/*
 * Turns a list of triangles into import geometry. Triangles are grouped by shared plane, then into
 * edge-connected sets within each plane. Each set is reduced to one outline: edges that occur in
 * more than one triangle cancel, and the remaining connected chain with the greatest total length
 * is walked into an ordered vertex list. ConvertGeometryToImport deduplicates vertices through
 * IFCAproximateVector keys and emits indexed faces, while GetUnmergedFacesFromTriangles skips
 * merging. GetReducedPoints separately maps each point index to the first index with the same
 * approximate key.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces.Importing;
using IFCImportParameters = Daldaren.ServiceInterfaces.Importing.IFCImportParameters;
using Daldaren.Shared;

namespace IFCAdapter.Import {
    public static class IFCImportUtilities {
        /// <summary>
        /// Example: points P, Q, P2, where P2 has the same IFCAproximateVector key as P, give {0→0,
        /// 1→1, 2→0}; matching relies on that type's equality and hashing.
        /// </summary>
        public static Dictionary<int, int> GetReducedPoints (List<Vector3DStruct> points) {
            Dictionary<int, int> reducedIndexTable = new Dictionary<int, int>();
            Dictionary<IFCAproximateVector, int> discovered = new Dictionary<IFCAproximateVector, int>();

            for (int currentIndex = 0; currentIndex < points.Count; currentIndex++) {
                int originalIndex;
                var approximatePoint = new IFCAproximateVector(points[currentIndex]);
                if (!discovered.TryGetValue(approximatePoint, out originalIndex)){
                    discovered[approximatePoint] = originalIndex = currentIndex;
                }
                reducedIndexTable[currentIndex] = originalIndex;
            }

            return reducedIndexTable;
        }

        /// <summary>
        /// Vertex indices are shared across all faces, so a point used by several faces is emitted
        /// once, and each face keeps its own vertex order as indices; empty input passes empty
        /// lists through.
        /// </summary>
        public static IFCImportParameters.Geometry3DImportArgs ConvertGeometryToImport(List<List<Vector3DStruct>> faces) {
            List<IFCImportParameters.Point3DArgs> vectors = new List<IFCImportParameters.Point3DArgs>();
            List<IFCImportParameters.Solid3DFaceData> importFaces = new List<IFCImportParameters.Solid3DFaceData>();
            Dictionary<IFCAproximateVector, int> vectorToIndex = new Dictionary<IFCAproximateVector, int>();

            int currentIndex = 0;
            foreach (List<Vector3DStruct> face in faces) {
                List<int> localIndicies = new List<int>();
                foreach (Vector3DStruct vertex in face) {
                    int index;
                    var aproxVertex = new IFCAproximateVector(vertex);
                    if (!vectorToIndex.TryGetValue(aproxVertex, out index)) {
                        vectors.Add(new IFCImportParameters.Point3DArgs(vertex.X, vertex.Y, vertex.Z));
                        index = currentIndex;
                        // currentIndex rises only when a vertex is added, so it always equals
                        // vectors.Count before the add and each index matches its position in
                        // vectors.
                        vectorToIndex[aproxVertex] = currentIndex++;
                    }
                    localIndicies.Add(index);
                }
                importFaces.Add(new IFCImportParameters.Solid3DFaceData(localIndicies));
            }

            return new IFCImportParameters.Geometry3DImportArgs(vectors, importFaces);
        }

        /// <summary>
        /// Each triangle becomes a three-vertex face in its own vertex order, with no merging or
        /// vertex deduplication.
        /// </summary>
        public static List<List<Vector3DStruct>> GetUnmergedFacesFromTriangles (List<IFCImportTriangle> triangles) {
            List<List<Vector3DStruct>> faces = new List<List<Vector3DStruct>>();

            foreach (var triangle in triangles) {
                faces.Add(triangle.Vertices.ToList());
            }

            return faces;
        }

        /// <summary>
        /// Faces from sets whose edges all cancel come back null from GetFaceFromConnectedTriangles
        /// and are dropped.
        /// </summary>
        public static List<List<Vector3DStruct>> GetFacesFromTriangles (List<IFCImportTriangle> triangles) {
            Dictionary<IFCImportPlane, List<IFCImportTriangle>> trianglePlanes = GetTrianglePlanes(triangles);

            List<List<IFCImportTriangle>> allConnectedSets = new List<List<IFCImportTriangle>>();
            foreach (var plane in trianglePlanes.Keys) {
                List<List<IFCImportTriangle>> connectedTriangleSets = GetConnectedTriangleSets(trianglePlanes[plane]);
                allConnectedSets.AddRange(connectedTriangleSets);
            }

            List<List<Vector3DStruct>> faces = new List<List<Vector3DStruct>>();
            foreach (List<IFCImportTriangle> connectedTriangles in allConnectedSets) {
                List<Vector3DStruct> face = GetFaceFromConnectedTriangles(connectedTriangles);
                if(face != null) {
                    faces.Add(face);
                }
            }

            return faces;
        }

        /// <summary>
        /// Greedy grouping: each triangle joins the first existing plane it lies on, or else founds
        /// a new plane from its first vertex and normal. Later triangles are tested only against
        /// the founding triangle's plane, so the grouping can depend on input order.
        /// </summary>
        private static Dictionary<IFCImportPlane, List<IFCImportTriangle>> GetTrianglePlanes (List<IFCImportTriangle> triangles) {
            Dictionary<IFCImportPlane, List<IFCImportTriangle>> trianglePlanes = new Dictionary<IFCImportPlane, List<IFCImportTriangle>>();

            foreach (IFCImportTriangle triangle in triangles) {
                IFCImportPlane? plane = GetPlaneContainingTriangle(triangle, trianglePlanes.Keys);
                
                if (!plane.HasValue) {
                    List<IFCImportTriangle> newSet = new List<IFCImportTriangle>();

                    newSet.Add(triangle);
                    trianglePlanes.Add(new IFCImportPlane(triangle.Vertices[0], triangle.Normal), newSet);
                } else {
                    trianglePlanes[plane.Value].Add(triangle);
                }
            }

            return trianglePlanes;
        }

        /// <summary>
        /// Linear scan that returns the first plane accepting the triangle, or null when none does.
        /// </summary>
        private static IFCImportPlane? GetPlaneContainingTriangle (IFCImportTriangle triangle, IEnumerable<IFCImportPlane> planes) {
            foreach (IFCImportPlane plane in planes) {
                if (plane.IsTriangleOnPlane(triangle)) {
                    return plane;
                }
            }

            return null;
        }

        /// <summary>
        /// Incremental merging: a triangle that connects to an existing set joins it, and any
        /// further sets it also connects to are folded into that set and removed, so one triangle
        /// can bridge two earlier groups. Example: sets {A} and {C} exist and B connects to both;
        /// B's pass merges {C} into {A} and then adds B, leaving {A, C, B}.
        /// </summary>
        private static List<List<IFCImportTriangle>> GetConnectedTriangleSets (List<IFCImportTriangle> triangles) {
            List<List<IFCImportTriangle>> setsFound = new List<List<IFCImportTriangle>>();

            foreach (IFCImportTriangle triangle in triangles) {
                List<IFCImportTriangle> connectedSet = FindConnectedSet(setsFound, triangle);

                if (connectedSet == null) {
                    List<IFCImportTriangle> newSet = new List<IFCImportTriangle>();
                    newSet.Add(triangle);
                    setsFound.Add(newSet);
                    continue;
                }

                List<IFCImportTriangle> moreSets;
                // connectedSet is passed as the set to skip, so the search never matches it
                // against itself; the loop ends once no other set connects.
                while ((moreSets = FindConnectedSet(setsFound, triangle, connectedSet)) != null) {
                    connectedSet.AddRange(moreSets);
                    // List Remove compares these lists by reference, deleting exactly the list
                    // that was just merged.
                    setsFound.Remove(moreSets);
                }

                connectedSet.Add(triangle);
            }

            return setsFound;
        }

        private static List<IFCImportTriangle> FindConnectedSet (List<List<IFCImportTriangle>> sets, IFCImportTriangle triangle, List<IFCImportTriangle> ignoreSet = null) {
            foreach (var set in sets) {
                // Reference comparison, so only that exact list instance is skipped.
                if (set != ignoreSet) {
                    if (TriangleConnectsToSet(set, triangle)) {
                        return set;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A link needs two matching vertices and no overlap, so an overlapping neighbour does not
        /// join the set.
        /// </summary>
        private static bool TriangleConnectsToSet (List<IFCImportTriangle> set, IFCImportTriangle triangle) {
            foreach (IFCImportTriangle otherTriangle in set) {
                if (triangle.SharesEdge(otherTriangle)) {
                    if (!triangle.Overlap(otherTriangle)) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Duplicate triangles are dropped before edges are collected, so a repeated triangle does
        /// not cancel its own edges. Sets from GetConnectedTriangleSets always hold at least one
        /// triangle, which uniqueTriangles[0] relies on. Returns null when every edge cancels.
        /// </summary>
        private static List<Vector3DStruct> GetFaceFromConnectedTriangles (List<IFCImportTriangle> triangles) {
            List<IFCImportTriangle> uniqueTriangles = GetUniqueTriangles(triangles);

            IFCImportPlane plane = new IFCImportPlane(uniqueTriangles[0].Vertices[0], uniqueTriangles[0].Normal);

            List<IFCImportEdge> edges = GetEdgesFromTriangles(uniqueTriangles);
            edges = RemoveDuplicateEdges(edges);

            if(edges.Count > 0) {
                return GetOutermostLoop(edges);
            }
            return null;
        }

        /// <summary>
        /// Keeps the first triangle of each group of equivalent ones, using a quadratic scan.
        /// </summary>
        private static List<IFCImportTriangle> GetUniqueTriangles (List<IFCImportTriangle> triangles) {
            List<IFCImportTriangle> uniqueTriangles = new List<IFCImportTriangle>();

            foreach (IFCImportTriangle triangle in triangles) {
                if (!ListContainsEquivalentTriangle(uniqueTriangles, triangle)) {
                    uniqueTriangles.Add(triangle);
                }
            }

            return uniqueTriangles;
        }

        private static bool ListContainsEquivalentTriangle (List<IFCImportTriangle> triangles, IFCImportTriangle triangle) {
            foreach (IFCImportTriangle other in triangles) {
                if (triangle.IsEquivelent(other)) {
                    return true;
                }
            }

            return false;
        }

        private static List<IFCImportEdge> GetEdgesFromTriangles (List<IFCImportTriangle> triangles) {
            List<IFCImportEdge> edges = new List<IFCImportEdge>();

            foreach (var triangle in triangles) {
                edges.AddRange(triangle.Edges);
            }

            return edges;
        }

		/// <summary>
		/// Edges that occur more than once, in either direction, are removed together with all
		/// their copies, so edges shared by two triangles vanish and boundary edges remain.
		/// Example: a square split into two triangles yields six edges; the diagonal appears twice
		/// and both copies go, leaving the four sides.
		/// </summary>
		private static List<IFCImportEdge> RemoveDuplicateEdges (List<IFCImportEdge> edges) {
			List<IFCImportEdge> allEdges = new List<IFCImportEdge>(edges);

			for (int i = allEdges.Count - 1; i > 0; i--) {
				IFCImportEdge thisEdge = allEdges[i];

				int numberOfMatches = 0;

				for (int j = i - 1; j >= 0; j--) {
					if (thisEdge.Equals(allEdges[j])) {
						numberOfMatches++;
						allEdges.RemoveAt(j);
					}
				}

				if (numberOfMatches > 0) {
					// Each removal at an index below i shifted thisEdge down by one, so i is moved
					// back by the match count before thisEdge itself is removed.
					i -= numberOfMatches;
					allEdges.RemoveAt(i);
				}
			}

			return allEdges;
        }

        /// <summary>
        /// Takes the connected chain with the largest total length as the outer boundary, the first
        /// one winning ties; needs a non-empty edge list, which GetFaceFromConnectedTriangles
        /// checks.
        /// </summary>
        private static List<Vector3DStruct> GetOutermostLoop (List<IFCImportEdge> edges) {
            List<List<IFCImportEdge>> conectedEdges = GetConectedEdges(edges);

            float maxSum = SumEdgeLength(conectedEdges[0]);
            List<IFCImportEdge> outermostEdges = conectedEdges[0];

            for (int i = 1; i < conectedEdges.Count; i++) {
                float sum = SumEdgeLength(conectedEdges[i]);
                if(sum > maxSum) {
                    maxSum = sum;
                    outermostEdges = conectedEdges[i];
                }
            }

            return UntangleEdges(outermostEdges);
        }

        /// <summary>
        /// Flood fill: seeds a group with the last remaining edge, then keeps pulling any remaining
        /// edge that touches an edge already in the group until none does; each edge ends up in
        /// exactly one group.
        /// </summary>
        private static List<List<IFCImportEdge>> GetConectedEdges (List<IFCImportEdge> edges) {
            List<List<IFCImportEdge>> conectedEdges = new List<List<IFCImportEdge>>();

            List<IFCImportEdge> remainingEdges = new List<IFCImportEdge>(edges);
            while (remainingEdges.Count > 0) {
                List<IFCImportEdge> thisSet = new List<IFCImportEdge>();
                thisSet.Add(remainingEdges.Last());
                remainingEdges.RemoveAt(remainingEdges.Count - 1);

                while (true) {
                    IFCImportEdge? connectedEdge = PullEdge(thisSet, remainingEdges);
                    if (!connectedEdge.HasValue) {
                        break;
                    }
                    thisSet.Add(connectedEdge.Value);
                }

                conectedEdges.Add(thisSet);
            }

            return conectedEdges;
        }

        /// <summary>
        /// Removes the pulled edge from totalEdges in place, which is what lets the loops in
        /// GetConectedEdges end.
        /// </summary>
        private static IFCImportEdge? PullEdge (List<IFCImportEdge> set, List<IFCImportEdge> totalEdges) {
			for (int i = 0; i < totalEdges.Count; i++) {
				if (EdgeSharesPoint(set, totalEdges[i])) {
                    IFCImportEdge pulledEdge = totalEdges[i];
					totalEdges.RemoveAt(i);
					return pulledEdge;
				}
			}

			return null;
        }

        private static bool EdgeSharesPoint (List<IFCImportEdge> edges, IFCImportEdge edge) {
            foreach (IFCImportEdge other in edges) {
                if (edge.SharesPoint(other)) {
                    return true;
                }
            }

            return false;
        }

        private static float SumEdgeLength (List<IFCImportEdge> edges) {
            float sum = 0;

            foreach (IFCImportEdge edge in edges) {
                sum += edge.Length();
            }

            return sum;
        }

        /// <summary>
        /// Builds an ordered vertex chain from the first edge, then keeps attaching any edge with
        /// an endpoint matching either end of the chain, prepending or appending its other
        /// endpoint. That endpoint is skipped when it equals the opposite end, so closing the loop
        /// adds no repeated vertex. Stops when no edges remain or a full pass attaches none,
        /// leaving unattached edges out.
        /// </summary>
        private static List<Vector3DStruct> UntangleEdges (List<IFCImportEdge> edges) {
            List<IFCImportEdge> allEdges = new List<IFCImportEdge>(edges);

            List<Vector3DStruct> vertices = new List<Vector3DStruct>();
            vertices.Add(allEdges[0].Vertices[0]);
            vertices.Add(allEdges[0].Vertices[1]);
            allEdges.RemoveAt(0);

            while (allEdges.Count > 0) {
                int foundFitting = 0;
                // Iterating backwards keeps RemoveAt(j) from shifting indices not yet visited.
                for (int j = allEdges.Count - 1; j >= 0; j--) {
                    IFCImportEdge edge = allEdges[j];

                    if (IFCConstants.VectorsEquivalent(edge.Vertices[0], vertices.First())) {
                        if (!IFCConstants.VectorsEquivalent(edge.Vertices[1], vertices.Last())) {
                            vertices.Insert(0, edge.Vertices[1]);
                        }
                        allEdges.RemoveAt(j);
                        foundFitting++;
                    } else if (IFCConstants.VectorsEquivalent(edge.Vertices[0], vertices.Last())) {
                        if (!IFCConstants.VectorsEquivalent(edge.Vertices[1], vertices.First())) {
                            vertices.Add(edge.Vertices[1]);
                        }
                        allEdges.RemoveAt(j);
                        foundFitting++;
                    } else if (IFCConstants.VectorsEquivalent(edge.Vertices[1], vertices.First())) {
                        if (!IFCConstants.VectorsEquivalent(edge.Vertices[0], vertices.Last())) {
                            vertices.Insert(0, edge.Vertices[0]);
                        }
                        allEdges.RemoveAt(j);
                        foundFitting++;
                    } else if (IFCConstants.VectorsEquivalent(edge.Vertices[1], vertices.Last())) {
                        if (!IFCConstants.VectorsEquivalent(edge.Vertices[0], vertices.First())) {
                            vertices.Add(edge.Vertices[0]);
                        }
                        allEdges.RemoveAt(j);
                        foundFitting++;
                    }
                }

                if (foundFitting == 0) {
                    break;
                }
            }

            return vertices;
        }
    }
}
