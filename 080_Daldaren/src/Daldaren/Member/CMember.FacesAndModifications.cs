using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using LormeNix.Geometry.IntersectionFinders;
using Daldaren.UIControls.Drawing;
using Daldaren.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Member
{
	internal partial class CMember: IMember
	{
		//Given a list of planes and a point find the associated face
		private CFacet FindFace( Hashtable faces, Point3D pt, CFacet thisFace )
		{
			foreach( DictionaryEntry facet in faces )
			{
				CFacet face = facet.Key as CFacet;
				foreach( Point3D point in facet.Value as ArrayList )
				{
					// When thisFace is given, matches on that face are skipped, so another face
					// that shares the point is returned.
					if( point.Equal( pt, TOLERANCE ) )
					{
						if( thisFace == null )
							return face;
						else if( thisFace != null && thisFace != face )
							return face;
					}
				}
			}
			return null;
		}

		//Find if this point is an element of the this array of points
		private bool IsElementOf( ArrayList points, Point3D pt )
		{
			foreach( Point3D point in points )
			{
				if( point.Equal( pt, TOLERANCE ) )
				{
					return true;
				}
			}
			return false;
		}

		//A-B
		private ArrayList AminusB( ArrayList testList, ArrayList checkList )
		{
			ArrayList intersectedPoints = new ArrayList();
			bool found = false;
			foreach( Point3D test in testList )
			{
				found = false;
				foreach( Point3D check in checkList )
				{
					if( test.Equal( check, TOLERANCE ) )
					{
						found = true;
						break;
					}	
				}
				if( !found )
				{
					intersectedPoints.Add( test );					
				}
			}
			return intersectedPoints;
		}
		

		//Find the points that are a face that are on the edge of another face
		private ArrayList OnEdgePoints( Hashtable faceList )
		{
			int indx = 0;
			bool foundIt = false;
			ArrayList foundIntersectionPoints = new ArrayList();
			foreach( DictionaryEntry facet in faceList )
			{
				CFacet thisFace = facet.Key as CFacet;
				foreach( Point3D point in facet.Value as ArrayList )
				{
					foundIt = false;
					foreach( DictionaryEntry thatFacet in faceList )
					{
						if( thatFacet.Key as CFacet != thisFace )
						{
							ArrayList thatPoints = thatFacet.Value as ArrayList;
							for( int a = 0; a < thatPoints.Count; )
							{
								Point3D point1 = thatPoints[a] as Point3D;
								Point3D point2 = null;

								// The last point pairs with the first point, so the polygon's
								// closing edge is tested too.
								if( a + 1 == thatPoints.Count )
									point2 = thatPoints[0] as Point3D;
								else
									point2 = thatPoints[a+1] as Point3D;

								if( LineSeg3D.IsPointOnLineSeg( point, point1, point2, true, TOLERANCE ) )
								{
									// Each point is added once, at the first face edge that
									// contains it; points are not checked for uniqueness across
									// faces.
									foundIntersectionPoints.Add( point );
									foundIt = true;
									break;
								}
								a++;
							}
							if( foundIt )
								break;
						}
					}
				}
				indx++;
			}
			return foundIntersectionPoints;
		}


		//Find the face that has the given point on the edge
		private CFacet FindFaceWithPointOnEdge( Hashtable facetList, CFacet notThisFace, Point3D pt, ref Point3D nextFacePt, bool containing )
		{
			// If no face is found, nextFacePt is left as the input point.
			nextFacePt = pt;			
			int count = 0;

			//number of faces in the list
			int faceCount = facetList.Count - 1;

			//current index
			int currentIndx = 0;

			//index of faces above and below the face currently being searched
			int nextIndex;
			int prevIndex;
			
			//current face allways stays constant
			foreach( CFacet facet in facetList.Keys )
			{
				if( facet == notThisFace )
				{
					currentIndx = count;
					break;
				}
				count++;
			}
			

			//get the index of the faces above and below the face being searched
			if( faceCount > 1 )
			{
				if( currentIndx == faceCount )
				{
					nextIndex = prevIndex = currentIndx - 1;
				}
				else if( currentIndx == 0 )
				{
					nextIndex = prevIndex = currentIndx + 1;
				}
				else
				{
					nextIndex = currentIndx + 1;
					prevIndex = currentIndx - 1;
				}
			}
			else
			{
				// With two or fewer faces the neighbour is the other one: index 0 maps to
				// faceCount and any other index maps to 0.
				nextIndex = prevIndex = (currentIndx == 0 ? faceCount : 0);
			}


			//Search through all the faces
			int indx = 0;
			foreach( DictionaryEntry facet in facetList )
			{
				//only search the face above and below the face being searched
				if( indx != nextIndex && indx != prevIndex )
				{
					indx++;
					continue;
				}

				CFacet thisFace = facet.Key as CFacet;
				ArrayList points = facet.Value as ArrayList;

				//create the lines that define the face and search each of these lines for the point
				for( int b = 0; b < points.Count; )
				{
					Point3D firstPt = points[b] as Point3D;
					Point3D secondPt = null;

					if( b + 1 == points.Count )
						secondPt = points[0] as Point3D;
					else
						secondPt = points[b+1] as Point3D;


					// Containing requires the point to lie within the segment; otherwise it only
					// needs to be on the infinite line through the edge.
					if( containing )
					{//containing 
						if( LineSeg3D.IsPointOnLineSeg( pt, firstPt, secondPt, true, TOLERANCE ) )
						{
							//figure out which point of the line seg is on the edge
							if( firstPt.SqDistance( pt ) < secondPt.SqDistance( pt ) )
								nextFacePt = firstPt;
							else
								nextFacePt = secondPt;

							return thisFace;
						}
					}
					else
					{//just coincident
						if( LineEq3D.IsPointOnLine( pt, firstPt, secondPt, TOLERANCE ) )
						{
							//figure out which point of the line seg is on the edge
							if( firstPt.SqDistance( pt ) < secondPt.SqDistance( pt ) )
								nextFacePt = firstPt;
							else
								nextFacePt = secondPt;

							return thisFace;
						}
					}
					b++;
				}
				indx++;
			}

			return null;
		}


		//Check for point on line
		private bool LineContainsPt( Point3D ptA, Point3D ptB, ArrayList ptList )
		{
			foreach( Point3D pt in ptList )
			{
				if( LineSeg3D.IsPointOnLineSeg( pt, ptA, ptB, false, TOLERANCE ) )
					return true;
			}
			return false;
		}

		//find the next point in the order of the list of points defining the face
		private Point3D FindNextFacePoint( Hashtable faces, CFacet theFace, Point3D pt )
		{
			ArrayList pts = null;
			try
			{
				// If the face is not in the table, pts is null and the loop below throws.
				pts = faces[theFace] as ArrayList;
			}
			catch( Exception ){ }

			for( int a = 0; a < pts.Count; a++ )
			{
				if( (pts[a] as Point3D).Equal( pt, TOLERANCE ) )
				{
					// This wraps around, so the point after the last vertex is the first.
					if( a+1 == pts.Count )
						return pts[0] as Point3D;
					else
						return pts[a+1] as Point3D;
				}
			}
			return null;
		}


		private ContactSurfaceCollection CorrectAdjacentFaces( ContactSurfaceCollection csc )
		{
			//Make sure that the surfaces defined in the csc are all correct and follow the right hand rule
			Hashtable parallelSurfaces = new Hashtable();
			for( int i = 0; i < csc.Count; i++ )
			{
				// The list shrinks during the loop as matched pairs are removed, so this guard
				// stops the index from running past the end.
				if( i > csc.Count - 1 )
					break;

				ContactSurface surfaceA = csc[i];
				Plane3D planeA = null;
				if( parallelSurfaces.Contains( surfaceA ) )
				{
					planeA = parallelSurfaces[surfaceA] as Plane3D;
				}
				else
				{
					// The plane is built from the first three points, so every surface needs at
					// least three points that are not collinear.
					planeA = new Plane3D( surfaceA[0], surfaceA[1], surfaceA[2] );
					// Planes are cached by surface so each plane is built only once across the
					// nested loops.
					parallelSurfaces.Add( surfaceA, planeA );
				}

				for( int j = i + 1; j < csc.Count; j++  )
				{
					ContactSurface surfaceB = csc[j];
					Plane3D planeB = null;

					if( parallelSurfaces.Contains( surfaceB ) )
					{
						planeB = parallelSurfaces[surfaceB] as Plane3D;
					}
					else
					{
						planeB = new Plane3D( surfaceB[0], surfaceB[1], surfaceB[2] );
						parallelSurfaces.Add( surfaceB, planeB );
					}

					// Two surfaces count as adjacent only when they lie in the same plane and
					// their normals point in opposite directions (negative dot product), i.e. two
					// faces pressed against each other.
					if( planeA.IsCoincident( planeB ) && planeA.DotProduct( planeB ) < 0f )
					{	//Surfaces are adjacent
						//Order of arrays does not matter
						if( surfaceB.Length == surfaceA.Length && NumberOfSameContactSurfacePoints ( surfaceB, surfaceA ) == surfaceB.Length )
						{
							//Have the same number of points in it
							csc.RemoveAt(j);
							// Remove j before i: j is always greater than i, so removing i first
							// would shift j down by one and remove the wrong entry.
							csc.RemoveAt(i);
							// Stepping i back makes the loop revisit the same index, which now
							// holds the next surface after the removal.
							--i;
							break;
						}
						else
						{
							//This algorithm needs 2D points none coplanar, no intersecting lines, and must be in Right Hand order
							ArrayList list = new ArrayList();
							for( int a = 0; a < surfaceA.Length; a++)
								list.Add( surfaceA[a] );

							//Convert to 2D points
							ArrayList points = RotateTranslate(list, false);

							//Convert to 2D points
							ArrayList list2 = new ArrayList();
							for( int b = 0; b < surfaceB.Length; b++ )
								list2.Add( surfaceB[b] );

							ArrayList points2 = RotateTranslate(list2, false);

							Clipper clipper = new Clipper();
							//Add the point lists
							for( int c = 0; c < points.Count; c++ )
								clipper.add(((Point3D)points[c]).X, ((Point3D)points[c]).Z, 1 );
						
							for( int d = 0; d < points2.Count; d++ )
								clipper.add(((Point3D)points2[d]).X, ((Point3D)points2[d]).Z, 2 );

							ArrayList clipped = clipper.clip();
							if( clipped.Count > 0 )
							{	//Detected contact surface so make the surface
								foreach( ClippedPolygon poly in clipped )
								{
									ContactFaceType cft;
									float yValue;
									switch( poly.type )
									{
										case 'c':
											cft = surfaceB.Face;
											// For type 'c' the polygon takes surface B's face type
											// and the Y of the rotated B points; the Y of any one
											// point stands for the whole flat surface after
											// rotation.
											yValue = ((Point3D)points2[0]).Y;
											break;
										case 's':
											cft = surfaceA.Face;
											yValue = ((Point3D)points[0]).Y;
											break;
										default:
											//skip union polygons 
											continue;
									}

									Point3DArray polyPts = new Point3DArray();
									// The last point is skipped, so the clipped polygons must end
									// by repeating their first point.
									for (int k = 0; k < poly.points.Count - 1; k++)
									{
										// The clipper works in 2D X/Y, so its Y goes back into Z,
										// and the stored plane height goes into Y.
										polyPts.Add(new Point3D(((FPoint)poly.points[k]).X, yValue, ((FPoint)poly.points[k]).Y));
									}
									//Clipper8 sometimes leaves extra points around, so remove them before 3D conversion.
									polyPts = polyPts.RemoveCollinearPoints(Shared.Units.ToleranceDistance, 0f);
									//Convert back to 3D points
									ArrayList tpoints = new ArrayList(polyPts);
									// Rotating back puts the clipped polygon into the original 3D
									// frame before it joins the collection.
									tpoints = RotateTranslate(tpoints, true);
									
									ContactSurface contactPolygon = new ContactSurface( cft, (Point3D[])tpoints.ToArray( typeof( Point3D ) ) );
									// New surfaces are added at the end and are checked again
									// later in the same pass.
									csc.Add( contactPolygon );															
								}
								csc.RemoveAt(j);
								// The pair is removed only after its clipped pieces have been
								// added, so both originals are replaced by the new polygons.
								csc.RemoveAt(i);
								--i;
								break;
							}
						}
					}
				}
			}
			return csc;
		}


		private int NumberOfSameContactSurfacePoints( ContactSurface surfaceA, ContactSurface surfaceB )
		{
			int count = 0;
			//A is to be used as the reference list
			for( int a = 0; a < surfaceA.Length; a++ )
			{
				Point3D pointA = surfaceA[a];
				for( int b = 0; b < surfaceB.Length; b++ )
				{
					Point3D pointB = surfaceB[b];
					// This counts matching pairs, not distinct points, so duplicate points within
					// one surface can push the count above the surface length.
					if( pointB.Equal( pointA, pointB.Tolerance ) )
						count++;
				}
			}
			return count;
		}

		//Get the bounding polygon of the top facets
		private PolygonN TopSurfacePlanPolygon( LineSeg LeftSegment, LineSeg RightSegment, LineSeg RefSeg )
		{
			LineSeg leftSegment = LeftSegment; 
			LineSeg rightSegment = RightSegment;

			ContactSurface topFace = ContactSurfaces().GetTopSurfaceFace();
			// The array is sized before the null check on topFace, so a null topFace throws here.
			LineSeg[] topFacesLines = new LineSeg[topFace.Length];
			int leftIndex = 0;
			int rightIndex = 0;
			
			if( topFace != null )
			{	

				LineSeg refSeg = new LineSeg( RefSeg );
				//Form the lines and find the ones that are parallel
				for( int i = 0; i < topFace.Length; i++ )
				{
					topFacesLines[i] = new LineSeg( topFace[i].Point2D() , topFace[(i+1)%topFace.Length].Point2D() );
				}
				LineEq leftLeq = new LineEq( leftSegment );
				LineEq rightLeq = new LineEq( rightSegment );

				float leftParDist = float.MaxValue;
				float rightParDist = float.MaxValue;
				for( int i = 0; i < topFacesLines.Length; i++ )
				{
					if( topFacesLines[i].IsParallel( leftSegment ) )
					{
						LineEq leq = new LineEq( topFacesLines[i] );
						if( leq.ParallelDist( leftLeq ) < leftParDist )
						{
							leftParDist = leq.ParallelDist( leftLeq );
							leftIndex = i;
						}

						if( leq.ParallelDist( rightLeq ) < rightParDist )
						{
							rightParDist = leq.ParallelDist( rightLeq );
							rightIndex = i;
						}
					}
				}

				// When both sides pick the same edge, the given segments are kept unchanged.
				if( rightIndex != leftIndex )
				{
					// The replacement edge is reversed when needed so its direction matches the
					// original segment's sign.
					if( rightSegment[0].Sign( rightSegment[1] ) == topFacesLines[rightIndex][0].Sign( topFacesLines[rightIndex][1] ) )
						rightSegment = topFacesLines[rightIndex];
					else
						rightSegment = new LineSeg(topFacesLines[rightIndex][1],topFacesLines[rightIndex][0]);
					
					if( leftSegment[0].Sign( leftSegment[1] ) == topFacesLines[leftIndex][0].Sign( topFacesLines[leftIndex][1] ) )
						leftSegment = topFacesLines[leftIndex];
					else
						leftSegment = new LineSeg(topFacesLines[leftIndex][1],topFacesLines[leftIndex][0]);
				}
			}

			// Corner order is right start, right end, left end, left start, which keeps the quad
			// from crossing itself.
			return new PolygonN( new Polygon4( rightSegment[0], rightSegment[1], leftSegment[1], leftSegment[0] ) );
		}

		//Compute the line segment cross sectioning a given plane
		private LineSeg3D FindLineSegment( Point3DArray poly, LineEq3D Leqn )
		{
			LineSeg3D Seg = null;
			ArrayList Polypoints = new ArrayList();
			int Polyindex; 
			int Polyindexj;
			int numberofpoints = poly.Count;
			FPoint ppt = null;
			Plane3D plyplane = poly.PlaneContainingSet;

			// A vertical ply plane has no single Z for a given X,Y, so the section is computed
			// only for planes that are not vertical.
			if( plyplane != null && ( !plyplane.IsVertical( Shared.Units.ToleranceDistance ) ) )
			{//Find the points
				for( Polyindex = 0; Polyindex < numberofpoints; Polyindex++ )
				{   
					Polyindexj = ((Polyindex + 1) % numberofpoints);
					LineSeg Polyline = new LineSeg( poly[Polyindex].Point2D(), poly[Polyindexj].Point2D() ); 
					if( Leqn.Line2D().Intersect( Polyline, ref ppt ))
					{
						// Z is rebuilt from the ply plane at the 2D crossing point.
						Polypoints.Add( new Point3D( ppt.X, ppt.Y, plyplane.ZatXYonPlane(ppt.X, ppt.Y))); 
					}
				}

				//We found the two points so form the line segment
				if( Polypoints.Count > 1 )
				{
					Point3D pt1 = (Point3D)Polypoints[0];
					Point3D pt2 = (Point3D)Polypoints[1];

					Seg = new LineSeg3D( pt1, pt2 );
				}
			}
			return Seg;
		}

		private ArrayList NonUniquePoints( ArrayList thePoints )
		{
			ArrayList dupPoints = new ArrayList();
			
			int num = thePoints.Count;
			Point3D pt1;
			Point3D pt2;

			for( int i = 0; i < num; i++ )
			{
				pt1 = (Point3D)thePoints[i];
				for( int j = i+1; j < num; j++ )
				{
					pt2 = (Point3D)thePoints[j];
					// A point that appears k times is added once for every later match, so the
					// result can hold repeats.
					if( pt1.Equal( pt2, TOLERANCE ) )
						dupPoints.Add( pt1 );
				}
			}
			return dupPoints;
		}

		//Check that the opposite sides of a four sided face can be intersected
		[Conditional("DEBUG")]
		private void DebugOnly_ValidateFace( ContactSurface theFace )
		{
			if( theFace.Length == 4 )
			{
				LineSeg3D firstSide = new LineSeg3D( theFace[1], theFace[2] );
				LineSeg3D secondSide = new LineSeg3D( theFace[3], theFace[0] );
				Point3D intersection;
				firstSide.Intersect( secondSide, out intersection );
			}
		}

		/// <summary>
		/// This is a model ply position modification for structural sections. The modification defines which point should extend to a particular plane.
		/// </summary>
		[Serializable]
		public class ModificationCollection: ArrayList, IPersist, System.Runtime.Serialization.ISerializable
		{			
			public ModificationCollection() : base()
			{
			}
			/// <summary>
			/// Construct a ModificationCollection by copying an existing one. This is a shallow copy so the references are copied not the objects
			/// </summary>
			/// <param name="coll">ModificationCollection to copy from </param>
			public ModificationCollection( ModificationCollection coll ) : base()
			{
				if( coll != null )
				{
					foreach( ModificationObject mo in coll )
					{
						// Each entry is a memberwise clone, so the planes are shared by reference
						// with the source entries.
						this.Add(mo.ShallowCopy());
					}
				}
			}

			#region Serialization
			private ModificationCollection( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			{
				SerializeHelper.DataIn( this, info, context );
			}
			public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )										   
			{
				SerializeHelper.DataOut( this, info, context );
			}
			#endregion

			public override int Add(object value)
			{
				ModificationObject mo = value as ModificationObject;
				int index = -1;
				// A null or non-ModificationObject value makes mo null and throws here.
				switch (mo.Type)
				{
					case ModType.FingerCut:
						// A new finger cut replaces any earlier finger cut on the same face and
						// ply.
						DeleteExistingModifications(mo.EndFaceType, mo.PlyNumber, new ModType[] { ModType.FingerCut });
						break;
					case ModType.TrimExtendToPlane:
					case ModType.ClipToPlane:
					case ModType.DeepTrimExtendToPlane:
					case ModType.TrimMemberToPlane:
						List<ModType> others = new List<ModType>();
						// Plane-based cuts clear every modification type on the same face and ply,
						// including distance trims.
						foreach (ModType type in Enum.GetValues(typeof(ModType)))
						{
							others.Add(type);
						}
						ModType[] otherTypes = new ModType[others.Count];
						others.CopyTo(otherTypes);
						DeleteExistingModifications(mo.EndFaceType, mo.PlyNumber, otherTypes);
						break;
					case ModType.TrimExtendByDistance:
					case ModType.DeepTrimExtendByDistance:
						index = Find(mo.EndFaceType, mo.PlyNumber, mo.Type);
						if (index >= 0)
						{
							(this[index] as ModificationObject).Distance += mo.Distance;
						}
						break;
				}
				if (index >= 0)
				{
					return index;
				}
				else
				{
					return base.Add(value);
				}
			}

			public void TransformModifications( ITransform transform )
			{
				foreach( ModificationObject mo in this )
				{
					mo.TransformModification( transform );
				}
			}

			public void Move( Vector3D translationVector )
			{
				foreach( ModificationObject mo in this )
				{
					mo.Move( translationVector );
				}
			}

			private void DeleteExistingModifications(FaceType face, int ply, ModType[] modTypes)
			{
				// Walking backward keeps the remaining indices valid while items are removed.
				for (int i = this.Count - 1; i >= 0; i--)
				{
					ModificationObject mo = this[i] as ModificationObject;
					if (mo != null && mo.EndFaceType == face && mo.PlyNumber == ply)
					{
						for (int j = 0; j < modTypes.Length; j++)
						{
							if (modTypes[j] == mo.Type)
							{
								this.Remove(mo);
								break;
							}
						}
					}
				}
			}

			public List<ModificationObject> GetExistingModifications(ModType[] modTypes)
			{
				List<ModificationObject> existingMods = new List<ModificationObject>();
				for( int k = this.Count - 1; k >= 0; k-- )
				{
					ModificationObject mo = this[k] as ModificationObject;
					if( mo != null )
					{
						for( int l = 0; l < modTypes.Length; l++ )
						{
							if( modTypes[l] == mo.Type )
							{
								existingMods.Add( mo );
							}
						}
					}
				}
				return existingMods;
			}

			public void DeleteExistingModifications(ModType[] modTypes)
			{
				for (int k = this.Count - 1; k >= 0; k--)
				{
					ModificationObject mo = this[k] as ModificationObject;
					if (mo != null)
					{
						for (int l = 0; l < modTypes.Length; l++)
						{
							if (modTypes[l] == mo.Type)
							{
								this.Remove(mo);
								break;
							}
						}
					}
				}
			}

			private int Find(FaceType face, int ply, ModType modType)
			{
				int indx = -1;
				for (int i = 0; i < this.Count; i++)
				{
					ModificationObject mo = this[i] as ModificationObject;
					if (mo != null && mo.EndFaceType == face && mo.PlyNumber == ply && mo.Type == modType)
					{
						indx = i;
						break;
					}
				}
				return indx;
			}
		}

		//This is the class used to manage the modifications made for a particular ply
		//Only 1 of each type of modification is allowed on each facet
		/// <summary>
		/// This class places a end or ply modification of a ModType(ModificationObject.ModType) on a specified ply (endXX,ply,...)
		/// at a specified FaceType (FaceType.Left...)
		/// </summary>
		[Serializable]
		public class ModificationObject: IPersist, System.Runtime.Serialization.ISerializable
		{
			#region Serialization
			public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )										   
			{
				SerializeHelper.DataOut( this, info, context );
			}
			#endregion

			/// <summary>
			/// Define a gross placement of the modification
			/// </summary>
			public ModificationObject( ModType mType, int mPlyNumber, FaceType mFaceType, float mDistance )
			{
				type = mType;
				plynumber = mPlyNumber;
				endfacetype = mFaceType;
				distance = mDistance;
			}
			/// <summary>
			/// Define a fine placement of a Modification at a certain point and plane.
			/// </summary>
			public ModificationObject( ModType mType, int mPlyNumber, FaceType mFaceType, Plane3D mPlane, Guid planeId = default( Guid ), float depth = 0f, bool pStart = false, bool pEnd = false )
			{
				type = mType;
				plynumber = mPlyNumber;
				endfacetype = mFaceType;
				plumbEnd = pEnd;
				plumbStart = pStart;
				// The plane is copied so later changes to the caller's plane do not affect this
				// modification.
				plane = new Plane3D( mPlane );
				this.planeID = planeId;
				this.materialDepth = depth;
			}

			private ModificationObject() {}

			/// <summary>
			/// Compute the points defining where a modification is in the plane given
			/// </summary>
			public Point3DArray GetPlanarPoints( Plane3D thePlane, ref ArrayList members )
			{
				Point3DArray Points = new Point3DArray();
				foreach( Polyhedron poly in members )
				{
					for( int i=0; i<poly.Points.Count; i++ )
					{
						Point3D pt = poly.Points.ExtractPoint(i);
						if( thePlane.IsPointOnPlane( pt, TOLERANCE ) )
						{
							Points.Add( pt );
						}
					}
				}
				return Points;
			}

			public int PlyNumber
			{
				get { return plynumber; }
			}

			/// <summary>
			/// Distance is relative to a target reference point like if we are doing a finger cut then its the end of the member.
			/// If its a trim or extend, its relative to the ply points.
			/// </summary>
			public float Distance
			{
				get {return distance;}
				set {distance = value;}
			}

			/// <summary>
			/// Plane is dependent on the type of modification being specified.
			/// </summary>
			public Plane3D Plane
			{
				// A copy is returned, so changing the result never alters the stored plane.
				get { return new Plane3D(plane); }
				set { plane = new Plane3D(value); }
			}

			/// <summary>
			/// this is a GUID identifying the plane for this modification if the modification is supposed to cut through all the plies of this model the (planeId) will be set to the GUID of one of the plies (Location planes)
			/// </summary>
			public Guid PlaneID
			{
				get
				{
					return this.planeID;
				}
				set
				{
					this.planeID = value;
				}
			}

			/// <summary>
			/// Use this property to set the material depth if the GUID is not defined. This only works for through cuts
			/// </summary>
			public float MaterialDepth
			{
				get
				{
					return this.materialDepth;
				}
				set
				{
					this.materialDepth = value;
				}
			}

			/// <summary>
			/// Used for UniqueLogic finger cuts. This should be
			/// Plane.GetParallelAt( Plane.PointOn.Z - Geometry.Tolerance.PointEquals )
			/// </summary>
			public Plane3D Plane2
			{
				// plane2 is never set by the constructors shown, so this copies a null plane
				// unless the data was loaded with one.
				get { return new Plane3D(plane2); }
			}

			/// <summary>
			/// Used for UniqueLogic finger cuts. This should be
			/// Plane.GetParallelAt( Plane.PointOn.Z + PlyEndFingerCut.SizeType.Depth + Geometry.Tolerance.PointEquals )
			/// </summary>
			public Plane3D Plane3
			{
				get {return new Plane3D(plane3);}
			}

			/// <summary>
			/// Modification Type
			/// </summary>
			public ModType Type
			{
				get {return type;}
			}

			/// <summary>
			/// Identifies the face the modification affects
			/// </summary>
			public FaceType EndFaceType
			{
				get {return endfacetype;}
			}

			public bool PlumbStart
			{
				get { return plumbStart; }
			}

			public bool PlumbEnd
			{
				get { return plumbEnd; }
			}

			public void TransformModification( ITransform transform )
			{
				switch( Type )
				{
					case ModType.TrimExtendToPlane:
					case ModType.ClipToPlane:
					case ModType.DeepTrimExtendToPlane:
						// Only plane-based types are transformed; distance types and plane2/plane3
						// are left as they are.
						this.plane = transform.TransformPlane(this.plane);
						break;
				}
			}

			public void Move( Vector3D translationVector )
			{
				if( plane != null )
				{
					// The plane is copied before moving so a shallow copy that shares the
					// reference is not moved as well.
					plane = new Plane3D(plane);
					plane.Move( translationVector );
				}
				if( plane2 != null )
				{
					plane2 = new Plane3D(plane2);
					plane2.Move( translationVector );
				}
				if( plane3 != null )
				{
					plane3 = new Plane3D(plane3);
					plane3.Move( translationVector );
				}
			}
			
			internal ModificationObject ShallowCopy()
			{
				return this.MemberwiseClone() as ModificationObject;
			}

			private int plynumber;
			private float distance;
			private Plane3D plane;
            private Guid planeID;
            private float materialDepth;
			private Plane3D plane2;
			private Plane3D plane3;
			private ModType type;
			private FaceType endfacetype;
			private bool plumbStart;
			private bool plumbEnd;

			#region Serialization
			//Implementation of ISerializable
			private ModificationObject( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			{
				// These keys are read without a check, so they must be present in every stream.
				distance =  (float)info.GetValue("distance", typeof(float));
				plynumber =  (int)info.GetValue("plynumber", typeof(int));
				plane =  (Plane3D)info.GetValue("plane", typeof(Plane3D));
				plane2 =  (Plane3D)info.GetValue("plane2", typeof(Plane3D));
				plane3 =  (Plane3D)info.GetValue("plane3", typeof(Plane3D));
				type =  (ModType)info.GetValue("type", typeof(ModType));
				endfacetype =  (FaceType)info.GetValue("endfacetype", typeof(FaceType));
				
				// Optional keys are read only when present, and older data without them keeps the
				// default values.
				if( info.Contains( "plumbStart" ) )
				{
					plumbStart = (bool)info.GetValue("plumbStart", typeof(bool));
				}
				if( info.Contains( "plumbEnd" ) )
				{
					plumbEnd = (bool)info.GetValue("plumbEnd", typeof(bool));
				}
				if( info.Contains ( "plynumber" ) )
				{
					plynumber = (int)info.GetValue("plynumber", typeof(int));
				}
				if( info.Contains( "planeID" ) )
				{
					this.planeID = (Guid)info.GetValue("planeID", typeof(Guid));
				}
				if( info.Contains( "materialDepth" ) )
				{
					this.materialDepth = (float)info.GetValue("materialDepth", typeof(float));
				}
			}
			#endregion
		}
		
		//This will define the points and properties of a model for a ply source not end source
		//so only plies can be mitered
		/// <summary>
		///  This class defines the points and facets defining a ply model for sizing,trimming and such.
		/// </summary>
		[Serializable]
		public partial class Polyhedron : IPersist, System.Runtime.Serialization.ISerializable
		{
			private DoubleBevelEnd endDB = null;
			private DoubleBevelEnd startDB = null;

			internal Polyhedron()
			{}
			/// <summary>
			/// Construct a Polyhedron
			/// </summary>
			/// <param name="points">List of points</param>
			/// <param name="faceTypes">List of FaceType(FaceType) values</param>
			/// <param name="depthVector">Depth vector</param>
			internal Polyhedron( Point3DArray points, ArrayList faceTypes, Point3D depthVector )
			{
				int[] arr = new int[points.Count];
				int pointindex = 0;
				int flipindex = 0;
				this.points = new PointCollection();
				this.facets = new ArrayList();
				CFacet f;
				foreach( Point3D pt in points )
				{
					// The first block of points is the profile moved by depthVector, at indices
					// 0..n-1, and forms the Back face.
					this.points.Add( pt.X + depthVector.X, pt.Y + depthVector.Y, pt.Z + depthVector.Z );
					arr[pointindex] = pointindex;
					pointindex++;
				}
				
				f = new CFacet( arr, FaceType.Back );
				this.facets.Add( f );
			
				//Do the opposite end, width facet
				pointindex = 0;
				// The Front face uses indices 2n-1 down to n, the reverse order, so its winding is
				// the opposite of the Back face.
				flipindex = ( points.Count * 2 ) - 1;
				arr = new int[points.Count];

				foreach( Point3D pt in points )
				{
					this.points.Add( pt.X, pt.Y, pt.Z );
					arr[pointindex] = flipindex;
					pointindex++;
					flipindex--;
				}
				f = new CFacet( arr, FaceType.Front );
				facets.Add( f );

				//Now do the depth facets defining them from bottom to top for each pair
				int topptindex = 0;
				int countindex = points.Count - 1;
				for( int i=1; i<points.Count; i++ )
				{
					// Side facet i joins back points i and i+1 to the matching front points and
					// takes faceTypes[i-1]; faceTypes needs one entry per profile edge.
					f = new CFacet( new int[]{ topptindex, arr[countindex], arr[countindex-1], topptindex+1 }, ((FaceType)faceTypes[i-1]) );
					facets.Add( f );
					countindex = countindex - 1;
					topptindex++;
				}

				//Do last facet
				f = new CFacet( new int[]{ topptindex, arr[countindex], arr[topptindex], 0 }, (FaceType)faceTypes[points.Count - 1] );
				facets.Add( f );

				_memberCutDetails = new ClipDetails( this.points, facets );
				_isClipped = false;
			}
			/// <summary>
			/// Construct a Polyhedron by copying an existing Polyhedron
			/// </summary>
			/// <param name="poly">Existing Polyhedron</param>
			internal Polyhedron( Polyhedron poly )
			{
				this.facets = new ArrayList();

				foreach( CFacet f in poly.facets )
				{
					this.facets.Add( new CFacet(f) );
				}

				this.points = new PointCollection( poly.Points );
				this._memberCutDetails = new ClipDetails( poly._memberCutDetails );
				this._isClipped = poly._isClipped;
			}

			public DoubleBevelEnd EndDoubleBevel
			{
				get { return endDB; }
				private set { endDB = value; }
			}

			public DoubleBevelEnd StartDoubleBevel
			{
				get { return startDB; }
				private set { startDB = value; }
			}

			
			/// <summary>
			/// Clip status.
			/// </summary>
			public bool IsClipped
			{
				get { return _isClipped; }
				set { _isClipped = value; }
			}
			/// <summary>
			/// MemberCutDetails
			/// </summary>
			public ClipDetails MemberCutDetails
			{
				get { return _memberCutDetails; }
				set { _memberCutDetails = value; }
			}
			/// <summary>
			/// Points defining the model CPoint3D(SizedModel)
			/// </summary>
			public PointCollection Points
			{
				get { return points; }
				internal set { points = value; }
			}
			/// <summary>
			/// Facet collection CFace(SizedModel)
			/// </summary>
			public ArrayList Facets
			{
				get { return facets; }
				internal set { facets = value; }
			}

			private ClipDetails _memberCutDetails = new ClipDetails();

			public float Width
			{
				get { return GetWidth(Points); }
			}

			public float Depth
			{
                get { return GetDepth(Points); }
			}

			public float Height
			{
				get { return GetHeight(Points); }
			}

			public Vector3D FaceNormal( CFacet face )
			{
				ArrayList pts = face.Vertices( this.Points );
				float x = 0f; 
				float y = 0f;
				float z = 0f;
				
				foreach( Point3D pt in pts )
				{
					x += pt.X;
					y += pt.Y;
					z += pt.Z;
				}
				// The normal is taken from the centroid and vertices 1 and 2, so it needs at least
				// three vertices that are not collinear with the centroid.
				x = x / face.nVertices();
				y = y / face.nVertices();
				z = z / face.nVertices();

				Point3D origin = new Point3D( x, y, z );
				Vector3D v1 = new Vector3D( origin, (Point3D)pts[1] );
				Vector3D v2 = new Vector3D( origin, (Point3D)pts[2] );

				Vector3D normal = v1.CrossProduct( v2 );
				normal.Normalise();

				return normal;
			}

			public bool HasSkewedEnds
			{
				get
				{
					bool hasSkewedEnds = false;
					foreach( CFacet endFace in Facets )
					{
						Vector3D endFaceNormal = null;
						switch( endFace.FType )
						{
							case FaceType.EndStart:
							case FaceType.EndEnd:
								endFaceNormal = this.FaceNormal( endFace );
								break;
							default:
								break;
						}
						// Facets that are neither end (EndStart, EndEnd) are passed over.
						if( endFaceNormal == null )
							continue;

						foreach( CFacet edgeFace in this.Facets )
						{
							switch( edgeFace.FType )
							{
								case FaceType.Back:
								case FaceType.Front:
								case FaceType.Top:
								case FaceType.Bottom:
									// An end is skewed when its normal is not perpendicular to a
									// Back, Front, Top or Bottom face normal.
									if( !this.FaceNormal(edgeFace).IsPerpendicularTo(endFaceNormal) )
										hasSkewedEnds = true;
									break;
								default:
									continue;
							}
							if( hasSkewedEnds )
								break;
						}

						// The check stops at the first end face found square.
						if( !hasSkewedEnds )
						{
							break;
						}
					}
					
					return hasSkewedEnds;
				}
			}

			private bool _isClipped;
			private byte ver = 4;
			[NonSerialized]
			private const byte currentFileVersion = 4;
			private PointCollection points;
			private ArrayList facets;
		}
	}
}
