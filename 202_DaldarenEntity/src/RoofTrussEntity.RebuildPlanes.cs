/*
 * Trims a set of truss planes against a building segment, finishes state after a rebuild, and
 * derives chord end shapes. GetBuildSegRelatedPlanes tests each plane that carries an IPlane
 * against the segment using vertical, horizontal, intersection-line and hip/valley rules, then
 * removes the flagged ones from a copy of the collection. It also invalidates ends of the
 * remaining planes that the segment does not cross in its interior; GetRelevantPlaneBoundary,
 * GetClosestTrussSetGeoLineToGivenSegment and ClearTrussEndEntityIfInvalid serve that pass.
 * CleanUpAfterRebuild clears rebuild flags, may rebuild contact surfaces, and reports a change
 * kind to the parent. The four end-shape getters each build a normal and an alternative TrussEnd
 * and pass them to SetUpBevelInfoOnTrussEnds, which invalidates or mirrors them by span type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Utilities;
using Daldaren.Estimation;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.Utilities.Settings;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using System.Drawing.Drawing2D;
using Daldaren.ServiceInterfaces.DWG;
using Daldaren.Entity.VerticalBlocking;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.EntityImportDefaults;
using Daldaren.ServiceInterfaces.Accessory.Utilities;
using System.Drawing.Imaging;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry.Objects;
using System.Xml.Linq;
using LormeNix.Bearings.Interfaces;
using LormeNix.Geometry;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using Point3D = Daldaren.Geometry.Point3D;
    using LineSeg3D = Daldaren.Geometry.LineSeg3D;
    using Configuration = LormeNix.Settings.Configuration; // a namespace Configuration hides the enum here
	/// <summary>
	/// A roof truss entity is speific type of truss entity that represents a roof truss.
	/// </summary>
	public partial class RoofTrussEntity : TrussEntity, ITruss, IRoofTruss
	{
		/// <summary>
		/// Gets related planes that do not intersect building segment 
		/// </summary>
		/// <param name="planes">Truss Plane collection</param>
		/// <param name="buildSeg">Building segment</param>
		/// <returns>Truss Plane collection</returns>
		private TrussPlaneCollection GetBuildSegRelatedPlanes(TrussPlaneCollection planes, LineSeg buildSeg)
		{
			// Removals below act on planesToLeave, while the Contains checks on geometric line
			// references still test against the original planes argument.
			TrussPlaneCollection planesToLeave = planes.Copy();
			// Only planes that carry an IPlane are candidates; with zero or one candidate nothing
			// is removed, no ends are cleared and the copy is returned unchanged.
			List<TrussPlane> belongsToIPlaneIfAny = planesToLeave.Where(p => p.ContainedIPlane != null).ToList();
			if (belongsToIPlaneIfAny.Count > 1)
			{
				// Collects the IPlanes judged removable; its count also feeds the guard on the
				// next test and the scan direction chosen further down.
				List<IPlane> relatedIPlanes = new List<IPlane>();

				for (int planeIndex = 0; planeIndex < belongsToIPlaneIfAny.Count(); planeIndex++)
				{
					bool isRemovable = false;
					IPlane iPlane = belongsToIPlaneIfAny[planeIndex].ContainedIPlane;
					// A null cut polygon skips the plane. The count guard stops flagging once only
					// one candidate is left unflagged: with 3 candidates and 2 already flagged, 3
					// - 2 = 1, so the last one is kept.
					if (iPlane != null && iPlane.Get2DCutPlanePoly() != null &&
					    belongsToIPlaneIfAny.Count - relatedIPlanes.Count != 1)
					{
						// get 2D cutplane polygon (null means that it does not intersect building segment)
						Plane3D iPlanePlaneEquation = iPlane.PlaneEqn;
						// A vertical plane is removable unless the segment, lifted to the plane
						// equation's C value as its third coordinate, crosses it.
						if (iPlanePlaneEquation.IsVertical())
						{
							isRemovable = true;

							Point3D intersectionBuildSegAndVertialPlanePoint;
							if (iPlanePlaneEquation.Intersect(
								    new LineSeg3D(new Point3D(buildSeg.StartPoint, iPlanePlaneEquation.C),
									    new Point3D(buildSeg.EndPoint, iPlanePlaneEquation.C)),
								    out intersectionBuildSegAndVertialPlanePoint))
							{
								isRemovable = false;
							}
						}
						else
						{
							// Intersection lines count only when both referenced planes are in the
							// input collection; hip/valley lines need only PlaneRef1 in it.
							List<TrussSetGeometricLine> intersectingIndividualPlaneGeoLines =
								iPlane.GeometricLines.Where(line => line.LineType == RoofLineType.Intersection &&
								                                    planes.Contains(line.PlaneRef1) &&
								                                    planes.Contains(line.PlaneRef2)).ToList();
							List<TrussSetGeometricLine> hipValleyLines = iPlane.GeometricLines.Where(line =>
								line.LineType == RoofLineType.HipValley && planes.Contains(line.PlaneRef1)).ToList();

							// For a horizontal plane, or one with no qualifying lines, the plane
							// is removable only when the segment neither enters its cut polygon
							// nor crosses any side's line.
							if (iPlanePlaneEquation.IsHorizontal() ||
							    (!intersectingIndividualPlaneGeoLines.Any() && !hipValleyLines.Any()))
							{
								//1. If no - then check if build segment intersects with plane.
								isRemovable = !iPlane.Get2DCutPlanePoly().IsLineIntersectingOrInsideButNotOn(buildSeg,
									Units.ToleranceDistance);

								if (isRemovable)
								{
									// Each side is tested as an infinite LineEq, so a segment that
									// crosses a side's extension also keeps the plane.
									foreach (LineSeg planeEdge in iPlane.Get2DCutPlanePoly().Sides)
									{
										FPoint intersectionPoint = new FPoint();
										LineEq lineEq = new LineEq(planeEdge);
										if (buildSeg.Intersect(lineEq, out intersectionPoint))
										{
											isRemovable = false;
											break;
										}
									}
								}
							}
							else
							{
								// Cut polygon trimmed by the neighbouring planes; it comes back
								// empty when fewer than three vertices remain, which fails the
								// point-count test below.
								PolygonN cutPlaneBoundaryNoEaves = GetRelevantPlaneBoundary(iPlane, planes);
								// A line counts only when the segment crosses it away from both
								// segment endpoints; a touch at an endpoint within tolerance does
								// not count.
								bool containsIntersectionLines = intersectingIndividualPlaneGeoLines.Any(line =>
								{
									FPoint midSegIntersection;
									return buildSeg.Intersect(new LineEq(line.Segment.LineSeg2D()),
										       out midSegIntersection) &&
									       !midSegIntersection.Equal(buildSeg.StartPoint, Units.ToleranceDistance) &&
									       !midSegIntersection.Equal(buildSeg.EndPoint, Units.ToleranceDistance);
								});
								bool containsHipValleys = hipValleyLines.Any(line =>
								{
									FPoint midSegIntersection;
									return buildSeg.Intersect(new LineEq(line.Segment.LineSeg2D()),
										       out midSegIntersection) &&
									       !midSegIntersection.Equal(buildSeg.StartPoint, Units.ToleranceDistance) &&
									       !midSegIntersection.Equal(buildSeg.EndPoint, Units.ToleranceDistance);
								});

								// This branch needs the segment to be clear of both the cut
								// polygon and the trimmed boundary (not inside, crossing or lying
								// on an edge), and the trimmed boundary must have at least three
								// points.
								if (!iPlane.Get2DCutPlanePoly()
									    .IsLineIntersectingOrInsideButNotOn(buildSeg, Units.ToleranceDistance) &&
								    !iPlane.Get2DCutPlanePoly()
									    .IsLineSegmentOverlappingPolygonEdge(buildSeg, Units.ToleranceDistance) &&
								    cutPlaneBoundaryNoEaves.Points.Count() > 2
								    && !cutPlaneBoundaryNoEaves.IsLineIntersectingOrInsideButNotOn(buildSeg,
									    Units.ToleranceDistance) &&
								    !cutPlaneBoundaryNoEaves.IsLineSegmentOverlappingPolygonEdge(buildSeg,
									    Units.ToleranceDistance))
								{
									// The plane is tentatively removable; one neighbouring
									// non-vertical candidate is then checked, and the plane is
									// kept if it cuts the segment projected onto that neighbour.
									if (containsIntersectionLines || containsHipValleys)
									{
										isRemovable = true;

										int startingIndex;
										int endIndex;
										int step;

										// Scan forward from the next candidate when this is the
										// first candidate or a plane is already flagged, unless
										// this is the last candidate; otherwise scan backward.
										// With 4 candidates and planeIndex 3, the scan visits 2,
										// 1, 0.
										if (planeIndex == 0 || !relatedIPlanes.IsEmpty())
										{
											if (planeIndex < belongsToIPlaneIfAny.Count() - 1)
											{
												startingIndex = planeIndex + 1;
												endIndex = belongsToIPlaneIfAny.Count();
												step = 1;
											}
											else
											{
												startingIndex = planeIndex - 1;
												endIndex = -1;
												step = -1;
											}
										}
										else
										{
											startingIndex = planeIndex - 1;
											endIndex = -1;
											step = -1;
										}

										// The index advances only at the end of the body, and both
										// breaks stop at the first qualifying neighbour, so at
										// most one neighbour is tested; if none qualifies,
										// isRemovable stays true.
										for (int index = startingIndex; index != endIndex;)
										{
											if (belongsToIPlaneIfAny[index].ContainedIPlane != null &&
											    !belongsToIPlaneIfAny[index].PlaneEqn.IsVertical())
											{
												FPoint[] endPoints = new[]
													{buildSeg.StartPoint, buildSeg.EndPoint};
												// The segment endpoints are projected vertically
												// onto the neighbour's plane to get a 3D segment
												// lying in it.
												Point3D[] projectedPoints3D = belongsToIPlaneIfAny[index].PlaneEqn
													.ProjectPointsVertically(endPoints);
												LineSeg3D buildSegProjectedOnTrussPlane = new LineSeg3D(
													projectedPoints3D[0], projectedPoints3D[1]);

												Point3D iPlaneAndBuildSegProjTrussPlaneIntersection;
												bool intersects = iPlane.PlaneEqn.Intersect(
													buildSegProjectedOnTrussPlane,
													out iPlaneAndBuildSegProjTrussPlaneIntersection);

												// No crossing, or a crossing only at a projected
												// endpoint, leaves the plane removable; an interior
												// crossing keeps it.
												if (!intersects ||
												    iPlaneAndBuildSegProjTrussPlaneIntersection.Equal(
													    buildSegProjectedOnTrussPlane.StartPoint,
													    Units.ToleranceDistance) || iPlaneAndBuildSegProjTrussPlaneIntersection
													    .Equal(buildSegProjectedOnTrussPlane.EndPoint,
														    Units.ToleranceDistance))
												{
													break;
												}

												isRemovable = false;
												break;
											}

											index += step;
										}
									}
									else
									{
										// If no line is crossed, the plane is added here directly,
										// unless the ridge/hip-valley span below covers the
										// segment.
										if (hipValleyLines.Count > 0)
										{
											List<TrussSetGeometricLine> ridgeLines =
												iPlane.GeometricLines.Where(line =>
													line.LineType == RoofLineType.IndividualPlaneInternalRafter &&
													planes.Contains(line.PlaneRef1)).ToList();
											if (ridgeLines.Count > 0)
											{
												// With several candidate lines, the one nearest the
												// segment by squared distance is used.
												LineSeg ridgeLine = ridgeLines.Count == 1
													? ridgeLines[0].EntitySegment.Segment2D()
													: GetClosestTrussSetGeoLineToGivenSegment(ridgeLines, buildSeg);
												LineSeg hipValleyLine = hipValleyLines.Count == 1
													? hipValleyLines[0].EntitySegment.Segment2D()
													: GetClosestTrussSetGeoLineToGivenSegment(
														hipValleyLines, buildSeg);

												// The span runs from where the segment's line meets
												// the hip/valley line to where it meets the ridge
												// line. If that span is at least as long as the
												// segment and overlaps it, continue moves to the
												// next candidate without flagging this plane.
												LineSeg planeSegment = new LineSeg(
													new LineEq(buildSeg).Intersect(new LineEq(hipValleyLine)),
													new LineEq(buildSeg).Intersect(new LineEq(ridgeLine)));

												if (planeSegment.Length().IsGreaterThanOrEqual(buildSeg.Length(),
														Units.ToleranceDistance)
												    && planeSegment.Overlap(buildSeg, Units.ToleranceDistance))
												{
													continue;
												}
											}
										}

										// isRemovable is still false on this path, so the add
										// after the branches does not add the plane a second time.
										relatedIPlanes.Add(iPlane);
									}
								}
								else if (!containsIntersectionLines && !containsHipValleys && intersectingIndividualPlaneGeoLines.Count == 2)
								{
									LineSeg intersectionSeg1 = new LineSeg(
										intersectingIndividualPlaneGeoLines[0].EntitySegment.Eq2D.Intersect(new LineEq(buildSeg)),
										buildSeg.MidPoint);
									LineSeg intersectionSeg2 = new LineSeg(
										intersectingIndividualPlaneGeoLines[1].EntitySegment.Eq2D.Intersect(new LineEq(buildSeg)),
										buildSeg.MidPoint);
									if (intersectionSeg1.LineDirection.Equal(intersectionSeg2.LineDirection,
										    Units.ToleranceDistance))
									{
										isRemovable = true;
									}
								}
							}
						}

						if (isRemovable)
						{
							relatedIPlanes.Add(iPlane);
						}
					}
				}

				// Removal is by IPlane; ends are cleared only when at least one plane was removed.
				if (relatedIPlanes.Any())
				{
					foreach (IPlane relatedIPlane in relatedIPlanes)
					{
						planesToLeave.Remove(relatedIPlane);
					}

					foreach (var trussPlane in planesToLeave)
					{
						ClearTrussEndEntityIfInvalid(trussPlane.LeftEnd(), buildSeg);
						ClearTrussEndEntityIfInvalid(trussPlane.RightEnd(), buildSeg);
					}
				}
			}

			return planesToLeave;
		}

		/// <summary>
		/// Builds a boundary from the bounding-box corners of the target's cut polygon. A corner
		/// inside or on the box of another non-vertical related plane is replaced by the endpoints
		/// of target sides that do not overlap that box; other corners are kept. Returns an empty
		/// PolygonN when there is no cut polygon, no related planes, or fewer than three vertices.
		/// </summary>
		private PolygonN GetRelevantPlaneBoundary(IPlane targetTrussPlane, TrussPlaneCollection relatedTrussPlanes)
		{
			if (targetTrussPlane.Get2DCutPlanePoly() != null && relatedTrussPlanes.Any())
			{
				PolygonN intersectedPolygon = targetTrussPlane.Get2DCutPlanePoly();
				List<FPoint> trimmedVertices = new List<FPoint>();
				foreach (FPoint vertex in intersectedPolygon.BoundingBox().Points)
				{
					bool foundIntersection = false;
					foreach (TrussPlane otherTrussPlane in relatedTrussPlanes)
					{
						// Entries without an IPlane, and the target itself, are skipped.
						if (otherTrussPlane?.ContainedIPlane != null &&
						    !otherTrussPlane.ContainedIPlane.Equals(targetTrussPlane))
						{
							PolygonN otherPolygon = otherTrussPlane.ContainedIPlane.Get2DCutPlanePoly();
							if (otherPolygon != null && !otherTrussPlane.ContainedIPlane.IsVertical)
							{
								if (otherPolygon.BoundingBox().IsPointInside(vertex) ||
								    otherPolygon.BoundingBox().IsPointOnBoundary(vertex))
								{
									List<LineSeg> nonIntersectedSides = intersectedPolygon.Sides.Where(x =>
										x.Overlap(otherPolygon.BoundingBox(), Units.ToleranceDistance) == false).ToList();
									foreach (LineSeg lineSeg in nonIntersectedSides)
									{
										if (lineSeg != null)
										{
											AddUniqueWithTolerance(trimmedVertices, lineSeg.StartPoint,
												Units.ToleranceDistance);
											AddUniqueWithTolerance(trimmedVertices, lineSeg.EndPoint,
												Units.ToleranceDistance);
										}
									}

									foundIntersection = true;
									// The first other plane whose box holds the corner decides for
									// that corner.
									break;
								}
							}
						}
					}

					if (!foundIntersection)
					{
						// Untouched corners go through AddUnique, while side endpoints above use
						// the tolerance-based helper.
						trimmedVertices.AddUnique(vertex);
					}
				}

				if (trimmedVertices.Count > 2)
				{
					return new PolygonN(trimmedVertices.ToArray());
				}
			}

			return new PolygonN();
		}

		/// <summary>
		/// A valid end stays valid only when the segment crosses the end's defining line strictly
		/// between the segment endpoints; a miss or an endpoint touch within tolerance invalidates
		/// it.
		/// </summary>
		private void ClearTrussEndEntityIfInvalid(TrussEnd planeTrussEnd, LineSeg buildSeg)
		{
			if (planeTrussEnd.IsValidEquation)
			{
				FPoint intersection;
				if (!buildSeg.Intersect(new LineEq(planeTrussEnd.DefiningLineSeg()), out intersection) ||
				    intersection.Equal(buildSeg.StartPoint, Units.ToleranceDistance) ||
				    intersection.Equal(buildSeg.EndPoint, Units.ToleranceDistance))
				{
					planeTrussEnd.MakeNonValidEnd();
				}
			}
		}

		/// <summary>
		/// Adds the point only when no existing point is within tolerance of it, checked linearly
		/// against the whole list.
		/// </summary>
		private void AddUniqueWithTolerance(List<FPoint> points, FPoint newPoint, float tolerance)
		{
			if (points.All(p => !p.Equal(newPoint, tolerance)))
			{
				points.Add(newPoint);
			}
		}

		/// <summary>
		/// Returns the 2D segment with the smallest squared distance to the given one, with the
		/// earliest winning ties; the list must not be empty because element 0 seeds the search.
		/// </summary>
		private LineSeg GetClosestTrussSetGeoLineToGivenSegment(List<TrussSetGeometricLine> geoLines,
			LineSeg givenLineSegment)
		{
			LineSeg closestLineSegment = geoLines[0].EntitySegment.Segment2D();
			float minDistance = closestLineSegment.DistanceSq(givenLineSegment);
			foreach (var geoLine in geoLines)
			{
				LineSeg lineSeg = geoLine.EntitySegment.Segment2D();
				float distance = lineSeg.DistanceSq(givenLineSegment);
				if (distance < minDistance)
				{
					minDistance = distance;
					closestLineSegment = lineSeg;
				}
			}

			return closestLineSegment;
		}

		/// <summary>
		/// Performs operations needed to finish up after a rebuild
		/// </summary>
		public void CleanUpAfterRebuild()
		{
			// Flags are cleared first, so nothing below sees the entity as still needing a
			// rebuild.
			TrussNeedsRebuild = false;
			MemberNeedsRebuild = false;

			if (Label != null)
			{
				Label.UpdateAnchor();
			}

			if (HasMemberProblem)
			{
				UpdateMemberProblem2DPoints(MemberProblemTruss);
			}

			bool surfacesHaveChanged;
			// Contact surfaces are rebuilt only with a member problem under the
			// ProgramFlags.Canada configuration; the old collections are kept for comparison.
			if (HasMemberProblem && ProgramConfiguration.IsCurrentConfiguration((Configuration)ProgramFlags.Canada))
			{
				ContactSurfaceCollection oldContactFaces = contactFaces;
				ContactSurfaceCollection oldAlternativeFaces = alternativeContactSurfaces;
				RebuildContactSurfaces();

				surfacesHaveChanged = DidSurfacesChange(oldContactFaces, oldAlternativeFaces);

				// Passive is forced to be the opposite of IsStructural, and correcting a mismatch
				// counts as a surface change.
				if (this.Passive == Properties.IsStructural)
				{
					Passive = !Properties.IsStructural;
					surfacesHaveChanged = true;
				}
			}
			else
			{
				// On this path only contactFaces is dropped; the alternative surfaces are left
				// alone and a change is always reported.
				contactFaces = null;
				surfacesHaveChanged = true;
			}

			if (Parent != null)
			{
				// A surface change is reported as Properties; otherwise it is reported as
				// EntityMemberChange.
				EntityChangeType entityChangeType = surfacesHaveChanged ? EntityChangeType.Properties : EntityChangeType.EntityMemberChange;
				Parent.EntityChanged(this, entityChangeType);
			}
		}

		private bool DidSurfacesChange(ContactSurfaceCollection oldContactFaces,
			ContactSurfaceCollection oldAlternativeFaces)
		{
			// A null on one side only counts as a change, while both null counts as equal;
			// alternative surfaces are compared only when the alternative-logic interface reports
			// eligibility.
			if (oldContactFaces == null || contactFaces == null)
			{
				if (oldContactFaces != contactFaces)
				{
					return true;
				}
			}
			else if (!oldContactFaces.IsEqual(contactFaces, true))
			{
				return true;
			}

			if (((IUsesAlternativeContactSurfaceLogic)this).IsEligible)
			{
				if (oldAlternativeFaces == null || alternativeContactSurfaces == null)
				{
					if (oldAlternativeFaces != alternativeContactSurfaces)
					{
						return true;
					}
				}
				else if (!oldAlternativeFaces.IsEqual(alternativeContactSurfaces, true))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This gets the normal and alternative truss ends which define the shape of a truss outline at the top left.
		/// </summary>
		/// <param name="end">The normal topchord left end.</param>
		/// <param name="altEnd">The alternative topchord left end.</param>
		public void GetLeftTopEndShape(out TrussEnd end, out TrussEnd altEnd)
		{
			// Both ends are built from the stored Ends entries, then shaped by the left top chord
			// span type; the other three getters follow the same pattern for their chord corner.
			end = new TrussEnd(Ends.TCLeft);
			altEnd = new TrussEnd(Ends.SecTCLeft);

			SetUpBevelInfoOnTrussEnds(Properties.TCLeftSpanType, end, altEnd);
		}

		/// <summary>
		/// This gets the normal and alternative truss ends which define the shape of a truss outline at the top right.
		/// </summary>
		/// <param name="end">The normal topchord right end.</param>
		/// <param name="altEnd">The alternative topchord right end.</param>
		public void GetRightTopEndShape(out TrussEnd end, out TrussEnd altEnd)
		{
			end = new TrussEnd(Ends.TCRight);
			altEnd = new TrussEnd(Ends.SecTCRight);

			SetUpBevelInfoOnTrussEnds(Properties.TCRightSpanType, end, altEnd);
		}

		/// <summary>
		/// This gets the normal and alternative truss ends which define the shape of a truss outline at the bottom left.
		/// </summary>
		/// <param name="end">The normal bottomchord left end.</param>
		/// <param name="altEnd">The alternative bottomchord left end.</param>
		public void GetLeftBottomEndShape(out TrussEnd end, out TrussEnd altEnd)
		{
			end = new TrussEnd(Ends.BCLeft);
			altEnd = new TrussEnd(Ends.SecBCLeft);

			SetUpBevelInfoOnTrussEnds(Properties.BCLeftSpanType, end, altEnd);
		}

		/// <summary>
		/// This gets the normal and alternative truss ends which define the shape of a truss outline at the bottom right.
		/// </summary>
		/// <param name="end">The normal bottomchord right end.</param>
		/// <param name="altEnd">The alternative bottomchord right end.</param>
		public void GetRightBottomEndShape(out TrussEnd end, out TrussEnd altEnd)
		{
			end = new TrussEnd(Ends.BCRight);
			altEnd = new TrussEnd(Ends.SecBCRight);

			SetUpBevelInfoOnTrussEnds(Properties.BCRightSpanType, end, altEnd);
		}

		/// <summary>
		/// Setups the Bevel info on truss chords ends.
		/// </summary>
		/// <param name="spantype"></param>
		/// <param name="end"></param>
		/// <param name="altEnd"></param>
		private void SetUpBevelInfoOnTrussEnds(TrussProperties.TrussEndCut spantype, TrussEnd end, TrussEnd altEnd)
		{
			// Vertical and Level cuts invalidate both ends; Square is handled by the final check,
			// which invalidates only the alternative end.
			if (spantype == TrussProperties.TrussEndCut.Vertical || spantype == TrussProperties.TrussEndCut.Level)
			{
				end.MakeNonValidEnd();
				altEnd.MakeNonValidEnd();
			}
			else if (spantype != TrussProperties.TrussEndCut.Vertical && ((int) spantype != -1))
			{
				bool sameEnds = EquivalentEnds(altEnd, end);
				bool endValid = end.IsValidEquation;
				bool altEndValid = altEnd.IsValidEquation;

				// Only Bevel reshapes ends: when exactly one end is valid, or both are equivalent,
				// the missing or duplicate end is made by mirroring the other across the line of
				// tLineC.
				if (spantype == TrussProperties.TrussEndCut.Bevel)
				{
					if (endValid && !altEndValid || altEndValid && !endValid || sameEnds)
					{
						if (!endValid && altEndValid)
						{
							// The alternative end's endpoints are mirrored at z = 0; a zero-length
							// result clears definingEntity instead of setting a degenerate
							// segment.
							LineSeg lineSeg1 = altEnd.GetLineSeg();
							LineEq lineEq = new LineEq(tLineC);
							FPoint fPoint1 = lineEq.GetMirrorPoint(lineSeg1.StartPoint);
							FPoint fPoint2 = lineEq.GetMirrorPoint(lineSeg1.EndPoint);
							LineSeg lineSeg2 = new LineSeg(fPoint1, fPoint2);
							if (lineSeg2.Length() != 0f)
							{
								end.definingEntity =
									Daldaren.ServiceInterfaces.EntitySegment.CreateAbsoluteEntitySegment(
										new LineSeg3D(new Point3D(lineSeg2.StartPoint, 0f),
											new Point3D(lineSeg2.EndPoint, 0f)));
							}
							else
							{
								end.definingEntity = null;
							}
						}

						// Uses the validity captured before the first block, so an end just filled
						// there does not trigger this one; with equivalent valid ends, the
						// alternative end becomes the mirror of the normal end.
						if ((!altEndValid || sameEnds) && endValid)
						{
							LineSeg lineSeg1 = end.GetLineSeg();
							LineEq lineEq = new LineEq(tLineC);
							FPoint fPoint1 = lineEq.GetMirrorPoint(lineSeg1.StartPoint);
							FPoint fPoint2 = lineEq.GetMirrorPoint(lineSeg1.EndPoint);
							LineSeg lineSeg2 = new LineSeg(fPoint1, fPoint2);
							if (lineSeg2.Length() != 0f)
							{
								altEnd.definingEntity =
									Daldaren.ServiceInterfaces.EntitySegment.CreateAbsoluteEntitySegment(
										new LineSeg3D(new Point3D(lineSeg2.StartPoint, 0f),
											new Point3D(lineSeg2.EndPoint, 0f)));
							}
							else
							{
								altEnd.definingEntity = null;
							}
						}
					}
				}
			}

			// An end perpendicular to tLineA is invalidated, and a Square span type always
			// invalidates the alternative end.
			if (end.ValidEnd() && tLineA.IsPerpendicular(end.GetLineSeg()))
			{
				end.MakeNonValidEnd();
			}

			if (altEnd.ValidEnd() && tLineA.IsPerpendicular(altEnd.GetLineSeg()) ||
			    spantype == TrussProperties.TrussEndCut.Square)
			{
				altEnd.MakeNonValidEnd();
			}
		}

		/// <summary>
		/// Will Re-build the truss layout, key cuts and members
		/// </summary>
		public void RebuildAfterLevelHeightChange()
		{
			// Delegates fully to ReBuildTruss.
			ReBuildTruss();
		}

		/// <inheritdoc />
		public bool AdjustTruss()
		{
			// Always reports that no adjustment was made.
			return false;
		}
	}
}
