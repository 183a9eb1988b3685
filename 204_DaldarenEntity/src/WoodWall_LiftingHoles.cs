/*
 * Computes the lifting hole positions for a wood wall from its top plates, vertical studs and top
 * edge (the rake segments, or a flat line at the top-plate height), returned as 3D points.
 * GetLiftingPoints runs the whole flow: it collects candidate points where common or critical
 * studs meet the top edge, turns each into a top-plate hole with ToplateLiftingPoint and, when
 * more than one hole is configured, into stud holes with StudLiftingPoint and
 * MutiPlyStudLiftingPoints. The list prevMembers is shared by all these helpers, so every member
 * whose geometry is searched must be added to it first. Candidates are filtered against the centre
 * of gravity, the length-to-height ratio and shift-in-wall openings, and at least two must survive
 * for any point to be returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.BuildingCode.Fastener;
using Daldaren.BuildingCode;
using LormeNix.Common.BusinessEntities;
using Daldaren.Defaults.Interfaces;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.EntityType.BusinessManagers.SchemeC3;
using LormeNix.Infrastructure.Entity;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ModeledWall.Interface;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials.ModelAccess;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.EntityType.BusinessManagers;
using Daldaren.EntityCommonWall;
using Daldaren.EntityWoodWallUtilities;

namespace Daldaren.Entity
{
	internal partial class WoodWall : CommonWall, IWoodWall, ICommonWallShared, ISimpleWall, IMergeableWall,
		IWoodWallShared,
		IInteractiveWoodWall
	{
		#region Lifting Holes
		/// <summary>
		/// Leaves req3DLiftingPoints empty whenever any stage produces no usable result, and only
		/// then skips updating MembersUsedForLiftingPoints.
		/// </summary>
		private void GetLiftingPoints(out List<Point3D> req3DLiftingPoints)
		{
			// The output list is created first, so callers get an empty list and never null on
			// every early exit.
			req3DLiftingPoints = new List<Point3D>();
			WoodWallLiftingPointProperties DEF_WoodWallLiftingPointProperties = Properties.WoodWallLiftingPointProps;
			if (DEF_WoodWallLiftingPointProperties != null && CheckToQualifyToHaveLiftingPoints())
			{
				// Later steps compare X positions against this centre of gravity to decide which
				// way to shift each hole.
				FPoint tempCGPoint = TranformProjectionPointToElevation(CalculateCenterOfGravity());

				List<IWoodWallMember> prevMembers = new List<IWoodWallMember>();

				float DEF_xMin, DEF_xMax;
				GetElevationExtents(out DEF_xMin, out DEF_xMax);

				// Every associated opening assembly is cast to IShiftInWall by the foreach, and
				// each becomes a horizontal segment at TopHeight covering that opening's X
				// extents.
				IEnumerable<IEntity> CalculateShiftInWallElevationOpening = AssociatedEntities
					.Filter(false, new[] { typeof(IOpeningAssembly) });
				List<LineSeg> shiftInWallOpenings = new List<LineSeg>();
				if (CalculateShiftInWallElevationOpening != null && CalculateShiftInWallElevationOpening.Any())
				{
					foreach (IShiftInWall shiftInWallOpening in CalculateShiftInWallElevationOpening)
					{
						float DEF_x0, DEF_x1;
						shiftInWallOpening.Extents(out DEF_x0, out DEF_x1);
						float DEF_Y = TopHeight;
						shiftInWallOpenings.AddUnique(new LineSeg(new FPoint(DEF_x0, DEF_Y), new FPoint(DEF_x1, DEF_Y)));
					}
				}
				float DEF_Length = WallLength;
				float DEF_Height = TopHeight - BottomHeight;
				// The length-to-height ratio is handed to CheckTheValidityOfthePoint; for example,
				// a 24 by 8 wall gives 3.
				float DEF_D = DEF_Length / DEF_Height;

				List<FPoint> isValidLiftingPoints = new List<FPoint>();
				List<FPoint> validLiftingPoints = new List<FPoint>();
				List<FPoint> originalLiftingPoints = new List<FPoint>();

				// Dictionary.Add throws if two top-plate members have the same polygon centre.
				Dictionary<FPoint, TopPlates> pointToToplate = new Dictionary<FPoint, TopPlates>();
				List<LineSeg> split_segments = new List<LineSeg>();
				LineSeg rectangularSegment = null;
				List<FPoint> toplatesymetrylefttorightpoints = new List<FPoint>();
				IEnumerable<IEntity> CalculateAllTopPlates = AssociatedEntities
					.Filter(false, new[] { typeof(TopPlates) });
				if (CalculateAllTopPlates != null)
				{
					foreach (TopPlates currentTP in CalculateAllTopPlates)
					{
						IEnumerable<WoodWallMember> woodwallMemberList =
							currentTP.GetAllEntitiesOfType(typeof(WoodWallMember), true).Cast<WoodWallMember>();
						foreach(WoodWallMember currentWallmember in woodwallMemberList)
						 {
							if (!currentWallmember.IsLooseMember)
							{
								ArrayList polygonList = ((IWallMember)currentWallmember).GetElevationPolys(true);
								if (polygonList.Count > 0)
								{
									PolygonN polygon = polygonList[0] as PolygonN;
									if (polygon != null)
									{
										// Only the first elevation polygon of each non-loose
										// top-plate member is used, and its centre marks the plate
										// height.
										toplatesymetrylefttorightpoints.Add(polygon.Centre());
										pointToToplate.Add(polygon.Centre(), currentTP);
										// Top-plate members go into prevMembers here so the later
										// helpers can find plates parallel to the top edge.
										prevMembers.AddUnique(currentWallmember);
									}
								}
							}
						 }
						 
					}
				}

				if (toplatesymetrylefttorightpoints.Any())
				{
					// The flat top line sits at the highest top-plate centre and spans the wall's
					// elevation extents.
					float maxY = toplatesymetrylefttorightpoints.Max(i => i.Y);
					rectangularSegment = new LineSeg(
							new FPoint(DEF_xMin, maxY),
							new FPoint(DEF_xMax, maxY));

					// A raked wall is split into its own rake segments; a flat wall uses the
					// single horizontal segment.
					if (IsTopRaked)
					{
						foreach (LineSeg rakedSegment in TopRakeSegments)
						{
							split_segments.AddUnique(rakedSegment);
						}
					}
					else
					{
						split_segments.Add(rectangularSegment);
					}

					List<IWoodWallMember> CalculateWoodWallMembers = Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true)
						.Cast<IWoodWallMember>()
						.ToList();

					if (CalculateWoodWallMembers != null && CalculateWoodWallMembers.Any())
					{
						foreach (IWoodWallMember memberWood in CalculateWoodWallMembers)
						{
							// Only full-height stud candidates qualify: loose, horizontal and
							// flat-laid members are skipped, as are members of components other
							// than common or critical studs.
							if(!memberWood.IsLooseMember && memberWood.IsVertical && !memberWood.Properties.MaterialPicker.SelectedMaterialIsFlat)
							{
								if (memberWood.ParentComponent.ComponentTypeName == WoodWallComponent.CommonStuds ||
									memberWood.ParentComponent.ComponentTypeName == WoodWallComponent.CriticalStud)
								{
									// The candidate is where the stud's centre line meets the top
									// edge; studs that reach no segment give null and are dropped.
									FPoint intersection = GetTopRakeSegmentIntersectPoint(split_segments, memberWood);
									if (intersection != null)
									{
										isValidLiftingPoints.AddUnique(intersection);
										prevMembers.AddUnique(memberWood);
									}
								}
							}
						}
					}
					float DEF_distance = DEF_WoodWallLiftingPointProperties.DistanceFromMemberCenter;

					bool moreThanOneStudLP = DEF_WoodWallLiftingPointProperties.NumberOfHoles > 1;
					Dictionary<FPoint, KeyValuePair<FPoint, List<FPoint>>> toplateMainLPtoDualStudLPsMap = 
						new Dictionary<FPoint, KeyValuePair<FPoint, List<FPoint>>>();
					FPoint toplateLiftingPoint = null, studRightLiftingPoint = null, studLeftLiftingPoint = null;

					// Sorting left to right sets the order in which top-plate points are entered
					// into the map below.
					isValidLiftingPoints = isValidLiftingPoints.OrderBy(p => p.X).ToList();
					foreach (FPoint point in isValidLiftingPoints)
					{
						int shiftX = -1;

						LineSeg rakeSeg = split_segments.Find(r => r.PointOn(point));
						// This is the stud hole under the lowest parallel top member, centred
						// across the stud; it is null when no such member crosses the stud.
						studRightLiftingPoint = StudLiftingPoint(point, rakeSeg, prevMembers);

						int curNumOfTP;
						IWoodWallComponent componentOfCurPoint;
						IWoodWallMember curMember;

						CalculateLiftingPointStudWidth(studRightLiftingPoint, prevMembers, out curNumOfTP,
							out componentOfCurPoint, out curMember);
						List<FPoint> studLiftigStudList = new List<FPoint>();

						KeyValuePair<FPoint, List<FPoint>> studLiftingLPairs; 
						// A count of one or less means the stud stands alone, so the candidate
						// point itself is shifted; otherwise the edge member of its component is
						// used.
						if (curNumOfTP <= 1)
						{
							// For example, with the centre of gravity at X 10, a stud at X 4
							// shifts by plus DistanceFromMemberCenter and one at X 16 by minus it,
							// moving the hole towards the centre.
							shiftX = (point.X < tempCGPoint.X) ? 1 : -1; //Shift Positive/Negative based on the side of the centre of gravity
							float shift = shiftX * DEF_distance; //~DEF_xShift //Calculate Shift for toplate node
							toplateLiftingPoint = ToplateLiftingPoint(point, shift, split_segments, prevMembers); //toplate node
							if (moreThanOneStudLP)
							{
								studLiftigStudList.Add(studRightLiftingPoint);
								float shift1 = -(shiftX * DEF_distance); // ~-DEF_xShift //Toggle the shift for stud node on toplae only, i.e right to left /left to right.
								studLeftLiftingPoint = ToplateLiftingPoint(point, shift1, split_segments,
									prevMembers);
							}
						}

						else
						{
							if (componentOfCurPoint != null)
							{
								float DEF_stdXMin, DEF_stdXMax;
								componentOfCurPoint.Extents(out DEF_stdXMin, out DEF_stdXMax);
								// For a stud left of the centre of gravity the component's right
								// edge (larger X) is taken, and for one right of it the left edge,
								// so the main hole sits on the side nearer the centre.
								FPoint LP = (point.X < tempCGPoint.X) ?
									new FPoint(Math.Max(DEF_stdXMin, DEF_stdXMax), point.Y) :
									new FPoint(Math.Min(DEF_stdXMin, DEF_stdXMax), point.Y);
								FPoint DEF_stdRightLP = GetPointToUseInMultiPlyMemberInRakedWall(componentOfCurPoint,
									LP, split_segments, prevMembers);
								// If no member of the component meets the top edge near that edge
								// point, the candidate is skipped entirely.
								if (DEF_stdRightLP == null)
									continue;

								shiftX = (DEF_stdRightLP.X < tempCGPoint.X) ? 1 : -1;

								float DEF_xShift = DEF_distance * shiftX;

								toplateLiftingPoint = ToplateLiftingPoint(DEF_stdRightLP, DEF_xShift, split_segments, prevMembers);

								if (moreThanOneStudLP)
								{
									// The second hole uses the component's opposite edge with the
									// shift direction reversed.
									LP = (point.X < tempCGPoint.X) ?
										new FPoint(Math.Min(DEF_stdXMin, DEF_stdXMax), point.Y) :
										new FPoint(Math.Max(DEF_stdXMin, DEF_stdXMax), point.Y);
									FPoint DEF_stdLeftLP = GetPointToUseInMultiPlyMemberInRakedWall(
										componentOfCurPoint, LP, split_segments, prevMembers);

									shiftX = -shiftX;

									DEF_xShift = DEF_distance * shiftX;

									studLeftLiftingPoint = DEF_stdLeftLP == null ? null : ToplateLiftingPoint(DEF_stdLeftLP, DEF_xShift, split_segments, prevMembers);

									studLiftigStudList.Add(studRightLiftingPoint);

									// Adds a stud hole for every member of the same component to
									// the stud list, after the one already added for the candidate
									// stud.
									MutiPlyStudLiftingPoints(componentOfCurPoint, studLiftigStudList, prevMembers, split_segments);
								}
								
							}
						}

						// The pair is left at its default (null key and null list) unless a second
						// top-plate point was found.
						studLiftingLPairs = default(KeyValuePair<FPoint, List<FPoint>>);
						if (studLeftLiftingPoint != null)
							studLiftingLPairs = new KeyValuePair<FPoint, List<FPoint>>(studLeftLiftingPoint, studLiftigStudList);

						// A top-plate point already in the map is not added again, so the first
						// candidate in X order keeps it.
						if (toplateLiftingPoint != null && !toplateMainLPtoDualStudLPsMap.ContainsKey(toplateLiftingPoint))
						{
							if (moreThanOneStudLP)  //2 Holes
							{
								// Indexing Value[0] reads the first stud hole in the list, the one
								// computed for the candidate stud itself.
								if (studLiftingLPairs.Key != null && studLiftingLPairs.Value[0] != null) //ensure the Lifting points are being Generated.
									toplateMainLPtoDualStudLPsMap.Add(toplateLiftingPoint, studLiftingLPairs); //Value=studLPList : 2 points of Stud and Toplates
							}
							else //1 Hole
							{
								toplateMainLPtoDualStudLPsMap.Add(toplateLiftingPoint, studLiftingLPairs);	//Value=0 studLPList	: 1 points of Toplates only 
							}
						}
					}
					if (toplateMainLPtoDualStudLPsMap.Count() > 0)
					{
						foreach (KeyValuePair<FPoint, KeyValuePair<FPoint, List<FPoint>>> kvp in toplateMainLPtoDualStudLPsMap)
						{
							//check the presence of selected(toplate translation point) in a 
							// Toplates and study space and if present store it as validLiftingPoints
							if (CheckTheValidityOfthePoint(kvp, DEF_D, tempCGPoint, shiftInWallOpenings, moreThanOneStudLP))
							{
								validLiftingPoints.AddUnique(kvp.Key);
							}
						}
					}

					if (validLiftingPoints.Any())
					{
						originalLiftingPoints.AddRange(validLiftingPoints);

						// FindValidLocationLiftingPoints reduces the surviving points using the
						// centre of gravity; fewer than two results cancel the whole output.
						List<FPoint> searchValidLocLP = FindValidLocationLiftingPoints(originalLiftingPoints, tempCGPoint);
						if (searchValidLocLP != null && searchValidLocLP.Any())
						{
							if (searchValidLocLP.Count < 2)
							{
								searchValidLocLP.Clear();
								return;
							}

							// ==== Stud step ====
							if (moreThanOneStudLP)
							{
								// Stud holes are looked up through the map entries of the selected
								// top-plate points and appended, with NumberOfHoles passed on.
								List<FPoint> studLPList = AddStudLiftingPoints(searchValidLocLP,
									toplateMainLPtoDualStudLPsMap, DEF_WoodWallLiftingPointProperties.NumberOfHoles);
								if (studLPList.Any())
								{
									searchValidLocLP.AddRange(studLPList);
								}
							}

							//SortValidLocationLiftingPoints					
							searchValidLocLP = searchValidLocLP.OrderBy(p => p.X).ToList();
							foreach (FPoint p2 in searchValidLocLP)
							{
								// The third coordinate of each output point is the value returned
								// for the point's position within the wall.
								float DEF_XwithinWall = CalculateLiftingPointLocationInWall(p2, prevMembers);


								// For walls that start at the right end, X is mirrored across the
								// elevation while Y and the in-wall value stay unchanged.
								if (StartsAtRightEnd)
								{
									req3DLiftingPoints.AddUnique(
										new Point3D(MirrorElevation(p2.X), p2.Y, DEF_XwithinWall));
								}
								else
								{
									req3DLiftingPoints.AddUnique(new Point3D(p2.X, p2.Y, DEF_XwithinWall));
								}
							}
							// *Only adding corresponding wall member in case there is valid configuration for lifting points
							this.MembersUsedForLiftingPoints = new List<IWoodWallMember>(prevMembers);
						}
					}
				}
			}
		}


		/// <summary>
		/// This method returns the intersection point of the wood wall member's centre line
		/// with the first of the raked segments that it meets.
		/// </summary>
		public FPoint GetTopRakeSegmentIntersectPoint(List<LineSeg> rakedSegments, IWoodWallMember woodWallMember)
		{
			// The centre segment is turned into an infinite line, so a stud whose segment stops
			// short of the top edge still finds a crossing.
			LineEq centerLine = new LineEq(woodWallMember.CenterSegment);

			// Segments are tried in list order, so where two rake segments meet the earlier one
			// wins.
			foreach (LineSeg rakedSegment in rakedSegments)
			{
				if (rakedSegment.Intersect(centerLine, out FPoint intersection))
				{
					if (intersection != null)
					{
						return intersection;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This method calculates the points to be used to while generating toplate lifting points
		/// When a wood wall gets closer to raked edge, the distance between consequitive stud does not increase, 
		/// instead stud width increases by nature of raked walls construction
		/// </summary>
		private FPoint GetPointToUseInMultiPlyMemberInRakedWall(IWallComponent parentComponent, FPoint shiftPointHorz, List<LineSeg> rakedSegments, List<IWoodWallMember> membersUsedForLiftingPoints)
		{
			FPoint point = new FPoint();
			// Only vertical members of the given component that are already in the shared list are
			// searched.
			List<IWoodWallMember> prevShiftMembers = membersUsedForLiftingPoints
				.FindAll(m => m.ParentComponent != null && m.ParentComponent == parentComponent && m.IsVertical);

			// ** Horizontally shifting stud lifting points should take locations from other studs --
			// ** Using most closest to the shifted point to build a center/left/right line

			if (prevShiftMembers != null)
			{
				// The member whose centre line is nearest the edge point is found by first taking
				// the minimum distance, then the first member within Units.ToleranceDistance of
				// it.
				float minDist = prevShiftMembers.Min(m => m.CenterLine.Distance(shiftPointHorz));
				IWoodWallMember curMember = prevShiftMembers.Find(m => m.IsVertical && m.CenterLine.Distance(shiftPointHorz).IsEqual(minDist, Units.ToleranceDistance));

				if (curMember != null)
				{
					foreach (LineSeg rakeSegment in rakedSegments)
					{
						// Returns the first rake segment crossing the chosen member's centre
						// segment, which is the top of that member within the component.
						if (rakeSegment.Intersect(curMember.CenterSegment, out point) != null)
							return point;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// This method calculates the stud lifting point below the top member that is parallel to the rake segment
		/// </summary>
		private FPoint StudLiftingPoint(FPoint fPoint, LineSeg rakeSeg, List<IWoodWallMember> membersUsedForLiftingPoints)
		{
			// The stud is the vertical member whose centre line passes through the given top-edge
			// point.
			IWoodWallMember memContPoint = membersUsedForLiftingPoints.Find(m => m.CenterLine.IsPointOn(fPoint) && m.IsVertical);
			if (rakeSeg != null && memContPoint != null)
			{
				// Support or STC members parallel to the rake segment that cross the stud's centre
				// line are the top members stacked above this stud.
				List<IWoodWallMember> rakeMembers =
					membersUsedForLiftingPoints.FindAll(
						p => p.Type == MemberType.TYPE_SUPPORT || p.Type == MemberType.TYPE_STC)
									.FindAll(m => m.CenterSegment.IsParallel(rakeSeg)
										&& m.CenterSegment.Intersect(memContPoint.CenterLine));

				if (rakeMembers != null && rakeMembers.Any())
				{
					// The member farthest from the rake segment is the lowest one in the stack, so
					// the stud hole is placed under all of them.
					float maxDist = rakeMembers.Max(m => m.CenterSegment.Distance(rakeSeg));
					IWoodWallMember rakeMember =  rakeMembers.Find(m => m.CenterSegment.Distance(rakeSeg).IsEqual(maxDist, 0f));

					if (rakeMember != null && rakeMember.Properties != null)
					{
						WallMemberProperties wallProps = rakeMember.Properties;
						// The member's thickness across the rake is the thin depth when laid flat
						// and the thin width otherwise.
						var dimension = (wallProps.MaterialPicker.SelectedMaterialIsFlat) ? wallProps.ThinDepth : wallProps.ThinWidth;
						float halfwidth = dimension / 2f;
						// The line sits below the member's centre by half its thickness plus
						// DistanceFromMemberTop; for example, a thickness of 1.5 and a distance of
						// 2 gives an offset of 2.75.
						LineSeg dashline = rakeMember.CenterSegment.ParallelDis(-(halfwidth + Properties.WoodWallLiftingPointProps.DistanceFromMemberTop));
						memContPoint.LeftSegment.Intersect(dashline, out FPoint intersection1);
						memContPoint.RightSegment.Intersect(dashline, out FPoint intersection2);
						// The midpoint of the stud's left and right edge crossings centres the
						// hole across the stud width.
						FPoint mid = new LineSeg(intersection1, intersection2).MidPoint;
						return new FPoint(mid.X, mid.Y);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This method calculate the lifting points of the top plates 
		/// depending on specific wall & wood wall member properties
		/// </summary>
		public FPoint ToplateLiftingPoint(FPoint originalPoint, float xShift, List<LineSeg> rakeSegments, List<IWoodWallMember> membersUsedForLiftingPoints)
		{
			// The shifted point chooses the stud edge and the top plate; the result itself is
			// taken from the offset edge line below.
			FPoint shiftedPoint = new FPoint(originalPoint.X + xShift, originalPoint.Y);

			LineSeg rakeSeg = rakeSegments.Find(r => r.PointOn(originalPoint));
			IWoodWallMember memContPoint = membersUsedForLiftingPoints.Find(m => m.IsVertical && m.CenterLine.IsPointOn(originalPoint));

			if (rakeSeg != null && memContPoint != null)
			{
				// The stud edge nearer the shifted point is moved parallel by xShift, so the hole
				// is measured from that face of the stud.
				LineEq dashLine = (memContPoint.LeftLine.Distance(shiftedPoint) < memContPoint.RightLine.Distance(shiftedPoint) ? memContPoint.LeftLine : memContPoint.RightLine).ParallelDis(xShift);
				// Any member in the shared list parallel to the rake segment counts, and the
				// nearest to the rake segment is taken as the top plate.
				List<IWoodWallMember> parallelMembers = membersUsedForLiftingPoints.FindAll(m => m.CenterSegment.IsParallel(rakeSeg));
				if (parallelMembers != null)
				{
					float minDistance = parallelMembers.Min(m => m.CenterSegment.Distance(rakeSeg));
					IWoodWallMember nearestMember = null;

					foreach (IWoodWallMember parallelMember in parallelMembers)
					{
						if (parallelMember.CenterSegment.Distance(rakeSeg).IsEqual(minDistance, 0f))
						{
							PolygonN p = parallelMember.Poly;
							float DEF_XMin = Math.Min(p.Left(), p.Right());
							float DEF_XMax = Math.Max(p.Left(), p.Right());

							// Among the members at that minimum distance, the first whose polygon
							// X range holds the shifted X is used.
							if (shiftedPoint.X.IsBetweenOrEqual(DEF_XMin, DEF_XMax, 0f)) //CheckForToplate in between the memeber
							{
								nearestMember = parallelMember;
								break;
							}
						}
					}
					if (nearestMember != null && nearestMember.Properties != null)
					{
						dashLine.Intersect(nearestMember.CenterSegment, out FPoint intersection);
						// The crossing is kept only when the whole hole fits inside that plate's
						// polygon.
						if (intersection != null && IsLiftingHoleWithinTheContainingLimitsofTopPlate(nearestMember, intersection))
						{
							return intersection;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Tests whether a hole centred at the point fits within the member along its length.
		/// </summary>
		public bool IsLiftingHoleWithinTheContainingLimitsofTopPlate(IWoodWallMember wallMember, FPoint fPoint)
		{
			// Hole size comes from the member's parent wall properties, and members without a
			// WoodWall parent always fail.
			WoodWall woodWall = wallMember.ParentWall as WoodWall;
			if (woodWall != null)
			{
				PolygonN woodwallMemberCurrentPolygon = wallMember.Poly;
				// Round holes use half the diameter and other shapes half the width; for example,
				// a diameter of 1.25 gives 0.625 on each side.
				float liftingPointBounday = (woodWall.Properties.WoodWallLiftingPointProps.Shape == LiftingPointShape.Round) ? (woodWall.Properties.WoodWallLiftingPointProps.Diameter / 2) : (woodWall.Properties.WoodWallLiftingPointProps.Width/2);

				// Both ends of the hole are moved sideways, then projected vertically onto the
				// member's centre line, so the test follows the slope of a raked plate.
				FPoint liftingPointPositive = fPoint.Translation(liftingPointBounday, 0);
				FPoint translationPositivePoint = wallMember.CenterLine.VerticallyProject(liftingPointPositive);
				FPoint liftingpointNegative = fPoint.Translation(-liftingPointBounday, 0);
				FPoint translationNegativePoint = wallMember.CenterLine.VerticallyProject(liftingpointNegative);
				LineSeg liftingPolyLengthLS = new LineSeg(translationPositivePoint, translationNegativePoint);
				// The test uses zero tolerance, so a hole end touching the polygon edge decides
				// the result by the containment test alone.
				if (woodwallMemberCurrentPolygon.IsLineSegmentInside(liftingPolyLengthLS, 0f))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds to studLPList a stud hole for each member of the component found in the shared
		/// list, skipping members that give none and duplicates.
		/// </summary>
		private void MutiPlyStudLiftingPoints(IWoodWallComponent parentComponent,
			List<FPoint> studLPList, List<IWoodWallMember> membersUsedForLiftingfPoints, List<LineSeg> rakedSegments)
		{

			if (parentComponent != null && parentComponent.Entities != null)
			{

				List<IWoodWallMember> curMembers = membersUsedForLiftingfPoints
					.FindAll(m => m.ParentComponent != null && m.ParentComponent == parentComponent);


				if (curMembers != null && curMembers.Any())
				{
					foreach (IWoodWallMember member in curMembers)
					{
						float x = member.CenterSegment.MidPoint.X;
						// Each member is probed at the wall's local top height above its centre,
						// which is where its centre line meets the top edge.
						FPoint tempPoint = new FPoint(x, TopHeightLocal(x, false));

						LineSeg rakeSeg = rakedSegments.Find(r => r.PointOn(tempPoint));
						// Members whose vertical centre line does not pass through that probe
						// point, such as horizontal ones, give null here and add nothing.
						FPoint DEF_St_P = StudLiftingPoint(tempPoint, rakeSeg, membersUsedForLiftingfPoints);
						if (DEF_St_P != null)
						{
							studLPList.AddUnique(DEF_St_P);
						}
					}
				}
			}
		}
		#endregion
	}
}
