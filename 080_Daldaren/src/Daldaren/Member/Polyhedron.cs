using System;
using System.Collections;
using LormeNix.Volume;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using Plane = Daldaren.Geometry.Plane3D;
using Point = Daldaren.Geometry.FPoint;

namespace Daldaren.Member
{
	internal partial class CMember
	{
		/// <summary>
		/// Internal data storage used to notify a member of pending
		/// changes to the object.
		/// </summary>
		/// <remarks>As the rules engine currently works solely with faces,
		/// not holding a separate point list for the polyhedron, or a
		/// copy of the data object that these relate to,
		/// we have stored a cached copy of the member faces, so we know
		/// what points change.
		/// When the Connection is ACCEPTED it should be then copied back to the
		/// points.
		/// </remarks>
		public partial class Polyhedron : IPersist, System.Runtime.Serialization.ISerializable
		{
			#region Constructors

			/// <summary>
			/// The "ver" key selects the stored format, and a missing key means 0. Version 0 keeps
			/// points as a list in "vertices", later versions keep them in "points". Double bevels
			/// are read from version 2 on and clip data from version 4 on; fields absent from older
			/// streams keep their initial values.
			/// </summary>
			protected Polyhedron(System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context)
			{
				// Check If there is a version number
				if (info.Contains("ver"))
				{
					ver = (byte)info.GetValue("ver", typeof(byte));
				}
				else
				{
					ver = 0;
				}

				// Read off the data started with the current version first
				facets = (ArrayList)info.GetValue("facets", typeof(ArrayList));

				// Load the points based on the version they were written
				if (ver == 0)
				{
					// Old way was stored in a list of structure named 'FPoint' which was individual points to
					// indicate it's original start point and end point. This would be before Trac #2637
					ArrayList extractedVertices = (ArrayList)info.GetValue("vertices", typeof(ArrayList));
					// When a version 0 stream has no vertices list, this constructor leaves points
					// unassigned.
					if (extractedVertices != null)
					{
						points = new PointCollection(extractedVertices);
					}
				}
				else
				{
					// New way to store a collection of raw X, Y and Z point data
					points = (PointCollection)info.GetValue("points", typeof(PointCollection));
				}

				// Read the old doubleBevel format that specify whether it's top only || bottom only || both
				if (ver > 1)
				{
					StartDoubleBevel = (DoubleBevelEnd)info.GetValue("startDB", typeof(DoubleBevelEnd));
					EndDoubleBevel = (DoubleBevelEnd)info.GetValue("endDB", typeof(DoubleBevelEnd));
				}

				if (ver > 3)
				{
					_isClipped = (bool)info.GetValue("_isClipped", typeof(bool));
					if (_isClipped)
					{
						// A clipped member always ends up with a ClipDetails object, an empty one
						// when none was stored.
						if ((ClipDetails)info.GetValue("_memberCutDetails", typeof(ClipDetails)) != null)
						{
							_memberCutDetails = (ClipDetails)info.GetValue("_memberCutDetails", typeof(ClipDetails));
						}
						else
						{
							_memberCutDetails = new ClipDetails();
						}
					}
				}
				// Whatever version was read, the object counts as version 4 from here on.
				ver = 4;
			}

			#endregion Constructors

			/// <summary>
			/// Whatever SerializeHelper writes must match the keys the constructor above reads.
			/// </summary>
			public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context)
			{
				SerializeHelper.DataOut(this, info, context);
			}

			/// <summary>
			/// Move the polyhedron around the x, y, z axis
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <param name="z"></param>
			internal void Move(float x, float y, float z)
			{
				for (int i = 0; i < Points.Count; i++)
				{
					Points.Translate(i, x, y, z);
				}
			}

			#region Dimension Methods....

			/// <summary>
			/// Gets the height of the polyhedron (z-axis) .
			/// </summary>
			public float GetHeight(PointCollection thePoints)
			{
				// Each extreme starts at the opposite float limit, so the first point sets both.
				// An empty collection yields negative infinity, because float.MinValue -
				// float.MaxValue overflows. Example: Z values 2, 7 and 5 give 5.
				float MAXZ = float.MinValue;
				float MINZ = float.MaxValue;

				for (int i = 0; i < thePoints.Count; i++)
				{
					float z = thePoints.GetZ(i);
					if (z < MINZ)
					{
						MINZ = z;
					}
					if (z > MAXZ)
					{
						MAXZ = z;
					}
				}
				return MAXZ - MINZ;
			}

			public float GetDepth(PointCollection thePoints)
			{
				// Same scan on X. Example: X values -3 and 4 give 7.
				float maxX = float.MinValue;
				float minX = float.MaxValue;

				for (int i = 0; i < thePoints.Count; i++)
				{
					float x = thePoints.GetX(i);
					if (x < minX)
					{
						minX = x;
					}
					if (x > maxX)
					{
						maxX = x;
					}
				}
				return maxX - minX;
			}

			public float GetWidth(PointCollection thePoints)
			{
				// Same scan on Y, with the same empty-collection result.
				float maxY = float.MinValue;
				float minY = float.MaxValue;

				for (int i = 0; i < thePoints.Count; i++)
				{
					float y = thePoints.GetY(i);
					if (y < minY)
					{
						minY = y;
					}
					if (y > maxY)
					{
						maxY = y;
					}
				}
				return maxY - minY;
			}

			#endregion Dimension Methods....

			#region Trimming

			/// <summary>
			/// Sets the given points to the two points indicating the max width.
			/// At the Start
			/// </summary>
			public void GetTopLeftPoints(out Point3D point1, out Point3D point2)
			{
				// An unclipped member has the fixed eight-point layout, where 1 and 2 are the
				// top-edge corners that ClipToPlane also uses as its axis. A clipped member is
				// numbered differently, so the corners come from positions 0 and 3 of the Top
				// facet.
				if (!IsClipped)
				{
					point1 = Points.ExtractPoint(1);
					point2 = Points.ExtractPoint(2);
				}
				else
				{
					CFacet topFacet = GetFacetByType(FaceType.Top);
					point1 = Points.ExtractPoint(topFacet.Indices[0]);
					point2 = Points.ExtractPoint(topFacet.Indices[3]);
				}
			}

			/// <summary>
			/// Sets the given points to the two points indicating the max width at the end.
			/// </summary>
			public void GetBottomRightPoints(out Point3D point1, out Point3D point2)
			{
				// Indices 4 and 7 hold only for the unclipped layout. Once clipped, positions 1
				// and 2 of the Bottom facet are read.
				if (!IsClipped)
				{
					point1 = Points.ExtractPoint(4);
					point2 = Points.ExtractPoint(7);
				}
				else
				{
					CFacet topFacet = GetFacetByType(FaceType.Bottom);

					point1 = Points.ExtractPoint(topFacet.Indices[1]);
					point2 = Points.ExtractPoint(topFacet.Indices[2]);
				}
			}

			public void GetTopRightPoints(out Point3D point1, out Point3D point2)
			{
				// Indices 5 and 6 hold only for the unclipped layout. Once clipped, positions 1
				// and 2 of the Top facet are read.
				if (!IsClipped)
				{
					point1 = Points.ExtractPoint(5);
					point2 = Points.ExtractPoint(6);
				}
				else
				{
					CFacet topFacet = GetFacetByType(FaceType.Top);

					point1 = Points.ExtractPoint(topFacet.Indices[1]);
					point2 = Points.ExtractPoint(topFacet.Indices[2]);
				}
			}

			/// <summary>
			/// Move the specified end of this polyhedron by a set
			/// distance in the positive or negative x-direction.
			/// This forms the basis of extend and truncate algorithms
			/// </summary>
			public bool TrimExtendByDistance(FaceType selectedEnd, float extendBy)
			{
				ArrayList vertexList = new ArrayList();
				Vector3D traverseVec;

				// Points of both the end face and its cut face move, so a beveled or cut end moves
				// as a whole. The end moves along +X and the start along -X, so one sign of
				// extendBy acts the same way at both ends.
				if (selectedEnd == FaceType.EndEnd || selectedEnd == FaceType.CutEnd)
				{
					vertexList.AddRange(ExtractFacePoints(FaceType.EndEnd));
					vertexList.AddRange(ExtractFacePoints(FaceType.CutEnd));
					traverseVec = new Vector3D(1, 0, 0);
				}
				else
				{
					vertexList.AddRange(ExtractFacePoints(FaceType.EndStart));
					vertexList.AddRange(ExtractFacePoints(FaceType.CutStart));
					traverseVec = new Vector3D(-1, 0, 0);
				}

				// A corner shared by both faces is listed twice. After its first move it no longer
				// sits at the listed position, as long as extendBy exceeds 0.0001 in size, so it
				// moves once. When several points coincide, only the first match moves.
				for (int j = 0; j < vertexList.Count; j++)
				{
					for (int i = 0; i < Points.Count; i++)
					{
						if (Points.IsPointEqual(i, (Point3D)vertexList[j], 0.0001f))
						{
							Points.Move(i, traverseVec, extendBy);
							break;
						}
					}
				}
				return true;
			}

			#endregion Trimming

			#region Trimming to a plane

			/// <summary>
			/// Trim or extend a polyhedron to a plane. The polyhedron is first converted into a global p6
			/// to allow for the application of the local coordinate axis. The face specified will be converted
			/// into a single surface to intersect with the plane.
			/// </summary>
			internal bool TrimExtendToPlane(Plane thePlane, FaceType trimFace, Point3DArray theAxis, float cosPhi, float sinPhi,
			  float cosTheta, float sinTheta, float cosRoll, float sinRoll)
			{
				// The trim runs on a rotated copy, and points is replaced only after the rotation
				// back. Any exception, such as a plane parallel to a side edge, leaves points as
				// it was, and the call returns false.
				try
				{
					Point3D XDirection = null;
					Point3D YDirection = null;
					Point3D ZDirection = null;

					XDirection = theAxis[0];
					YDirection = theAxis[1];
					ZDirection = theAxis[2];

					//rotate the points
					PointCollection Pts = RotateTranslate(Points, XDirection, YDirection, ZDirection, true,
						cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);

					//trim the points
					TrimExtendToPlane(ref Pts, thePlane, trimFace);

					//rotate back the points
					points = RotateTranslate(Pts, XDirection, YDirection, ZDirection, false,
						cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);
				}
				catch (Exception)
				{
					return false;
				}
				return true;
			}

            /// <summary>
            /// Trim or extend a polyhedron to a plane. The polyhedron is first converted into a global p6
            /// to allow for the application of the local coordinate axis. The face specified will be converted
            /// into a single surface to intersect with the plane.
            /// </summary>
            /// <param name="globalVertices"></param>
            /// <param name="thePlane"></param>
            /// <param name="trimFace"></param>
            /// <returns></returns>
            protected bool TrimExtendToPlane(ref PointCollection globalVertices, Plane thePlane, FaceType trimFace)
            {
                ArrayList endFaces = new ArrayList();
                FaceType selectedFace = trimFace;
                // Gathers the chosen end face plus any cut faces at that end. If a cut face is
                // present, selectedFace becomes the cut type, so the cut is rebuilt as a plain end
                // face further down.
                foreach (CFacet face in facets)
                {
                    // If our selected end is an end end, we need to incorporate the cuts.
                    if (trimFace == FaceType.EndEnd)
                    {
                        if (face.FType == trimFace || face.FType == FaceType.CutEnd)
                        {
                            if (face.FType == FaceType.CutEnd)
                                selectedFace = FaceType.CutEnd;

                            endFaces.Add(face);
                        }
                    }
                    // Or If our selected end is an end start,  we need to incorporate the cut
                    else if (trimFace == FaceType.EndStart)
                    {
                        if (face.FType == trimFace || face.FType == FaceType.CutStart)
                        {
                            if (face.FType == FaceType.CutStart)
                                selectedFace = FaceType.CutStart;

                            endFaces.Add(face);
                        }
                    }
                    else
                    {
                        if (face.FType == trimFace)
                        {
                            endFaces.Add(face);
                        }
                    }
                }

                if (endFaces.Count < 1)
                {
                    // Destructive error... should not actually happen!!!
                    throw new ApplicationException("Member does not have the face specified... Can not proceed");
                }

                // Convert selected faces into surface
                ArrayList endFacePoints = new ArrayList();
                // There could be 2 faces, end and cutEnd. Extract end points from both
                // can there be more than two faces?? Yes, for other types of modifications
                // combine the points of all faces to get a single surface face. 
                // If only 1 of each type of face, overkill, but should make
                // this code roboust for any future modifications.
                foreach (CFacet face in endFaces)
                {
                    // The first face's points are taken as they are. Later faces add only points
                    // not already listed, so corners shared by the end and cut faces appear once.
                    if (endFacePoints.Count == 0)
                        endFacePoints.AddRange(ExtractFacePoints(face, globalVertices));
                    else
                    {
                        foreach (Point3D point in ExtractFacePoints(face, globalVertices))
                        {
                            if (!endFacePoints.Contains(point))
                                endFacePoints.Add(point);
                        }
                    }
                }

                // Extract relevant lines
                int endLinesFound = 0;
                bool addLine = false;
                ArrayList extractedInfiniteLines = new ArrayList();
                foreach (CFacet face in facets)
                {
                    foreach (LineSeg3D lin3D in ExtractFaceEdges(face, globalVertices))
                    {
                        endLinesFound = 0;
                        Point3D p3Di1 = lin3D[0];
                        Point3D p3Di2 = lin3D[1];

                        foreach (Point3D p3Dep in endFacePoints)
                        {
                            if (p3Di1.Equal(p3Dep, TOLERANCE))
                                endLinesFound++;

                            if (p3Di2.Equal(p3Dep, TOLERANCE))
                                endLinesFound++;
                        }

                        // An edge with exactly one endpoint among the end points runs from the
                        // body into the end, and those are the edges stretched to the plane. Edges
                        // lying in the end face match twice, and edges away from it match none, so
                        // both are skipped.
                        if (endLinesFound == 1)
                        {
                            addLine = true;
                            // Work around for coincident face points, ignore that line 
                            foreach (LineSeg3D lin3Di in extractedInfiniteLines)
                            {
                                Point3D p3Di1_t = lin3Di[0];
                                Point3D p3Di2_t = lin3Di[1];
                                if (p3Di1.Equal(p3Di1_t, TOLERANCE) && p3Di2.Equal(p3Di2_t, TOLERANCE))
                                    addLine = false;

                                if (p3Di1.Equal(p3Di2_t, TOLERANCE) && p3Di2.Equal(p3Di1_t, TOLERANCE))
                                    addLine = false;
                            }
                            if (addLine)
                                extractedInfiniteLines.Add(lin3D);
                        }
                    }
                }

                ArrayList intersectedPoints = new ArrayList();
                ArrayList globalVertIndices = new ArrayList();

                //extrapolate the new collection with the old vertex - used to find the
                //index of the old vertex for replacement - stored in globalVertIndices
                PointCollection oldGlobalPts = new PointCollection(endFacePoints);


                //now infinitely extend the candidate lines to reach
                //an intersection with the cutting plane

                Point3D intersectedPoint = null;
                // Each candidate line meets the plane at one point, which replaces whichever
                // endpoint of that line is an end point. intersectedPoints and globalVertIndices
                // grow together, so the n-th point goes to the n-th index. A line parallel to the
                // plane throws.
                foreach (LineSeg3D lin3D in extractedInfiniteLines)
                {
                    if (thePlane.Intersect(lin3D.ToLineEq3D(), out intersectedPoint))
                    {
                        intersectedPoints.Add(intersectedPoint);
                        // Matching against oldGlobalPts tells which endpoint belongs to the end.
                        // The index is then looked up in globalVertices, because the face indices
                        // use that order.
                        if (IsPointUnique(oldGlobalPts, lin3D[0]) != -1)
                        {
                            globalVertIndices.Add(IsPointUnique(globalVertices, lin3D[0]));
                        }
                        else if (IsPointUnique(oldGlobalPts, lin3D[1]) != -1)
                        {
                            globalVertIndices.Add(IsPointUnique(globalVertices, lin3D[1]));
                        }
                    }
                    else
                    {
                        throw new ArgumentException("Something is very wrong: All infinite lines do not intersect plane. Is the plane parallel to end face?", "thePlane");
                    }
                }

                int u = 0;
                int[] intersectedIndices = new int[intersectedPoints.Count];
                foreach (Point3D intersectedPoint2 in intersectedPoints)
                {
                    // Vertices are moved in place, so every face that references them follows
                    // without reindexing.
                    int globVertIndx = (int)globalVertIndices[u];
                    intersectedIndices[u] = globVertIndx;

                    // Update our collection with the newly adjusted Point3D
                    globalVertices.SetX(globVertIndx, intersectedPoint2.X);
                    globalVertices.SetY(globVertIndx, intersectedPoint2.Y);
                    globalVertices.SetZ(globVertIndx, intersectedPoint2.Z);

                    u++;
                }

                // After the move every end point lies on the plane, so the cut faces give way to
                // one plain end face. With four moved corners the fixed box order is used:
                // {3,2,6,7} at the end and {0,4,5,1} at the start. Otherwise the moved indices are
                // used in line order.
                if (selectedFace == FaceType.CutEnd || selectedFace == FaceType.CutStart)
                {
                    // cut for our square cut, order is important, clockwise or anti-clockwise, doesn't matter...
                    // Just declare
                    if (selectedFace == FaceType.CutEnd)
                    {
                        if (intersectedPoints.Count == 4)
                            intersectedIndices = new int[] { 3, 2, 6, 7 };
                    }
                    else if (intersectedPoints.Count == 4)
                        intersectedIndices = new int[] { 0, 4, 5, 1 };

                    CFacet newCutFace = new CFacet(intersectedIndices, ((selectedFace == FaceType.CutEnd) ? FaceType.EndEnd : FaceType.EndStart));
                    // The new face is typed EndEnd or EndStart, so the loop below, which removes
                    // only selectedFace, leaves it in place.
                    this.Facets.Add(newCutFace);

                    //now, remove all cuts of selected face, because the trim might yield a different cut
                    for (int s = this.Facets.Count - 1; s > -1; --s)
                        if (((CFacet)this.Facets[s]).FType == selectedFace)
                            this.Facets.RemoveAt(s);

                    if (!this.IsClipped)
                    {
                        //get rid of the double bevel added to the points
                        if (trimFace == FaceType.EndEnd && this.EndDoubleBevel != null)
                        {
                            // The bevel indices are dropped from the top and bottom faces before
                            // RemoveBevelPoints renumbers, so the renumbering touches only indices
                            // that remain in use.
                            this.RemoveBevelPt(FaceType.Top, this.EndDoubleBevel.TopIndex);
                            this.RemoveBevelPt(FaceType.Bottom, this.EndDoubleBevel.BottomIndex);
                            this.RemoveBevelPoints(ref globalVertices, this.EndDoubleBevel);
                        }
                        else if (trimFace == FaceType.EndStart && this.StartDoubleBevel != null)
                        {
                            this.RemoveBevelPt(FaceType.Top, this.StartDoubleBevel.TopIndex);
                            this.RemoveBevelPt(FaceType.Bottom, this.StartDoubleBevel.BottomIndex);
                            this.RemoveBevelPoints(ref globalVertices, this.StartDoubleBevel);
                        }
                    }
                    else
                    {
                        this.RemoveClipping();
                    }
                }

                // The bevel record for a trimmed end is cleared even when no cut face was present.
                if (trimFace == FaceType.EndEnd)
                    this.EndDoubleBevel = null;
                else if (trimFace == FaceType.EndStart)
                    this.StartDoubleBevel = null;

                return true;
            }

            /// <summary>
            /// Used to trim a previously doublebeveled piece back to a precise triangle.
            /// </summary>
            private bool RemoveBevelPt(FaceType faceToAdjust, byte bevelIndex)
            {
                // Drops entries equal to bevelIndex from the first face of faceToAdjust, shifting
                // later entries down by one, so the face ends up one vertex shorter. Returns false
                // when no such face exists or nothing was removed.
                bool bRemovedPoint = false;
                CFacet faceToFix = null;

                int offset = 0;

                foreach (CFacet face in facets)
                {
                    if (face.FType == faceToAdjust)
                    {
                        faceToFix = face;
                        break;
                    }
                }

                if (faceToFix == null)
                    return false;


                if (Array.IndexOf(faceToFix.Indices, bevelIndex) < 0)
                    return false;

                byte[] indices = new byte[faceToFix.Indices.Length - 1];

                for (int i = 0; i < faceToFix.Indices.Length; i++)
                {
                    if (faceToFix.Indices[i] != bevelIndex)
                        indices[i - offset] = faceToFix.Indices[i];
                    else
                    {
                        bRemovedPoint = true;
                        offset++;
                    }
                }

                if (bRemovedPoint)
                    faceToFix.Indices = indices;

                return bRemovedPoint;
            }

            private bool RemoveBevelPoints(ref PointCollection bevPoints, DoubleBevelEnd bevel)
            {
                // Rebuilds the point list without the two bevel points and shifts face indices
                // above the larger bevel index down by two. Example: a start bevel at 8 and 9 and
                // an end bevel at 10 and 11; removing the start bevel leaves 10 points and turns
                // 10 and 11 into 8 and 9.
                PointCollection squarePoints = new PointCollection(bevPoints.Count - 2);
                for (int i = 0; i < bevPoints.Count; i++)
                {
                    if (i != bevel.BottomIndex && i != bevel.TopIndex)
                    {
                        squarePoints.Add(bevPoints.GetX(i), bevPoints.GetY(i), bevPoints.GetZ(i));
                    }
                }
                bevPoints = squarePoints;
                // Correct indices.
                byte memberOldMinIndex = bevel.BottomIndex > bevel.TopIndex ? bevel.BottomIndex : bevel.TopIndex;
                foreach (CFacet facet in facets)
                {
                    for (int i = 0; i < facet.Indices.Length; i++)
                    {
                        if (facet.Indices[i] > memberOldMinIndex)
                        {
                            facet.Indices[i] -= 2;
                        }
                    }
                }
                StartDoubleBevel = ShiftBevelIndices(StartDoubleBevel, bevel, memberOldMinIndex);
                EndDoubleBevel = ShiftBevelIndices(EndDoubleBevel, bevel, memberOldMinIndex);
                return true;
            }

            private static DoubleBevelEnd ShiftBevelIndices(DoubleBevelEnd other, DoubleBevelEnd removed, byte removedMaxIndex)
            {
                if (other == null || ReferenceEquals(other, removed))
                    return other;
                return new DoubleBevelEnd(
                    (byte)(other.TopIndex > removedMaxIndex ? other.TopIndex - 2 : other.TopIndex),
                    (byte)(other.BottomIndex > removedMaxIndex ? other.BottomIndex - 2 : other.BottomIndex));
            }

            #endregion Trimming to a plane

            #region Double Beveling

            /// <summary>
            /// Double bevel this polyhedron to the specified plane the polyhedron is first converted into a global
            /// system to allow for the application of the local coordinate axis. To double bevel, we use the trim face
            /// as the template. We trim this face to the plane, only so it produces the correct cut.
            /// NOTE: Any modifications to this plane results in the full bevel being deleted!!
            /// </summary>
            public bool DoubleBevel(Point bevelPoint, FaceType trimFace, Point3DArray theAxis, float cosPhi, float sinPhi,
                float cosTheta, float sinTheta, float cosRoll, float sinRoll)
            {
                Point3D XDirection = null;
                Point3D YDirection = null;
                Point3D ZDirection = null;
                XDirection = theAxis[0];
                YDirection = theAxis[1];
                ZDirection = theAxis[2];

                //rotate the points
                PointCollection Pts = null;
                Pts = RotateTranslate(Points, XDirection, YDirection, ZDirection, true,
                    cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);

                CFacet topFacet = null;
                CFacet btmFacet = null;
                CFacet frntFacet = null;
                CFacet bakFacet = null;
                ArrayList trimF = new ArrayList();

                foreach (CFacet face in facets)
                {
                    if (face.FType == trimFace)
                        trimF.Add(face);

                    if (face.FType == FaceType.Top)
                        topFacet = face;

                    if (face.FType == FaceType.Bottom)
                        btmFacet = face;

                    if (face.FType == FaceType.Front)
                        frntFacet = face;

                    if (face.FType == FaceType.Back)
                        bakFacet = face;
                }

                // Exactly one face of trimFace is required. Calling this twice on the same end
                // throws, because the first call removes that face.
                if (trimF.Count != 1)
                {
                    // Destructive error... should not actually happen!!!
                    throw new ApplicationException("Member either does not have the face specified or, " +
                        "or has more than 1 of the type... Can not proceed");
                }

                // The two new points are appended after all existing ones, so their indices are
                // Count and Count+1. Example: an eight-point box gets bevel points 8 and 9. They
                // are stored as bytes in DoubleBevelEnd and in the face index arrays, so they must
                // stay below 256.
                int tempindex = Pts.Count;
                int tempindex2 = Pts.Count + 1;

                // Only the bevel record for trimFace is replaced; a bevel at the other end keeps
                // its indices.
                if (trimFace == FaceType.EndStart)
                {
                    StartDoubleBevel = new DoubleBevelEnd((byte)tempindex, (byte)tempindex2);
                }
                else
                {
                    EndDoubleBevel = new DoubleBevelEnd((byte)tempindex, (byte)tempindex2);
                }

                //find the local face to cut to make the struct with the cut end square
                Point3D topPt = new Point3D(bevelPoint.X, bevelPoint.Y, 0);
                // A vertical line through the bevel point's X and Y meets the top face plane,
                // giving the top bevel point. For example, a bevel point at (x, y) under a top
                // plane at z = 100 yields (x, y, 100). The starting Z of 0 is only a seed for the
                // intersection.
                topFacet.FacePlane(Pts).Intersect(new LineEq3D(new Vector3D(0, 0, 1), topPt), out topPt);

                Point3D botPt = new Point3D(bevelPoint.X, bevelPoint.Y, 0);
                btmFacet.FacePlane(Pts).Intersect(new LineEq3D(new Vector3D(0, 0, 1), botPt), out botPt);

                Pts.Add(topPt.X, topPt.Y, topPt.Z);
                Pts.Add(botPt.X, botPt.Y, botPt.Z);

                //the end face of the polyhedral will be trimmed... that is the end that can possibly be
                //out of plane; also end that needs to be trimmed to produce a square cut
                ArrayList savedIntersection = ExtractFacePoints(trimF[0] as CFacet, Pts);

                //Get the top and bottom facet points
                ArrayList topFacetPts = ExtractFacePoints(topFacet, Pts);
                ArrayList btmFacetPts = ExtractFacePoints(btmFacet, Pts);
                ArrayList frntFacetPts = ExtractFacePoints(frntFacet, Pts);
                ArrayList bakFacetPts = ExtractFacePoints(bakFacet, Pts);

                //find the common points between the trim face and the top and bottom face
                ArrayList topMatch = FindMatchingPoints(savedIntersection, topFacetPts);
                ArrayList btmMatch = FindMatchingPoints(savedIntersection, btmFacetPts);

                //insert the cut to the face so, that it is squared to the top cut
                ArrayList addedTopIndices = InsertVertex(topFacet, Pts, topPt, tempindex, topMatch);
                // The top and bottom faces each gain one vertex on their end edge. This is what
                // lets the old end face be split into two faces meeting along the new vertical
                // edge.
                ArrayList addedBtmIndices = InsertVertex(btmFacet, Pts, botPt, tempindex2, btmMatch);

                //this is a check just to see of the forntm face and the back face has a matching intersection
                ArrayList frntMatch = FindMatchingPoints(savedIntersection, frntFacetPts);
                ArrayList bakMatch = FindMatchingPoints(savedIntersection, bakFacetPts);

                //rotate the points back into position
                points = RotateTranslate(Pts, XDirection, YDirection, ZDirection, false,
                    cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);

                //now add the trim faces and remove the current
                FaceType cutFaceType = FaceType.CutEnd;
                if (trimFace == FaceType.EndStart)
                {
                    cutFaceType = FaceType.CutStart;
                }

                //create the additional faces at the ends of the member
                //2 ends and 2 top-bottom faces
                int matchedLine = 1;
                int index1, index2;

                index1 = (int)addedTopIndices[0];
                index2 = (int)addedBtmIndices[0];
                // Picks which bottom end-edge corner goes with the first top corner. When the
                // check holds, the bottom corners are used in swapped order, and matchedLine
                // records which one the second face takes.
                if (btmFacet.Vertex((int)addedBtmIndices[0], Pts).Equal((Point3D)btmMatch[0], (float)0.01)
                    || btmFacet.Vertex((int)addedBtmIndices[0], Pts).Equal((Point3D)btmMatch[1], (float)0.01))
                {
                    index2 = (int)addedBtmIndices[1];
                    matchedLine = 0;
                }

                //add a face on top and bottom to
                CFacet newFaceType = new CFacet(new int[] { tempindex, index1, index2, tempindex2 }, cutFaceType);
                // Each new face runs from the top bevel point through a top end corner and its
                // bottom partner to the bottom bevel point. Together the two faces cover the old
                // end and share the edge between the bevel points.
                Facets.Add(newFaceType);

                index1 = (int)addedTopIndices[1];
                index2 = (int)addedBtmIndices[matchedLine];
                newFaceType = new CFacet(new int[] { tempindex, tempindex2, index2, index1 }, cutFaceType);
                Facets.Add(newFaceType);
                // The original end face is removed only after both replacements are added. The
                // existing points keep their positions, so the end outline is unchanged and is now
                // made of two faces.
                facets.Remove(trimF[0]);

                return true;
            }

            /// <summary>
            /// Changes face types only; no point is moved. The rotated copy is used just to test
            /// the direction of the end edge on the top face in plan view. A face of trimFace and a
            /// Top face are both required.
            /// </summary>
            public bool AddSingleBevelCutFace(FaceType trimFace, Point3DArray theAxis, float cosPhi, float sinPhi,
                float cosTheta, float sinTheta, float cosRoll, float sinRoll)
            {
                Point3D XDirection = theAxis[0];
                Point3D YDirection = theAxis[1];
                Point3D ZDirection = theAxis[2];

                CFacet topFacet = null;
                ArrayList trimF = new ArrayList();

                foreach (CFacet face in facets)
                {
                    if (face.FType == trimFace)
                        trimF.Add(face);

                    if (face.FType == FaceType.Top)
                        topFacet = face;
                }

                //rotate the points
                PointCollection Pts = null;
                Pts = RotateTranslate(Points, XDirection, YDirection, ZDirection, true,
                    cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);


                //the end face of the polyhedral will be trimmed... that is the end that can possibly be
                //out of plane; also end that needs to be trimmed to produce a square cut
                ArrayList savedIntersection = ExtractFacePoints(trimF[0] as CFacet, Pts);

                //Get the top and bottom facet points
                ArrayList topFacetPts = ExtractFacePoints(topFacet, Pts);

                //find the common points between the trim face and the top and bottom face
                ArrayList matchingPts = FindMatchingPoints(savedIntersection, topFacetPts);

                LineSeg endLine = new LineSeg(((Point3D)matchingPts[0]).Point2D(), ((Point3D)matchingPts[1]).Point2D());

                // An end edge parallel to either plan axis needs no bevel face, so the member is
                // left unchanged.
                if (endLine.IsVertical(Units.ToleranceDistance) || endLine.IsHorizontal(Units.ToleranceDistance))
                    return true;

                //now add the trim faces and remove the current
                if (trimFace == FaceType.EndStart)
                {
                    //add a face on top and bottom to
                    CFacet newFaceType = new CFacet(new int[] { 0, 4, 5, 1 }, FaceType.CutStart);
                    // The fixed indices assume the unclipped eight-point layout. The cut face is
                    // added before the loop removes faces of trimFace, and being a cut type, it
                    // survives that loop.
                    Facets.Add(newFaceType);

                    //now, remove all cuts added at the start of the member
                    for (int i = this.Facets.Count - 1; i > -1; --i)
                        if (((CFacet)this.Facets[i]).FType == trimFace)
                            this.Facets.RemoveAt(i);
                }
                else
                {
                    //add a face on top and bottom to
                    CFacet newFaceType = new CFacet(new int[] { 3, 2, 6, 7 }, FaceType.CutEnd);
                    Facets.Add(newFaceType);

                    //now, remove all cuts added at the end of the member
                    for (int i = this.Facets.Count - 1; i > -1; --i)
                        if (((CFacet)this.Facets[i]).FType == trimFace)
                            this.Facets.RemoveAt(i);
                }

                return true;
            }

            /// <summary>
            /// Inserts centerIndex into theFace just after the first pair of consecutive vertices
            /// that both lie within 0.01 of theEndPoints[0] or theEndPoints[1], and returns the
            /// point indices of that pair. Example: indices {0,1,2,3} with the end edge at 1 and 2
            /// become {0,1,c,2,3} and the result is [1,2]. When the end edge is the closing pair,
            /// last to first, the new index goes at the tail instead: {0,1,2,3,c} and the result is
            /// [0,3]. theEndPoints must hold at least two points.
            /// </summary>
            private ArrayList InsertVertex(CFacet theFace, PointCollection tempVertices, Point3D topCenter, int centerIndex, ArrayList theEndPoints)
            {
                ArrayList addedIndices = new ArrayList();
                byte[] newIndices = new byte[theFace.nVertices() + 1];

                bool addedTopCenter = false;
                bool newTopPoint = false;
                bool isEndZeroTheCut = false;

                int offsetIndex = 0;
                //UpperIndex is where the new vertex should be if were reordered
                for (int j = theFace.nVertices(), i = 0; i < j; i++)
                {
                    newIndices[i + offsetIndex] = theFace.Indices[i];

                    if (i == 0)
                    {
                        // Are we repeating the end point at position 0 as well...
                        if (theFace.Vertex(i, tempVertices).Equal((Point3D)theEndPoints[0], (float)0.01)
                             || theFace.Vertex(i, tempVertices).Equal((Point3D)theEndPoints[1], (float)0.01))
                        {
                            if (theFace.Vertex(j - 1, tempVertices).Equal((Point3D)theEndPoints[0], (float)0.01) ||
                                    theFace.Vertex(j - 1, tempVertices).Equal((Point3D)theEndPoints[1], (float)0.01))
                            {
                                isEndZeroTheCut = true;
                            }
                        }
                    }

                    if (i + 1 < theFace.nVertices())
                    {
                        if (theFace.Vertex(i, tempVertices).Equal((Point3D)theEndPoints[0], (float)0.01)
                             || theFace.Vertex(i, tempVertices).Equal((Point3D)theEndPoints[1], (float)0.01))
                        {
                            if (theFace.Vertex(i + 1, tempVertices).Equal((Point3D)theEndPoints[0], (float)0.01) ||
                                    theFace.Vertex(i + 1, tempVertices).Equal((Point3D)theEndPoints[1], (float)0.01))
                            {
                                newTopPoint = true;
                            }
                        }
                    }
                    if (!addedTopCenter && newTopPoint)
                    {
                        addedTopCenter = true;

                        // From here on, every remaining original index is written one slot later
                        // to make room for the inserted one.
                        offsetIndex = 1;
                        newIndices[i + 1] = (byte)centerIndex;
                        addedIndices.Add((int)theFace.Indices[i]);
                        addedIndices.Add((int)theFace.Indices[i + 1]);
                    }
                    // The closing edge is considered only when the loop reaches the last vertex
                    // and no inner pair was found.
                    if (!addedTopCenter && (i == (j - 1) && isEndZeroTheCut))
                    {
                        newIndices[i + 1] = (byte)centerIndex;
                        addedIndices.Add((int)theFace.Indices[0]);
                        addedIndices.Add((int)theFace.Indices[j - 1]);
                    }
                }
                theFace.Indices = newIndices;

                return addedIndices;
            }

            /// <summary>
            /// Returns the points of thosePoints that lie within 0.01 of any point in thesePoints,
            /// in thosePoints order. A point near several points is added once per match, so
            /// callers reading [0] and [1] rely on the two faces sharing exactly one edge.
            /// </summary>
            public ArrayList FindMatchingPoints(ICollection thesePoints, ICollection thosePoints)
            {
                ArrayList matchedPoints = new ArrayList(2);

                foreach (Point3D point in thosePoints)
                {
                    foreach (Point3D point2 in thesePoints)
                    {
                        if (point.Equal(point2, (float)0.01))
                        {
                            matchedPoints.Add(point);
                        }
                    }
                }
                return matchedPoints;
            }
            #endregion Double Beveling

            #region Clipping

            /// <summary>
            /// Clip the polyhedron to a plane. the polyhedron is first converted into a global system to allow for the
            /// global system to allow for the application of the local coordinate axis. The face specified will be converted
            /// into a single surface to intersect with the plane.
            /// </summary>
            public bool ClipToPlane(Plane cuttingPlane, System.Guid planeID, Point3DArray theAxis, float cosPhi, float sinPhi,
                float cosTheta, float sinTheta, float cosRoll, float sinRoll, FaceType clipEndFaceType, bool plumbStart,
                bool plumbEnd, ref Strings.ID errorMessageID, System.Collections.Generic.List<ModificationObject> modsToRecut)
            {
                #region Rotate Points

                Point3D XDirection = theAxis[0];
                Point3D YDirection = theAxis[1];
                Point3D ZDirection = theAxis[2];

                // Rotate and translate the points of the member into
                // the relative position on the plate
                PointCollection Pts =
                    RotateTranslate(Points, XDirection, YDirection, ZDirection, true,
                    cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll);

                #endregion Rotate Points

                #region Gather information

                Daldaren.Geometry.Plane3D endStart = this.GetFacetByType(FaceType.EndStart).FacePlane(Pts);
                Daldaren.Geometry.Plane3D endEnd = this.GetFacetByType(FaceType.EndEnd).FacePlane(Pts);
                // Local coordinate
                LormeNix.Volume.Plane cutPlane = LormeNix.Volume.Plane.Create(cuttingPlane.A, cuttingPlane.B, cuttingPlane.C, cuttingPlane.D);

                // Define the top edge
                Segment axis = Segment.Create(
                    new LormeNix.Volume.Point(Pts.ExtractPoint(1).X, Pts.ExtractPoint(1).Y, Pts.ExtractPoint(1).Z),
                    new LormeNix.Volume.Point(Pts.ExtractPoint(2).X, Pts.ExtractPoint(2).Y, Pts.ExtractPoint(2).Z));

                // Originals are captured only while the member is unclipped, so after any number
                // of clips RemoveClipping returns to the member as it was before the first one.
                if (!_isClipped)
                {
                    _memberCutDetails.OriginalPoints = new PointCollection(points);
                    _memberCutDetails.SetOriginalFacets(facets);
                }

                // create the polyhedron
                var poly = LormeNix.Volume.Polyhedron.Create(axis, Width, 0, 0, Height, plumbStart, plumbEnd);

                #endregion Gather information

                #region Cut
                // A box is rebuilt from the top edge (points 1 and 2) with the member's Width and
                // Height. Every existing modification plane is cut again before the new one, so
                // the new cut is applied last. A recut whose first piece is null keeps the
                // previous shape and moves on.
                try
                {
                    // Have to recut out all other mods in case we're modifying one, and it's been adequately clipped.
                    // we do the mod cuts before the instance cut because we want the cut we're trying to do now
                    // to be the one that is kept.
                    foreach (ModificationObject modObj in modsToRecut)
                    {
                        //Add Plane equation for coincidence check
                        LormeNix.Volume.Plane RecutPlane = LormeNix.Volume.Plane.Create(modObj.Plane.A, modObj.Plane.B, modObj.Plane.C, modObj.Plane.D);
                        //need to check if it is cutting the right side..
                        if (RecutPlane.IsPointOnPositiveSide(axis.MidPoint))
                        {
                            // A plane is flipped when the top-edge midpoint is on its positive
                            // side, so the midpoint is never on the positive side of any plane
                            // passed to Cut and every plane faces the same way relative to the
                            // member.
                            RecutPlane = RecutPlane.ReverseNormal();
                        }

                        LormeNix.Volume.Polyhedron[] recutPolys = poly.Cut(RecutPlane);
                        if (recutPolys[0] != null)
                        {
                            // Assign new Polyhedra to apply next conditional cut
                            poly = LormeNix.Volume.Polyhedron.Create(recutPolys[0]);
                        }
                    }

                    //need to check if it is cutting the right side..
                    if (cutPlane.IsPointOnPositiveSide(axis.MidPoint))
                    {
                        cutPlane = cutPlane.ReverseNormal();
                    }

                    LormeNix.Volume.Polyhedron[] polys = poly.Cut(cutPlane);

                    if (polys[0] != null)
                    {
                        // Assign new Polyhedra to apply next conditional cut
                        poly = LormeNix.Volume.Polyhedron.Create(polys[0]);
                    }

                    // PostCutValidations rejects anything other than one piece that has front,
                    // back, top and bottom facets and top and bottom edges longer than a sixteenth
                    // of an inch. The caller then reports the general clip error.
                    if (!PostCutValidations(polys, errorMessageID))
                    {
                        errorMessageID = Strings.ID.ID_ERR_POLYHEDRON_CANNOT_BE_CLIPPED_TO_PLANE;
                        return false;
                    }

                    #endregion Cut

                    // _isClipped is set only after the cut has passed validation, so a rejected
                    // clip leaves the member unclipped.
                    if (!_isClipped)
                    {
                        _memberCutDetails.OriginalPoints = new PointCollection(points);
                        _memberCutDetails.SetOriginalFacets(facets);
                        _isClipped = true;
                    }

                    // Now we have polyhedra and know it is valid Cut...
                    // Polyhedra ABind face information can be in different order for the indices.
                    PointCollection tempPoints = new PointCollection();

                    // Update our points to include all the extra geometrical information
                    LormeNix.Volume.Facet backFacet = polys[0].BackFacet();
                    // Back facet points come first, then front facet points. CreateCFacet builds
                    // indices against that same collection, so the order here defines every facet
                    // index.
                    for (int i = 0; i < backFacet.Points.Length; ++i)
                    {
                        tempPoints.Add((float)backFacet.Points[i].X, (float)backFacet.Points[i].Y, (float)backFacet.Points[i].Z);
                    }
                    LormeNix.Volume.Facet frontFacet = polys[0].FrontFacet();
                    for (int i = 0; i < frontFacet.Points.Length; ++i)
                    {
                        tempPoints.Add((float)frontFacet.Points[i].X, (float)frontFacet.Points[i].Y, (float)frontFacet.Points[i].Z);
                    }

                    ArrayList newFacets = new ArrayList();
                    foreach (LormeNix.Volume.Facet polyFacet in polys[0].Facets)
                    {
                        // Using our facet converter, converts Apis Poly Facets into Member Facets.
                        CFacet memFacet = polys[0].CreateCFacet(polyFacet, tempPoints, clipEndFaceType);

                        // Facets lying in the original end planes stay plain ends. Other facets
                        // that the converter typed as ends were made by the cutting planes and
                        // become CutEnd or CutStart.
                        if (memFacet.FacePlane(tempPoints).IsCoincident(endEnd))
                        {
                            memFacet = NewFacet(memFacet, FaceType.EndEnd);
                        }
                        else if (memFacet.FacePlane(tempPoints).IsCoincident(endStart))
                        {
                            memFacet = NewFacet(memFacet, FaceType.EndStart);
                        }
                        // Typehack our new face into the respective type if its cut.
                        else if (memFacet.FType == FaceType.EndEnd)
                        {
                            memFacet = NewFacet(memFacet, FaceType.CutEnd);
                        }
                        else if (memFacet.FType == FaceType.EndStart)
                        {
                            memFacet = NewFacet(memFacet, FaceType.CutStart);
                        }
                        newFacets.Add(memFacet);
                    }

                    // Our new member
                    this.points = new PointCollection(RotateTranslate(tempPoints, XDirection, YDirection, ZDirection, false,
                        cosPhi, sinPhi, cosTheta, sinTheta, cosRoll, sinRoll));

                    // Now we need to loop through and update the vertices of our ALL faces
                    // Its important to set the points to the faces only after they have been
                    // properly Cut and Rotated and Translated back into its respective positions.
                    foreach (CFacet fct in newFacets)
                    {
                        fct.Vertices(this.points);
                    }

                    // Facets are swapped only after points are replaced and every new facet has
                    // read its vertices.
                    facets.Clear();
                    facets.AddRange(newFacets);
                }
                catch (Exception)
                {
                    errorMessageID = Strings.ID.ID_ERR_POLYHEDRON_CANNOT_BE_CLIPPED_TO_PLANE;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Create a new member facet from the given member facet with new FaceType.
            /// </summary>
            /// <param name="cfacet"></param>
            /// <returns></returns>
            private static CFacet NewFacet(CFacet cfacet, FaceType facetype)
            {
                // Get the indices from the given member facet
                int[] indices = new int[cfacet.Indices.Length];
                // The indices are copied into a fresh array, so the new facet does not share its
                // index array with the input.
                for (int i = 0; i < cfacet.Indices.Length; ++i)
                {
                    indices[i] = cfacet.Indices[i];
                }
                // Create the new mebmer facet using the supplied FaceType, with indices from given
                // cfacet
                return cfacet = new CFacet(indices, facetype);
            }

            /// <summary>
            /// Restores the snapshot taken before the first clip. The facet list is a new
            /// ArrayList, but it holds the saved facet objects themselves.
            /// </summary>
            public void RemoveClipping()
            {
                // Set points and facets to the original points and facets respectively
                this.Points = new PointCollection(_memberCutDetails.OriginalPoints);
                this.Facets = new ArrayList(_memberCutDetails.OriginalFacets);
                _isClipped = false;
            }

            /// <summary>
            /// Determine whether or not a Cut has resulted in a valid faceted polyhedra
            /// </summary>
            /// <param name="polyhedra"></param>
            /// <returns></returns>
            private bool PostCutValidations(LormeNix.Volume.Polyhedron[] polyhedra, Strings.ID errorMessageID)
            {
                try
                {
                    if (polyhedra.Length == 0 || polyhedra.Length > 1)
                    {
                        errorMessageID = Strings.ID.ID_ERR_POLYHEDRON_CANNOT_BE_CLIPPED_TO_MORE_THAN_ONE_POLYHEDRON;
                        return false;
                    }

                    LormeNix.Volume.Polyhedron newPoly = polyhedra[0];
                    LormeNix.Volume.Facet backFacet = newPoly.BackFacet();
                    LormeNix.Volume.Facet frontFacet = newPoly.FrontFacet();
                    LormeNix.Volume.Facet topFacet = newPoly.TopFacet();
                    LormeNix.Volume.Facet botFacet = newPoly.BottomFacet();

                    if (backFacet == null || frontFacet == null || topFacet == null || botFacet == null)
                    {
                        errorMessageID = Strings.ID.ID_ERR_POLYHEDRON_CANNOT_BE_CLIPPED_TO_MORE_THAN_ONE_POLYHEDRON;
                        return false;
                    }

                    // Check to ensure that we disallow to loophole in cutting polygons
                    // so much so that they become degenerate lines or points.
                    if (topFacet.MinEdgeLength <= Units.TolSixteenthInchToInternal ||
                        botFacet.MinEdgeLength <= Units.TolSixteenthInchToInternal)
                    {
                        errorMessageID = Strings.ID.ID_ERR_POLYHEDRON_CUT_FLAW;
                        return false;
                    }

                }
                catch
                {
                    return false;
                }

                return true;
            }

            #endregion Clipping

            #region Rotation and Translation

            /// <summary>
            /// Rotate the given points and translate to a given origin and return the rotated, translated point
            /// </summary>
            /// <param name="points">Point collection to rotate and translate</param>
            /// <param name="Origin">Origin to translate point</param>
            /// <param name="cosPhi">Angle to rotate point by, in radians</param>
            /// <param name="sinPhi"></param>
            /// <param name="cosTheta">Angle to rotate point by, in radians</param>
            /// <param name="sinTheta"></param>
            /// <param name="cosRoll">Angle to rotate point by, in radians</param>
            /// <param name="sinRoll"></param>
            /// <returns></returns>
            private PointCollection RotateTranslate(PointCollection points, Point3D Origin, Point3D xDirection,
                Point3D zDirection, bool bUndo, float cosPhi, float sinPhi, float cosTheta, float sinTheta,
                float cosRoll, float sinRoll)
            {
                // Works on a copy, so the collection passed in is left unchanged and the caller
                // decides whether to assign the result. Of the three axis points, only Origin is
                // used.
                PointCollection Points = new PointCollection(points);

                // A rotation is applied only when its cosine is below cosRotationTol, so angles
                // close enough to zero are skipped. The same flags drive both directions, which
                // keeps a round trip symmetric.
                bool doRoll = cosRoll < cosRotationTol;
                bool doTheta = cosTheta < cosRotationTol;
                bool doPhi = cosPhi < cosRotationTol;

                for (int vertexIndex = 0; vertexIndex < Points.Count; vertexIndex++)
                {
                    // With bUndo true the points are rotated about X, then Y, then Z, and then
                    // shifted by Origin. With bUndo false each step is reversed in the opposite
                    // order: shift by minus Origin, then Z, Y and X with the sine negated, since
                    // cos(-a) = cos a and sin(-a) = -sin a. For example, a 90 degree phi uses cos
                    // 0, sin 1 one way and cos 0, sin -1 back, so a true pass followed by a false
                    // pass returns the input within float rounding. Reordering any step breaks
                    // that pairing.
                    if (bUndo)
                    {
                        if (doRoll)
                            Points.RotateX(vertexIndex, cosRoll, sinRoll);

                        if (doTheta)
                            Points.RotateY(vertexIndex, cosTheta, sinTheta);

                        if (doPhi)
                            Points.RotateZ(vertexIndex, cosPhi, sinPhi);

                        Points.Translate(vertexIndex, Origin.X, Origin.Y, Origin.Z);
                    }
                    else
                    {
                        Points.Translate(vertexIndex, -Origin.X, -Origin.Y, -Origin.Z);

                        if (doPhi)
                            Points.RotateZ(vertexIndex, cosPhi, -sinPhi);

                        if (doTheta)
                            Points.RotateY(vertexIndex, cosTheta, -sinTheta);

                        if (doRoll)
                            Points.RotateX(vertexIndex, cosRoll, -sinRoll);
                    }
                }

                return Points;
            }

            #endregion Rotation and Translation
        } //Polyhedron
    } //CMember
} //Daldaren.Member
