/*
 * Builds a member's contact surfaces, face point sets and top or bottom edge lines from its
 * polyhedra in Members, and applies trims, bevels and clip-plane changes to them. Point sets read
 * from a polyhedron pass through RotateTranslate(..., true) before they are returned or compared
 * in plan. Members with more than one ply merge same-facing coincident facets across plies into
 * one surface, while single-ply members turn each facet into its own surface. The trim methods
 * first remove any clip on the target end, then record a ModificationObject through
 * AddModification, then apply the change to every polyhedron. The notch and heel properties
 * rebuild all contact surfaces on each read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.DesignInterface;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Member
{
	internal partial class CMember: IMember, ISimpleMember, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable {
		/// <summary>
		/// When every Bottom bit is set in types, only Top facets are used, and when it is not, all
		/// facets are used; the same filter runs in both the multi-ply and single-ply branches.
		/// </summary>
		public ContactSurfaceCollection ContactSurfaces(SurfaceTypes types) {
			ContactSurfaceCollection contactSurfaces = new ContactSurfaceCollection();

			// For multi-ply members, facets are grouped by plane so that matching faces of
			// adjacent plies become one surface.
			if (GetPly() > 1) {
				// Maps a representative plane to the list of facets lying on it; 6 is only the
				// starting capacity.
				Hashtable PlaneTable = new Hashtable(6);
				// Keeps each facet's owning point collection, because CFacet.Vertices needs it to
				// resolve the facet's corners later.
				Hashtable FacePointLookup = new Hashtable();

				foreach (Polyhedron polyhedron in Members) {
					PointCollection verts = polyhedron.Points;
					foreach (CFacet facet in polyhedron.Facets) {
						if ((types & SurfaceTypes.Bottom) != SurfaceTypes.Bottom || facet.FType == FaceType.Top ) {
							FacePointLookup.Add(facet, verts);
							Plane3D fP = facet.FacePlane(verts);
							
							// Snaps the facet plane to an existing key when the planes coincide
							// and face the same way (dot product above zero), so ContainsKey finds
							// the same key object; coincident planes facing opposite ways stay
							// separate.
							foreach (Plane3D plane3D in PlaneTable.Keys) {
								if (fP.IsCoincident(plane3D) && fP.DotProduct(plane3D) > 0) {
									fP = plane3D;
									break;
								}
							}

							ArrayList FaceTypeForThisPlane;
							
							if (PlaneTable.ContainsKey(fP)) {
								FaceTypeForThisPlane = (ArrayList) PlaneTable[fP];
							} else {
								FaceTypeForThisPlane = new ArrayList();
								PlaneTable.Add(fP,FaceTypeForThisPlane);
							}

							FaceTypeForThisPlane.Add(facet);
						}
					}
				}

				ArrayList points = new ArrayList();

				foreach (Plane3D plane3D in PlaneTable.Keys) {
					points.Clear();
					ArrayList contactSurfaceFaces = (ArrayList) PlaneTable[plane3D];
					// The first facet in the group supplies the face type for the whole merged
					// surface.
					CFacet f = (CFacet)contactSurfaceFaces[0];
					// Several facets on one plane: all their vertices are pooled and also indexed
					// per facet, and Merge combines them into one outline.
					if (contactSurfaceFaces.Count > 1) {
						Hashtable idx = new Hashtable(contactSurfaceFaces.Count);

						foreach (CFacet favi in contactSurfaceFaces) {
							ArrayList polies = favi.Vertices((PointCollection)FacePointLookup[favi]);

							points.AddRange(polies);
							idx.Add(favi, polies);
						}

						points = Merge(idx, points);
					} else {
						ArrayList polies = f.Vertices((PointCollection)FacePointLookup[f]);
						points.AddRange(polies);
					}

					// An empty result after merging produces no surface for that plane.
					if (points.Count > 0) {
						points = RotateTranslate(points, true);

						ContactSurface surface;
						// Clipped members get collinear points dropped within Tolerances.Tol3D
						// before the surface is built.
						if (IsClipped) {
							Point3DArray pn = new Point3DArray((Point3D[])points.ToArray(typeof(Point3D)));
							pn = pn.RemoveCollinearPoints(Tolerances.Tol3D, 0);
							surface = new ContactSurface(f.FType.ToContactFaceType(), pn);
						}
						else
							surface = new ContactSurface(f.FType.ToContactFaceType(), (Point3D[])points.ToArray(typeof(Point3D)));

						contactSurfaces.Add( surface );
					}

				}

                // Adjacent-face correction runs only when the Bottom bits are not all set,
                // matching the facet filter above.
                if ((types & SurfaceTypes.Bottom) != SurfaceTypes.Bottom) {
                    contactSurfaces = CorrectAdjacentFaces(contactSurfaces);
                }
				
				// Sorting with ContactSurfaceSorter makes the order of the result independent of
				// Hashtable key order.
				contactSurfaces.Sort(new ContactSurfaceSorter());
			} else {
				// Single-ply path: each facet becomes a surface only if IsValidContactSurface
				// accepts its transformed points.
				ArrayList points = new ArrayList();
				foreach (Polyhedron polyhedron in Members) {
					PointCollection verts = polyhedron.Points;
					foreach (CFacet facet in polyhedron.Facets) {
						if ((types & SurfaceTypes.Bottom) != SurfaceTypes.Bottom || facet.FType == FaceType.Top ) {
							points.Clear();
							points.AddRange(facet.Vertices(verts));

							points = RotateTranslate(points, true);

							if (IsValidContactSurface((Point3D[])points.ToArray(typeof(Point3D)))) {
								ContactSurface surface;
								surface = new ContactSurface(facet.FType.ToContactFaceType(), (Point3D[])points.ToArray(typeof(Point3D)));
								contactSurfaces.Add( surface );
							}
						}
					}
				}
			}

			// With more than six surfaces, Start and LeftStart faces are counted in cntEnd and End
			// and LeftEnd in cntStart; if either count exceeds one, the plain Start or End faces
			// of that end are relabelled LeftStart or LeftEnd. Example: one Start and one
			// LeftStart give cntEnd = 2, so the Start surface becomes LeftStart.
			if (contactSurfaces.Count > 6 && ((types & SurfaceTypes.Bottom) != SurfaceTypes.Bottom)) {
				int cntStart = 0;
				int cntEnd = 0;
				foreach (ContactSurface surface in contactSurfaces) {
					switch (surface.Face) {
						case ContactFaceType.LeftStart:
						case ContactFaceType.Start:
							cntEnd ++;
							break;
						case ContactFaceType.LeftEnd:
						case ContactFaceType.End:
							cntStart ++;
							break;
					}
				}

				if ((cntEnd > 1) || (cntStart > 1)) {
					foreach (ContactSurface surface in contactSurfaces) {
						switch (surface.Face) {
							case ContactFaceType.Start:
							if (cntEnd > 1)
								surface.Face = ContactFaceType.LeftStart;
							break;
							case ContactFaceType.End:
							if (cntStart > 1)
								surface.Face = ContactFaceType.LeftEnd;
							break;
						}
					}
				}


			}


			return contactSurfaces;
		}

		/// <summary>
		/// For several plies, the pair kept is the top-right pair of the ply whose first point has
		/// the smallest untransformed Y, because a later ply replaces the kept pair only when the
		/// kept Y is greater. A single ply returns its own pair. The transform is applied only to
		/// the final pair.
		/// </summary>
		public ArrayList ExtractTopBackPoints() {
			ArrayList SelectedPoints = new ArrayList();
			ArrayList pts = new ArrayList();
			foreach(Polyhedron polyhedron in Members) {
				pts.Clear();
				Point3D leftPoint, rightPoint;
				polyhedron.GetTopRightPoints(out leftPoint, out rightPoint);
				pts.Add(leftPoint);
				pts.Add(rightPoint);
				if(Members.Count > 1) {
					if(SelectedPoints.Count > 0) {
						if(((Point3D)SelectedPoints[0]).Y > ((Point3D)pts[0]).Y) {
							SelectedPoints.Clear();
							SelectedPoints.AddRange(pts);
						}
					} else {
						SelectedPoints.AddRange(pts);
					}
				} else {
					SelectedPoints.AddRange(pts);
				}
			}
			return RotateTranslate(SelectedPoints, true);
		}

		/// <summary>
		/// Mirror of ExtractTopBackPoints using the top-left points: with several plies, the ply
		/// whose first point has the largest untransformed Y wins.
		/// </summary>
		public ArrayList ExtractTopFrontPoints() {
			ArrayList SelectedPoints = new ArrayList();
			ArrayList pts = new ArrayList();
			foreach(Polyhedron polyhedron in Members) {
				pts.Clear();
				Point3D leftPoint, rightPoint;
				polyhedron.GetTopLeftPoints(out leftPoint, out rightPoint);
				pts.Add(leftPoint);
				pts.Add(rightPoint);
				if(Members.Count > 1) {
					if(SelectedPoints.Count > 0) {
						if(((Point3D)SelectedPoints[0]).Y < ((Point3D)pts[0]).Y) {
							SelectedPoints.Clear();
							SelectedPoints.AddRange(pts);
						}
					} else {
						SelectedPoints.AddRange(pts);
					}
				} else {
					SelectedPoints.AddRange(pts);
				}
			}
			return RotateTranslate(SelectedPoints, true);
		}

		/// <summary>
		/// Maps the requested face to the face types to gather and a comparison delegate, then
		/// defers to the overload. Start and CutStart share one group, as do EndEnd and CutEnd.
		/// Side gets a null delegate, and any other face type returns an empty list without calling
		/// the overload.
		/// </summary>
		public ArrayList ExtractFacePoints(FaceType type) {
			SecondPointExceedsBounds bounds;
			FaceType[] faceTypes;
			switch(type) {
				case FaceType.Front:
					faceTypes = new FaceType[]{ FaceType.Front };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.Y > p2.Y; };
					break;
				case FaceType.Back:
					faceTypes = new FaceType[]{ FaceType.Back };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.Y < p2.Y; };
					break;
				case FaceType.Bottom:
					faceTypes = new FaceType[]{ FaceType.Bottom };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.X < p2.X; };
					break;
				case FaceType.Top:
					faceTypes = new[]{ FaceType.Top };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.X > p2.X; };
					break;
				case FaceType.EndStart:
				case FaceType.CutStart:
					faceTypes = new FaceType[] { FaceType.EndStart, FaceType.CutStart };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.Z < p2.Z; };
					break;
				case FaceType.EndEnd:
				case FaceType.CutEnd:
					faceTypes = new FaceType[] { FaceType.EndEnd, FaceType.CutEnd };
					bounds = delegate(Point3D p1, Point3D p2) { return p1.Z > p2.Z; };
					break;
				case FaceType.Side:
					faceTypes = new[]{ FaceType.Side };
					bounds = null;
					break;
				default:
					return new ArrayList();
			}
			return ExtractFacePoints(faceTypes, bounds);
		}

		/// <summary>
		/// True only when a start notch exists and at least one CutStart point of the first ply is
		/// also a point of its Top face; reading StartCutNotchLength rebuilds every contact
		/// surface.
		/// </summary>
		public bool IsStartEndTopCut {
			get {
				if (StartCutNotchLength > 0) {
					Point3DArray top = ((Polyhedron)Members[0]).ExtractFacePoints(FaceType.Top);
					foreach (Point3D pt in ((Polyhedron)Members[0]).ExtractFacePoints(FaceType.CutStart))
						if (top.Contains(pt))
							return true;
				}
                return false;
			}
		}

		/// <summary>
		/// A start notch that does not reach the top face counts as an under cut.
		/// </summary>
		public bool IsStartEndUnderCut {
			get {
				return (StartCutNotchLength > 0 && IsStartEndTopCut == false);
			}
		}

		/// <summary>
		/// End-side counterpart of IsStartEndTopCut, using EndCutNotchLength and the first ply's
		/// CutEnd points.
		/// </summary>
		public bool IsEndEndTopCut {
			get {
				if (EndCutNotchLength > 0) {
					Point3DArray top = ((Polyhedron)Members[0]).ExtractFacePoints(FaceType.Top);
					foreach (Point3D pt in ((Polyhedron)Members[0]).ExtractFacePoints(FaceType.CutEnd))
						if (top.Contains(pt))
							return true;
				}
                return false;
			}
		}

		public bool IsEndEndUnderCut {
			get {
				return (EndCutNotchLength > 0 && IsEndEndTopCut == false);
			}
		}

		/// <summary>
		/// Returns MaxHeight of the last vertical LeftEnd surface found, or 0 when there is none.
		/// </summary>
		public float EndCutHeelHeight {
			get {
				float height = 0;
                foreach (ContactSurface surface in ContactSurfaces(SurfaceTypes.All))
                    if (surface.Face == ContactFaceType.LeftEnd && surface.Plane.IsVertical())
                        height = surface.MaxHeight;

                return height;
			}
		}

		/// <summary>
		/// Always 0 whatever the geometry.
		/// </summary>
		public float EndCutNotchHeight {
			get {
				return 0;
			}
		}

		/// <summary>
		/// Takes the edge from vertex 0 to vertex 1 of the last non-vertical End or LeftEnd
		/// surface, projects it to 2D and returns its length; it returns 0 when every such surface
		/// is vertical or none exists.
		/// </summary>
		public float EndCutNotchLength {
			get {
				float len = 0;
                foreach (ContactSurface surface in ContactSurfaces(SurfaceTypes.All))
                    if (surface.Face == ContactFaceType.End || surface.Face == ContactFaceType.LeftEnd)
                    { 
                        if (!surface.Plane.IsVertical()) {
                            len = new LineSeg3D(surface.Vertices[0], surface.Vertices[1]).GetProjectedTo2DLnSeg().Length();
                        }
                    }

                return len;
			}
		}

		/// <summary>
		/// Start-side counterpart of EndCutHeelHeight, reading vertical LeftStart surfaces.
		/// </summary>
		public float StartCutHeelHeight {
			get {
				float height = 0;
                foreach (ContactSurface surface in ContactSurfaces(SurfaceTypes.All))
                    if (surface.Face == ContactFaceType.LeftStart && surface.Plane.IsVertical())
                        height = surface.MaxHeight;
                return height;
			}
		}

		public float StartCutNotchHeight {
			get {
				return 0;
			}
		}

		/// <summary>
		/// Start-side counterpart of EndCutNotchLength, reading non-vertical Start or LeftStart
		/// surfaces.
		/// </summary>
		public float StartCutNotchLength {
			get {
				float len = 0;
                foreach (ContactSurface surface in ContactSurfaces(SurfaceTypes.All))
                    if (surface.Face == ContactFaceType.LeftStart || surface.Face == ContactFaceType.Start)
                    {
                        if (!surface.Plane.IsVertical()) {
                            len = new LineSeg3D(surface.Vertices[0], surface.Vertices[1]).GetProjectedTo2DLnSeg().Length();
                        }
                    }
				return len;
			}
		}

		/// <summary>
		/// Builds one transformed top-right segment per ply, then scans forward and takes any
		/// segment whose first plan point lies on side 1 of the current best, so the result is the
		/// outermost one on that side; indexing lnSegs[0] needs at least one ply.
		/// </summary>
		public LineSeg3D RightTopSurfaceLine {
			get {
				ArrayList pts = new ArrayList();
				ArrayList lnSegs = new ArrayList();
				foreach(Polyhedron polyhedron in Members) {
					pts.Clear();
					Point3D leftPoint, rightPoint;
					polyhedron.GetTopRightPoints(out leftPoint, out rightPoint);
					pts.Add(leftPoint);
					pts.Add(rightPoint);
					pts = RotateTranslate(pts, true);
					lnSegs.Add(new LineSeg3D((Point3D)pts[0], (Point3D)pts[1]));
				}
				LineSeg3D res = (LineSeg3D)lnSegs[0];
				LineSeg test2D = new LineSeg(res[0].Point2D(), res[1].Point2D());
				for (int i = 1; i < lnSegs.Count; i++) {
					LineSeg tempTest2D = new LineSeg(((LineSeg3D)lnSegs[i])[0].Point2D(), ((LineSeg3D)lnSegs[i])[1].Point2D());
					if (test2D.WhichSide(tempTest2D[0]) == 1) {
						test2D = tempTest2D;
						res = (LineSeg3D)lnSegs[i];
					}
				}
				return res;
			}
		}

		/// <summary>
		/// Same scan as RightTopSurfaceLine over the top-left segments, but a segment replaces the
		/// current best when its first point lies on side -1.
		/// </summary>
		public LineSeg3D LeftTopSurfaceLine {
			get {
				ArrayList pts = new ArrayList();
				ArrayList lnSegs = new ArrayList();
				foreach(Polyhedron polyhedron in Members) {
					pts.Clear();
					Point3D leftPoint, rightPoint;

					polyhedron.GetTopLeftPoints(out leftPoint, out rightPoint);
					pts.Add(leftPoint);
					pts.Add(rightPoint);
					pts = RotateTranslate(pts, true);
					lnSegs.Add(new LineSeg3D((Point3D)pts[0], (Point3D)pts[1]));
				}
				LineSeg3D res = (LineSeg3D)lnSegs[0];
				LineSeg test2D = new LineSeg(res[0].Point2D(), res[1].Point2D());
				for (int i = 1; i < lnSegs.Count; i++) {
					LineSeg tempTest2D = new LineSeg(((LineSeg3D)lnSegs[i])[0].Point2D(), ((LineSeg3D)lnSegs[i])[1].Point2D());
					if (test2D.WhichSide(tempTest2D[0]) == -1) {
						test2D = tempTest2D;
						res = (LineSeg3D)lnSegs[i];
					}
				}
				return res;
			}
		}

		/// <summary>
		/// Same scan as RightTopSurfaceLine, built from each ply's bottom-right points.
		/// </summary>
		public LineSeg3D RightBottomSurfaceLine {
			get {
				ArrayList pts = new ArrayList();
				ArrayList lnSegs = new ArrayList();
				foreach(Polyhedron polyhedron in Members) {
					pts.Clear();
					Point3D leftPoint, rightPoint;
					polyhedron.GetBottomRightPoints(out leftPoint, out rightPoint);
					pts.Add(leftPoint);
					pts.Add(rightPoint);
					pts = RotateTranslate(pts, true);
					lnSegs.Add(new LineSeg3D((Point3D)pts[0], (Point3D)pts[1]));
				}
				LineSeg3D res = (LineSeg3D)lnSegs[0];
				LineSeg test2D = new LineSeg(res[0].Point2D(), res[1].Point2D());
				for (int i = 1; i < lnSegs.Count; i++) {
					LineSeg tempTest2D = new LineSeg(((LineSeg3D)lnSegs[i])[0].Point2D(), ((LineSeg3D)lnSegs[i])[1].Point2D());
					if (test2D.WhichSide(tempTest2D[0]) == 1) {
						test2D = tempTest2D;
						res = (LineSeg3D)lnSegs[i];
					}
				}
				return res;
			}
		}

		/// <summary>
		/// A ply index outside Members yields a copy of a default PolygonN; the result is always a
		/// new PolygonN built from the chosen polygon.
		/// </summary>
		public PolygonN GetPolygonNFromFace(FaceType faceType, int ply) {
			PolygonN polygonN = new PolygonN();
			if(ply >= 0 && ply < Members.Count) {
				polygonN = new PolygonN(((Polyhedron)Members[ply]).ExtractFacePoints(faceType));
			}
			return new PolygonN(polygonN);
		}

		/// <summary>
		/// Only Front and EndEnd are handled: Front joins corners 0 and 3 of the top plan polygon,
		/// and EndEnd joins corners 1 and 2. Any other face returns false with an empty segment.
		/// </summary>
		public bool GetTopSharedSegment(FaceType face, LineSeg leftSegment, LineSeg rightSegment, LineSeg refSeg, out LineSeg shared) {

			if (face != FaceType.Front && face != FaceType.EndEnd) {
				shared = new LineSeg();
				return false;
			}
			PolygonN surface = TopSurfacePlanPolygon(leftSegment, rightSegment, refSeg);
			if (face == FaceType.Front) {
				shared = new LineSeg(surface[0], surface[3]);
			} else {
				shared = new LineSeg(surface[1], surface[2]);
			}
			return true;
		}

		/// <summary>
		/// The loop over Members stops after its first pass, so the planes of TrimExtendToPlane
		/// modifications are collected once, in mods order. An empty Members gives an empty list.
		/// </summary>
		public List<Plane3D> GetClipPlanes() {
			List<Plane3D> clipPlanes = new List<Plane3D>();

			if (Members == null || mods == null) {
				return clipPlanes;
			}

			foreach (Object obj in Members) {
				Polyhedron poly = (Polyhedron)obj;

				foreach (ModificationObject modObj in mods) {
					if (modObj.Type == ModType.TrimExtendToPlane) {
						clipPlanes.Add(modObj.Plane);
					}
				}
				break;
			}

			return clipPlanes;
		}

		/// <summary>
		/// Collects the IDs in the same order as GetClipPlanes, so the two lists can be paired by
		/// index.
		/// </summary>
		public List<Guid> GetClipPlaneIDs() {
			List<Guid> clipPlaneIDs = new List<Guid>();

			if (Members == null || mods == null) {
				return clipPlaneIDs;
			}

			foreach (Object obj in Members) {
				Polyhedron poly = (Polyhedron)obj;

				foreach (ModificationObject modObj in mods) {
					if (modObj.Type == ModType.TrimExtendToPlane) {
						clipPlaneIDs.Add(modObj.PlaneID);
					}
				}
				break;
			}

			return clipPlaneIDs;
		}

		/// <summary>
		/// Every modification whose PlaneID matches gets a new Plane3D built from planeEqn; nothing
		/// changes on an unclipped member.
		/// </summary>
		public void PlaneModified(Guid id, Plane3D planeEqn) {
			if (IsClipped) {
				foreach (Object obj in Members) {
					Polyhedron poly = (Polyhedron)obj;
					foreach (ModificationObject modObj in mods) {
						if (modObj.PlaneID == id) {
							modObj.Plane = new Plane3D(planeEqn);
						}
					}
				}
			}
		}

		/// <summary>
		/// When both members are Poly4, the bounding plan polygons decide, with a CompareShape
		/// result of 0 meaning a match. When exactly one is Poly4, the result is false. Otherwise
		/// each facet's face polygon is compared ply by ply, and any pair with a nonzero
		/// CompareShape result gives false.
		/// </summary>
		public bool CompareCuts(IMember compareTo) {
			if (IsPoly4() && compareTo.IsPoly4()) {
				if ((compareTo.IsPoly4() && GetBoundingPlanPolygon().CompareShape(compareTo.GetBoundingPlanPolygon())==0))
					return true;
				return false;
			} else {
				if (IsPoly4() && !compareTo.IsPoly4()) {
					return false;
				} else {
					if (compareTo.IsPoly4()) {
						return false;
					} else {
						int ply = 0;
						foreach (Polyhedron polyhedron in Members) {
							foreach (CFacet facet in polyhedron.Facets) {
								PolygonN polF = GetPolygonNFromFace(facet.FType, ply);
								PolygonN polS = compareTo.GetPolygonNFromFace(facet.FType, ply);
								
								if (polF != null && polS != null && polF.CompareShape(polS) != 0)
									return false;
							}

							ply++;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Needs a non-degenerate axis line (A and B not both zero). For each ply, A·x + B·y over
		/// the transformed top points gives a minimum and maximum, which define two lines parallel
		/// to the axis that bound the top face. Example: A = 0, B = 1 and top Y values from 2 to 5
		/// give the lines y = 2 and y = 5.
		/// </summary>
		public bool AddSingleBevelCutFace(LineEq trimLine, FaceType theFaceToBevel) {
			bool success = false;

			LineEq memberLine2D = MemberAxisReferenceLine.Line2D();

			if ((memberLine2D.A != 0) || (memberLine2D.B != 0)) {
				foreach (object polies in Members) {
					Polyhedron poly = (Polyhedron)polies;
					ArrayList top = new ArrayList(poly.ExtractFacePoints(FaceType.Top));
					top = RotateTranslate(top, true);
					float min = float.MaxValue;
					float max = float.MinValue;
					foreach (Point3D pt3D in top) {
						float stat = memberLine2D.A * pt3D.X + memberLine2D.B * pt3D.Y;
						min = Math.Min(min, stat);
						max = Math.Max(max, stat);
					}

					LineEq lnEq1 = new LineEq(memberLine2D.A, memberLine2D.B, -min);
					LineEq lnEq2 = new LineEq(memberLine2D.A, memberLine2D.B, -max);
					FPoint pt1, pt2;

					// The bevel is applied only when the trim line crosses both bounding lines;
					// the crossing points serve only as that test. The method succeeds if any ply
					// is bevelled.
					if (lnEq1.Intersect(trimLine, out pt1) && lnEq2.Intersect(trimLine, out pt2)) {
						poly.AddSingleBevelCutFace(theFaceToBevel, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll);
						success = true;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Removes any clip first. pt01, the crossing of the two trim lines, is the bevel apex, and
		/// parallel trim lines leave the member untouched.
		/// </summary>
		public bool DoubleBevel(LineEq trimLine1, LineEq trimLine2, FaceType theFaceToBevel) {
			if (IsClipped)
				RemoveClipToPlane();

			bool success = false;
			LineEq memberLine2D = MemberAxisReferenceLine.Line2D();
			
			if ((memberLine2D.A != 0) || (memberLine2D.B != 0)) {
				FPoint pt01;
				if (trimLine1.Intersect(trimLine2, out pt01)) {
					foreach (object polies in Members) {
						Polyhedron poly = (Polyhedron)polies;
						ArrayList top = new ArrayList(poly.ExtractFacePoints(FaceType.Top));
						top = RotateTranslate(top, true);
						float min = float.MaxValue;
						float max = float.MinValue;
						foreach (Point3D pt3D in top) {
							float stat = memberLine2D.A * pt3D.X + memberLine2D.B * pt3D.Y;
							min = Math.Min(min, stat);
							max = Math.Max(max, stat);
						}

						LineEq lnEq1 = new LineEq(memberLine2D.A, memberLine2D.B, -min);
						LineEq lnEq2 = new LineEq(memberLine2D.A, memberLine2D.B, -max);
						FPoint pt1, pt2, pt3, pt4;

						// All four crossings of the two trim lines with the two bounding lines
						// must exist for the ply to be processed.
						if (lnEq1.Intersect(trimLine1, out pt1) && lnEq2.Intersect(trimLine1, out pt2) &&
							lnEq1.Intersect(trimLine2, out pt3) && lnEq2.Intersect(trimLine2, out pt4)) {
							Point3DArray ptEnds = new Point3DArray();
							// The reference point is the centroid of the opposite end's face
							// points; any face type other than the four start and end types leaves
							// ptEnds empty and skips the ply.
							switch (theFaceToBevel) {
								case FaceType.EndStart:
								case FaceType.CutStart:
									ptEnds.Append(poly.ExtractFacePoints(FaceType.EndEnd));
									ptEnds.Append(poly.ExtractFacePoints(FaceType.CutEnd));
									break;
								case FaceType.EndEnd:
								case FaceType.CutEnd:
									ptEnds.Append(poly.ExtractFacePoints(FaceType.EndStart));
									ptEnds.Append(poly.ExtractFacePoints(FaceType.CutStart));
									break;
							}
							if (ptEnds.Count > 0) {
								Point3D ptEnd = RotateTranslatePoint(ptEnds.Centroid(), true);

								FPoint ptRefOnTrimLine = ptEnd.Point2D();
								float lnEq1Fsign = lnEq1.Fsign(pt01);
								float lnEq2Fsign = lnEq2.Fsign(pt01);
								// Opposite Fsign values on the two bounding lines, each beyond
								// ToleranceDistance, mean the apex lies strictly inside the
								// member's width. Example: Fsign values of -2 and 3 multiply to
								// -6, which is below zero.
								if (lnEq1Fsign * lnEq2Fsign < 0 && ((lnEq1.Distance(pt01) > Units.ToleranceDistance) && (lnEq2.Distance(pt01) > Units.ToleranceDistance))) {
									LineEq lnEqMid = new LineEq(pt1, pt4);
									float ptMidX1 = lnEqMid.Fsign(ptRefOnTrimLine);
									float ptMidX2 = lnEqMid.Fsign(pt01);
									// If the reference end and the apex are on opposite sides of
									// the pt1–pt4 line, the vertical plane through pt1 and pt4 is
									// used, and otherwise the one through pt2 and pt3. The ply is
									// trimmed to that plane before DoubleBevel runs at the apex.
									Plane3D theClippingPlane = (ptMidX1 * ptMidX2)<0 ? new LineSeg(pt1, pt4).VerticalPlane() : new LineSeg(pt2, pt3).VerticalPlane();

									poly.TrimExtendToPlane(theClippingPlane, theFaceToBevel, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll);
									poly.DoubleBevel(pt01, theFaceToBevel, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll);
									success = true;
								} else {
									// The apex lies outside the width, so only one plain trim is
									// made, using the trim line whose two crossings have the
									// smaller sum of squared distances to the reference point.
									// That line's normal at z = 0 is placed through the apex.
									float side1 = pt1.DistanceSq(ptRefOnTrimLine) + pt2.DistanceSq(ptRefOnTrimLine);
									float side2 = pt3.DistanceSq(ptRefOnTrimLine) + pt4.DistanceSq(ptRefOnTrimLine);
									LineEq closestTrimline = side1 < side2 ? trimLine1 : trimLine2;
									Plane3D theClippingPlane = new Plane3D(new Vector3D(closestTrimline.A, closestTrimline.B, 0), new Point3D(pt01, 0));
									poly.TrimExtendToPlane(theClippingPlane, theFaceToBevel, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll);
									success = true;
								}
							}
						}
					}
				}
			}
			return success;
		}

		/// <summary>
		/// An existing clip on this end is removed first, then the modification is recorded and
		/// every ply is trimmed by the same distance; the method always returns true.
		/// </summary>
		public bool TrimExtendByDistance(float distance, FaceType theFace) {
			if (IsEndClipped(theFace)) {
				RemoveClipToPlane(theFace);
			}

			ModificationObject modObj = new ModificationObject(ModType.TrimExtendByDistance, 0, theFace, distance);
			AddModification(modObj);

			foreach (Object obj in Members) {
				Polyhedron poly = (Polyhedron)obj;
				poly.TrimExtendByDistance(theFace, distance);
			}
			return true;
		}

		/// <summary>
		/// Same order as TrimExtendByDistance, but every ply is trimmed to thePlane using the
		/// member's axis and its rotation sines and cosines.
		/// </summary>
		public bool TrimExtendToPlane(Plane3D thePlane, FaceType theFace) {
			if (IsEndClipped(theFace)) {
				RemoveClipToPlane(theFace);
			}

			ModificationObject modObj = new ModificationObject(ModType.TrimExtendToPlane, 0, theFace, thePlane);
			AddModification(modObj);

			foreach (Object obj in Members) {
				Polyhedron poly = (Polyhedron)obj;
				poly.TrimExtendToPlane(thePlane, theFace, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll );
			}
			return true;
		}

		/// <summary>
		/// Forwards every argument to the longer overload, with false for its final flag.
		/// </summary>
		public bool ClipToPlane(Plane3D thePlane, Guid planeID, float materialDepth, FaceType theFace, bool plumbStart, bool plumbEnd, ref LocalizedStrings.Strings.ID errorMessageID) {
			return ClipToPlane(thePlane, planeID, materialDepth, theFace, plumbStart, plumbEnd, ref errorMessageID, false);
		}
	}
}
