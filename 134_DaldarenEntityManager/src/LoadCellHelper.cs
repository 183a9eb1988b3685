/*
 * Repairs connection analogs whose ends are left unconnected after intersecting. It does this by
 * extending solo ends onto boundary analogs, stretching an end over a colinear neighbour, trimming
 * tiny end segments, inserting a placeholder analog between two blocking or rimboard ends, and
 * joining colinear or touching ends. The work is done in place on the shared ArrayList of analogs,
 * their segment lists and the per-end StartConn/EndConn arrays, so every step sees the changes
 * made by earlier ones. Joining two ends always writes both sides: each analog's end connection
 * array receives the other analog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
	internal partial class LoadCellHelper
	{
		/// <summary>
		/// Finds the best connection analog to use for extending if the first segment is parallel to the second line
		/// </summary>
		/// <param name="candidates">list of overlapping candidate connection analogs to use for extending</param>
		/// <param name="candidate">best candidate to use for extending</param>
		private static bool BestCandidate(List<Candidate> candidates, out Candidate candidate)
		{
			// The out value is set before any test so it is assigned even when the list is empty,
			// in which case the method returns false.
			candidate = null;
			if (candidates.Count > 0)
			{
				// The caller's list is reordered in place, nearest candidate first, so index 0 is
				// the starting choice.
				candidates.Sort(delegate(Candidate r1, Candidate r2) { return r1.Distance.CompareTo(r2.Distance); });	// sorted (ascending) by distance

				int useIndx = 0;
				for (int indx = 1; indx < candidates.Count; indx++)
				{
					// True when the candidate's intersection point lies on none of its connecting
					// analog's segments.
					bool r1Start = !candidates[indx].ConnectingCA.LineSegments.Any((line) => line.LineSegment.PointOn(candidates[indx].IntersectPt));

					// Distances that differ by more than tolerance: a farther candidate only
					// replaces the current pick when its point lies on its analog and the current
					// pick's point does not. Example: picks at 10 and 12, the 10 one off its
					// analog, the 12 one on it, so 12 wins.
					if (Math.Abs(candidates[useIndx].Distance - candidates[indx].Distance) > Units.ToleranceDistance)
					{
						bool r0Start = !candidates[useIndx].ConnectingCA.LineSegments.Any((line) => line.LineSegment.PointOn(candidates[useIndx].IntersectPt));
						if (!r1Start && r0Start)
						{
							useIndx = indx;
						}
					}
					else
					{
						// Distances within tolerance are decided by Score; on a tie the earlier,
						// nearer candidate stays.
						if (Score(candidates[indx].ConnectingCA.LineSegment, candidates[indx].IntersectPt) >
							Score(candidates[useIndx].ConnectingCA.LineSegment, candidates[useIndx].IntersectPt))
						{
							useIndx = indx;
						}
					}
				}
				candidate = candidates[useIndx];
				return true;
			}
			return false;
		}

		private static bool OverlappingColinearCA(ConnectionAnalog extendingCA, ConnectionAnalog extendToCA, ArrayList connectionAnalogs)
		{
			bool result = false;
			// Three inches in internal units, used as the overlap tolerance below.
			float tollInternal3incht = UnitsFactory.DefaultInstance.DistanceToInternal(3.0f, Units.LengthUnits.Inches);
			FPoint ptStart = extendingCA.FirstSegment.LineSegment.StartPoint;
			FPoint ptEnd = extendingCA.LastSegment.LineSegment.EndPoint;
			// Intersection of the two infinite lines, not of the segments, so the point can lie
			// beyond either analog.
			FPoint interPoint = extendingCA.LineEquation.Intersect(extendToCA.LineEquation);
			// The end of extendingCA nearer the intersection is the one to move. newLine is the
			// analog as it would be if extended. Example: start (0,0), end (10,0), intersection
			// (-4,0) gives newLine (-4,0)-(10,0).
			bool useStartAsInterPt = ptStart.DistanceSq(interPoint) < ptEnd.DistanceSq(interPoint);
			LineSeg newLine = new LineSeg(useStartAsInterPt ? interPoint : ptStart, useStartAsInterPt ? ptEnd : interPoint);
			LineEq masterLineEquation = extendingCA.LineEquation;

			// newLine stays fixed for the whole loop, so when several analogs overlap it, the last
			// one in list order sets the final segment.
			foreach (ConnectionAnalog nextCA in connectionAnalogs)
			{
				// use line equation to determine if lines are parallel
				if (!ReferenceEquals(nextCA, extendingCA) && masterLineEquation.IsParallel(nextCA.LineEquation, Units.ToleranceAngleInRadians))
				{
					// Parallel analogs that share the same non-null supporter are not used.
					if (null == nextCA.Supporter || null == extendingCA.Supporter || !ReferenceEquals(nextCA.Supporter, extendingCA.Supporter))
					{
						ptStart = nextCA.FirstSegment.LineSegment.StartPoint;
						ptEnd = nextCA.LastSegment.LineSegment.EndPoint;
						// Spans nextCA from its first segment's start to its last segment's end,
						// ignoring any gaps between segments.
						LineSeg lineToCheck = new LineSeg(ptStart, ptEnd);

						// use length to determine if ca's are overlapped
						LineSeg overlap;
						if (newLine.Overlap(lineToCheck, tollInternal3incht, out overlap, 0.0025f))
						{
							// foundMatchPoint is the far end of extendingCA, which does not move.
							// expandToPt is the overlap end nearest that far end. With the example
							// above and an overlap of (-4,0)-(-1,0), expandToPt is (-1,0).
							FPoint foundMatchPoint = useStartAsInterPt ? extendingCA.LastSegment.LineSegment.EndPoint : extendingCA.FirstSegment.LineSegment.StartPoint;
							FPoint expandToPt = overlap.StartPoint.DistanceSq(foundMatchPoint) < overlap.EndPoint.DistanceSq(foundMatchPoint) ?
								overlap.StartPoint : overlap.EndPoint;
							// Index of the end segment on the extended side: the first segment
							// when the start moves, otherwise the last.
							int indx = useStartAsInterPt ? 0 : extendingCA.LineSegments.Count() - 1;

							CASegment masterSeg = extendingCA.LineSegments[indx];
							LineSeg updateLine = new LineSeg(useStartAsInterPt ? expandToPt : foundMatchPoint, useStartAsInterPt ? foundMatchPoint : expandToPt);
							// The end segment is replaced by a copy carrying the new line, which
							// runs from expandToPt to the far end of the whole analog.
							extendingCA.LineSegments[indx] = new CASegment(masterSeg, updateLine);
							result = true;
						}
					}
				}
			}
			return result;
		}

		private static void FixCellCountOnBoundarySeg(CASegment cas, ConnectionAnalog ca, int index, bool stretchedAtStart, PolygonN poly, ArrayList openingPolys)
		{
			// Finds the first side of the plan polygon that overlaps the segment within tolerance;
			// outLine receives the overlapping part.
			LineSeg casegmentLine = cas.LineSegment;
			LineSeg outLine = null;
			bool hit = false;
			for (int i = 0; i < poly.NumPoints; ++i)
			{
				if (casegmentLine.Overlap(poly.Side(i), Units.ToleranceDistance, out outLine, 0.0025f))
				{
					hit = true;
					break;
				}
			}

			// Opening polygons are searched only when no side of the plan polygon matched.
			for (int j = 0; j < openingPolys.Count && !hit; ++j)
			{
				PolygonN opening = openingPolys[j] as PolygonN;
				for (int i = 0; i < opening.NumPoints; ++i)
				{
					if (casegmentLine.Overlap(opening.Side(i), Units.ToleranceDistance, out outLine, 0.0025f))
					{
						hit = true;
						break;
					}
				}
			}
			if (hit && null != outLine)
			{
				// Orients outLine so its first point is the end nearer the segment's start.
				if (casegmentLine[0].DistanceSq(outLine[0]) > casegmentLine[0].DistanceSq(outLine[1]))
				{
					outLine.SwapEnds();
				}				

				// The part of the segment before the overlap becomes a new first segment. It takes
				// over the old start connections and ends at ca. The original segment then starts
				// at the overlap, with ca as its only start connection.
				if (stretchedAtStart)
				{
					CASegment cs = new CASegment(new LineSeg(casegmentLine[0], outLine[0]), 1, 1);
					cs.StartConn = new ConnectionAnalogArray(cas.StartConn);
					cs.EndConn.Add(ca);

					cas.StartConn.Clear();
					cas.StartConn.Add(ca);
					cas.LineSegment[0] = outLine[0];
					ca.LineSegments.Insert(0, cs);
				}
				else
				{
					// Mirror of the start case: the part after the overlap becomes a new last
					// segment that inherits the old end connections.
					CASegment cs = new CASegment(new LineSeg(outLine[1], casegmentLine[1]), 1, 1);
					cs.EndConn = new ConnectionAnalogArray(cas.EndConn);
					cs.StartConn.Add(ca);

					cas.EndConn.Clear();
					cas.EndConn.Add(ca);
					cas.LineSegment[1] = outLine[1];
					ca.LineSegments.Add(cs);
				}
			}
			else
			{
				// With no boundary or opening overlap, the segment keeps its geometry and both
				// cell counts become 1.
				cas.CellsRight = 1;
				cas.CellsLeft = 1;
			}
		}
		/// <summary>
		/// See if there are any solo end CA's that can be extended to land on another CA.
		/// or the plan boundary
		/// We do this after all possible intersecting has happenned, so that this method
		/// will only extend a CA once to a nearby CA.
		/// </summary>
		private static void ExtendCASoloEnds(ArrayList connectionAnalogs, ArrayList boundaryConnectionAnalogs)
		{
			// Both best distances start at the three-inch limit, so only extensions shorter than
			// that are accepted. Each accepted one lowers the limit, leaving the nearest boundary
			// hit per end.
			foreach (ConnectionAnalog ca in connectionAnalogs)
			{
				float bestExtendStart = Units.TolThreeInchToInternal;
				float bestExtendEnd = Units.TolThreeInchToInternal;
				ConnectionAnalog newIntersectStart = null;
				ConnectionAnalog newIntersectEnd = null;

				//if we have a start and end, then both ends are connected -  continue on
				if (ca.StartConnected && ca.EndConnected)
					continue;

				// Only boundary analogs are targets; the analog's infinite line is intersected
				// with each boundary segment.
				foreach (ConnectionAnalog boundaryCA in boundaryConnectionAnalogs)
				{
					FPoint interPoint = new FPoint();
					if (ca.LineEquation.Intersect(boundaryCA.LineSegment, ref interPoint))
					{
						// This compares a plain distance against a limit that is also set from
						// plain distances. The limit is tested this way at both spots.
						if ((!ca.StartConnected && ca.StartPoint.Distance(interPoint) < bestExtendStart) ||
							(!ca.EndConnected && ca.EndPoint.Distance(interPoint) < bestExtendEnd))
						{
							float distExtended = float.MaxValue;
							LineSeg lineToAvoid = null;

							// The end nearer the intersection is the one that would move. If that
							// end is already connected, this boundary analog is skipped even when
							// the other end is open.
							bool startExtending = ca.StartPoint.DistanceSq(interPoint) < ca.EndPoint.DistanceSq(interPoint);
							if (startExtending)
							{
								if (ca.StartConnected)
									continue;
								distExtended = ca.StartPoint.Distance(interPoint);
								// Runs from the analog's centre to the target, so it covers half
								// the analog plus the extension.
								lineToAvoid = new LineSeg(ca.CenterPoint, interPoint);
							}
							else
							{
								if (ca.EndConnected)
									continue;
								distExtended = ca.EndPoint.Distance(interPoint);
								lineToAvoid = new LineSeg(ca.CenterPoint, interPoint);
							}
							bool overlapping = false;
							// Extensions within tolerance need no blocking check.
							if (distExtended > Units.ToleranceDistance)
							{
								// The extension is blocked when another analog's segment crosses
								// lineToAvoid. It is also blocked when a parallel segment ends at
								// the moving endpoint or overlaps lineToAvoid. break leaves only
								// the segment loop, but the flag stays set.
								foreach (ConnectionAnalog checkCA in connectionAnalogs)
								{
									if (!ReferenceEquals(ca, checkCA))
									{
										if (null != lineToAvoid)
										{
											foreach (CASegment seg in checkCA.LineSegments)
											{
												FPoint intPt;
												if (lineToAvoid.Intersect(seg.LineSegment, out intPt))
												{
													overlapping = true;
													break;
												}
												else if (lineToAvoid.IsParallel(seg.LineSegment, Units.ToleranceAngleInRadians))
												{
													FPoint testStartPt = startExtending ? ca.StartPoint : ca.EndPoint;
													if (testStartPt.Equal(seg.LineSegment.StartPoint, Units.ToleranceDistance)
														|| testStartPt.Equal(seg.LineSegment.EndPoint, Units.ToleranceDistance))
													{
														overlapping = true;
														break;
													}
													else if (lineToAvoid.Overlap(seg.LineSegment, Units.ToleranceDistance))
													{
														overlapping = true;
														break;
													}
												}
											}
										}
									}
								}
							}
							if (!overlapping)
							{
								if (startExtending)
								{
									bestExtendStart = distExtended;
									newIntersectStart = boundaryCA;
								}
								else
								{
									bestExtendEnd = distExtended;
									newIntersectEnd = boundaryCA;
								}
							}
						}
					}
				}

				// At most one boundary analog per end is applied, and only after every boundary
				// analog has been compared.
				if (null != newIntersectStart)
				{
					newIntersectStart.CAIntersect3(ca);
				}
				if (null != newIntersectEnd)
				{
					newIntersectEnd.CAIntersect3(ca);
				}
			}
		}
		/// <summary>
		/// See if there are any solo end CA's that can be extended to land on another CA.
		/// or the plan boundary
		/// We do this after all possible intersecting has happenned, so that this method
		/// will only extend a CA once to a nearby CA.
		/// </summary>
		private static void ExtendBoundaryCASoloEnds(ArrayList boundaryConnectionAnalogs)
		{
			float initialBestExtend = Units.TolThreeInchToInternal;
			foreach (ConnectionAnalog ca in boundaryConnectionAnalogs)
			{
				// Boundary analogs with both ends connected need nothing.
				if (ca.StartConnected && ca.EndConnected)
					continue;

				FPoint interPoint = new FPoint();
				foreach (ConnectionAnalog boundaryCA in boundaryConnectionAnalogs)
				{
					// Every boundary analog whose segment intersects this one's segment is
					// intersected with it; there is no distance limit here.
					if (ca.LineSegment.Intersect(boundaryCA.LineSegment, ref interPoint, false))
					{
						boundaryCA.CAIntersect3(ca);
					}
				}
			}
		}
		private static void SoloEndExtending(ArrayList connectionAnalogs)
		{
			// End segments shorter than 0.3 inch count as over-extensions.
			float overExtensionTol = UnitsFactory.DefaultInstance.DistanceToInternal(0.3f, Units.LengthUnits.Inches);

			void HandleSoloEndExtendingConditions(ConnectionAnalog currentCA, int index, bool isAtStart)
			{
				CASegment currentSegment = isAtStart ? currentCA.FirstSegment : currentCA.LastSegment;
				// Acts only on a tiny end segment of an analog with more than one segment, so
				// removing it still leaves a segment.
				if (currentSegment.LineSegment.Length() < overExtensionTol && currentCA.LineSegments.Count > 1)
				{
					CASegment neighboorSegment = null;
					bool extendedToSelf = false;

					if (isAtStart)
					{
						// The neighbour is the segment next to the tiny one. If its only start
						// connection has the same centre point as this analog, the tiny piece
						// connects the analog back to itself and is kept.
						neighboorSegment = currentCA.LineSegments[1];
						if (neighboorSegment.StartConn.Count == 1 && neighboorSegment.StartConn[0].CenterPoint.Equal(currentCA.CenterPoint, 0.00001f))
						{
							extendedToSelf = true;
						}
					}
					else
					{
						neighboorSegment = currentCA.LineSegments[currentCA.LineSegments.Count - 2];
						if (neighboorSegment.EndConn.Count == 1 && neighboorSegment.EndConn[0].CenterPoint.Equal(currentCA.CenterPoint, 0.00001f))
						{
							extendedToSelf = true;
						}
					}
					if (!extendedToSelf)
					{
						// May insert a placeholder analog just after this one in the list.
						bool wasExtended = HandleSoloEndExtendingPastRimsAndBlocking(currentCA, connectionAnalogs, index + 1, isAtStart);

						if (isAtStart)
						{
							// Walks backwards so RemoveAt does not skip entries; every connection
							// whose centre equals this analog's centre is dropped from the
							// neighbour's end.
							for (int i = neighboorSegment.StartConn.Count - 1; i >= 0; i--)
							{
								if (neighboorSegment.StartConn[i].CenterPoint.Equal(currentCA.CenterPoint, 0.00001f))
								{
									neighboorSegment.StartConn.RemoveAt(i);
								}
							}
						}
						else
						{
							for (int i = neighboorSegment.EndConn.Count - 1; i >= 0; i--)
							{
								if (neighboorSegment.EndConn[i].CenterPoint.Equal(currentCA.CenterPoint, 0.00001f))
								{
									neighboorSegment.EndConn.RemoveAt(i);
								}
							}
						}

						// The tiny segment is removed only when no placeholder was inserted.
						if (!wasExtended)
						{
							currentCA.LineSegments.Remove(currentSegment);
						}

					}
				}
			}

			// Count is reread each pass, so an analog inserted at i + 1 is visited on the next
			// iteration. The end is handled before the start.
			for (int i = 0; i < connectionAnalogs.Count; ++i)
			{
				ConnectionAnalog currentCA = connectionAnalogs[i] as ConnectionAnalog;

				if (!currentCA.EndConnected)
				{
					HandleSoloEndExtendingConditions(currentCA, i, false);
				}

				if ((!currentCA.StartConnected))
				{
					HandleSoloEndExtendingConditions(currentCA, i, true);
				}
			}
		}

		private static bool HandleSoloEndExtendingPastRimsAndBlocking(ConnectionAnalog currentCA, ArrayList connectionAnalogs, int targetIndex, bool isAtStart)
		{
			// Needs at least two possible connections at the tested end; otherwise nothing is
			// inserted and false is returned.
			if (null == currentCA.PossibleEndConnections || (isAtStart && currentCA.PossibleStartConnections.Count < 2) ||
				(!isAtStart && currentCA.PossibleEndConnections.Count < 2))
			{
				return false;
			}

			ConnectionAnalog ca1 = isAtStart ? currentCA.PossibleStartConnections[0] : currentCA.PossibleEndConnections[0];
			ConnectionAnalog ca2 = isAtStart ? currentCA.PossibleStartConnections[1] : currentCA.PossibleEndConnections[1];
			// Applies only when there are exactly two possible connections and both are blocking
			// or rimboard.
			if ((isAtStart ? currentCA.PossibleStartConnections.Count : currentCA.PossibleEndConnections.Count) == 2 && IsBlockingOrRimboard(ca1.DefiningLineType) && IsBlockingOrRimboard(ca2.DefiningLineType))
			{
				// Both points are chosen by distance to currentCA's end point. For ca1 a tie picks
				// its start point; for ca2 a tie picks its end point.
				FPoint realUsePoint = ca1.StartPoint.DistanceSq(currentCA.EndPoint) <= ca1.EndPoint.DistanceSq(currentCA.EndPoint) ?
					ca1.StartPoint : ca1.EndPoint;
				FPoint possibleToPoint = ca2.StartPoint.DistanceSq(currentCA.EndPoint) >= ca2.EndPoint.DistanceSq(currentCA.EndPoint) ?
					ca2.EndPoint : ca2.StartPoint;

				// The placeholder gets one segment spanning the two chosen points.
				CASegment cs = new CASegment(new LineSeg(realUsePoint, possibleToPoint), 0, 1);
				ConnectionAnalog newCA = new ConnectionAnalog(string.Format("imaginary:  {0}, {1}    to  {2}, {3}", realUsePoint.X, realUsePoint.Y, possibleToPoint.X, possibleToPoint.Y),
					realUsePoint, possibleToPoint, Engineering.LineTypeCA.HipRafterScabbed, 1);
				newCA.LineSegments.Add(cs);
				// Inserted right after the current analog so the caller's index loop reaches it
				// next.
				connectionAnalogs.Insert(targetIndex, newCA);
				return true;
			}
			return false;
		}

		private static bool IsBlockingOrRimboard(Engineering.LineTypeCA type)
		{
			return type == Engineering.LineTypeCA.Blocking || type == Engineering.LineTypeCA.Rimboard;
		}

		/// <summary>
		/// We need to work on ends where 2 ca ends are disconnected from their neigbours
		/// AND we have 2 ca's at that end pointing to the same point
		/// </summary>
		private static void HandleTwoSoloEnds(ArrayList connectionAnalogs)
		{
			// Analogs with an open end whose start-to-end distance is not above this length are
			// left alone.
			float minLength = ConnectionAnalog.MinimumLengthForSoloEnding;
			for (int i = 0; i < connectionAnalogs.Count; i++)
			{
				ConnectionAnalog ca = connectionAnalogs[i] as ConnectionAnalog;
				if (!ca.StartConnected || !ca.EndConnected)
				{
					if (ca.StartPoint.Distance(ca.EndPoint) > minLength)
					{
						// Colinear chaining runs first, and the end-touch pass then reads the
						// connection flags as chaining left them.
						HandleColinearChaining(connectionAnalogs, ca);
						HandleTwoSoloEnds(connectionAnalogs, ca);
					}
				}
			}
		}

		private static void HandleColinearChaining(ArrayList connectionAnalogs, ConnectionAnalog currentCA)
		{
			List<ConnectionAnalog> collinearChain = new List<ConnectionAnalog>();
			collinearChain.Add(currentCA);

			FPoint maximumDistancePoint = null;
			float maxDistanceSq = 0;
			foreach (ConnectionAnalog checkCA in connectionAnalogs)
			{
				if (!ReferenceEquals(currentCA, checkCA))
				{
					// An analog joins the chain only if it has an open end with no possible
					// connections at that end.
					if (!checkCA.StartConnected && checkCA.PossibleStartConnections.Count == 0 ||
						!checkCA.EndConnected && checkCA.PossibleEndConnections.Count == 0)
					{
						//Check for colinearity
						if (currentCA.LineEquation.IsParallel(checkCA.LineEquation) && Math.Abs(currentCA.LineEquation.ParallelDist(checkCA.LineEquation)) < Units.ToleranceDistance)
						{
							collinearChain.Add(checkCA);

							// Tracks the chain endpoint farthest from currentCA's midpoint, which
							// is passed to the comparer as the sort reference.
							float distSq = currentCA.LineSegment.MidPoint.DistanceSq(checkCA.LineSegment[0]);
							if (distSq > maxDistanceSq)
							{
								maxDistanceSq = distSq;
								maximumDistancePoint = checkCA.LineSegment[0];
							}
							distSq = currentCA.LineSegment.MidPoint.DistanceSq(checkCA.LineSegment[1]);
							if (distSq > maxDistanceSq)
							{
								maxDistanceSq = distSq;
								maximumDistancePoint = checkCA.LineSegment[1];
							}
						}
					}
				}
			}

			// Only consecutive members are compared below, so this order decides which pairs can
			// be joined.
			collinearChain.Sort(new CompareByMidPoint(maximumDistancePoint));

			// Squared so it compares directly with the squared distances below.
			float toleranceSquared = Units.TolFiveInchToInternal * Units.TolFiveInchToInternal;
			ConnectionAnalog previous = null;
			foreach (ConnectionAnalog current in collinearChain)
			{
				if (null != previous)
				{
					// The four end pairings are sorted by squared distance, and only the closest
					// is considered. Example: previous end (10,0), current start (12,0) gives ES =
					// 4. It joins if both of those ends are open and 4 is below the squared
					// five-inch tolerance.
					List<Tuple<float, string>> measures = new List<Tuple<float, string>>();
					measures.Add(new Tuple<float, string>(previous.LineSegment[0].DistanceSq(current.LineSegment[0]), "SS"));
					measures.Add(new Tuple<float, string>(previous.LineSegment[0].DistanceSq(current.LineSegment[1]), "SE"));
					measures.Add(new Tuple<float, string>(previous.LineSegment[1].DistanceSq(current.LineSegment[0]), "ES"));
					measures.Add(new Tuple<float, string>(previous.LineSegment[1].DistanceSq(current.LineSegment[1]), "EE"));

					measures.Sort();

					//Force connections around no joints

					if (measures[0].Item2 == "SS" && !previous.StartConnected && !current.StartConnected && previous.LineSegment[0].DistanceSq(current.LineSegment[0]) < toleranceSquared)
					{
						// SS and SE join at previous's first segment start; ES and EE join at its
						// last segment end. These calls always pass the segments as parallel.
						FixupTwoSoloEnd(connectionAnalogs, previous, previous.FirstSegment, current, true, true);
					}
					else if (measures[0].Item2 == "SE" && !previous.StartConnected && !current.EndConnected && previous.LineSegment[0].DistanceSq(current.LineSegment[1]) < toleranceSquared)
					{
						FixupTwoSoloEnd(connectionAnalogs, previous, previous.FirstSegment, current, true, true);
					}
					else if (measures[0].Item2 == "ES" && !previous.EndConnected && !current.StartConnected && previous.LineSegment[1].DistanceSq(current.LineSegment[0]) < toleranceSquared)
					{
						FixupTwoSoloEnd(connectionAnalogs, previous, previous.LastSegment, current, true, false);
					}
					else if (measures[0].Item2 == "EE" && !previous.EndConnected && !current.EndConnected && previous.LineSegment[1].DistanceSq(current.LineSegment[1]) < toleranceSquared)
					{
						FixupTwoSoloEnd(connectionAnalogs, previous, previous.LastSegment, current, true, false);
					}
				}
				previous = current;
			}
		}

		private static void HandleTwoSoloEnds(ArrayList connectionAnalogs, ConnectionAnalog currentCA)
		{
			CASegment firstSkeg = ((ConnectionAnalog)currentCA).FirstSegment;
			CASegment lastSkeg = ((ConnectionAnalog)currentCA).LastSegment;
			ConnectionAnalog leftGapConnectAnalog = null;
			bool leftCASegmentParallel = false;
			// The flags start as the analog's own state. Once an end finds a match it is marked
			// connected, so each open end takes only the first analog in list order whose first
			// start or last end lies within tolerance.
			bool startHasConnection = ((ConnectionAnalog)currentCA).StartConnected;
			ConnectionAnalog rightGapConnectAnalog = null;
			bool rightCASegmentParallel = false;
			bool endHasConnection = ((ConnectionAnalog)currentCA).EndConnected;

			foreach (ConnectionAnalog checkCA in connectionAnalogs)
			{
				if (!ReferenceEquals(currentCA, checkCA))
				{
					LineSeg checkFirst = checkCA.FirstSegment.LineSegment;
					LineSeg checkLast = checkCA.LastSegment.LineSegment;
					float tolerance = Shared.Units.ToleranceDistance;

					if (!startHasConnection)
					{
						FPoint p1 = firstSkeg.LineSegment[0];
						float dist1 = p1.Distance(checkFirst[0]);
						float dist2 = p1.Distance(checkLast[1]);

						if (dist1 < tolerance || dist2 < tolerance)
						{
							// Decides whether FixupTwoSoloEnd moves the meeting point or only
							// links the connection lists.
							leftCASegmentParallel = firstSkeg.LineSegment.IsParallel(checkCA.LineSegment);
							leftGapConnectAnalog = checkCA;
							startHasConnection = true;
						}
					}

					if (!endHasConnection)
					{
						FPoint p1 = lastSkeg.LineSegment[1];
						float dist1 = p1.Distance(checkFirst[0]);
						float dist2 = p1.Distance(checkLast[1]);

						if (dist1 < tolerance || dist2 < tolerance)
						{
							rightCASegmentParallel = lastSkeg.LineSegment.IsParallel(checkCA.LineSegment);
							rightGapConnectAnalog = checkCA;
							endHasConnection = true;
						}
					}

					// Scanning stops once both ends are settled.
					if (((startHasConnection)) && ((endHasConnection)))
					{
						break;
					}
				}
			}

			if (null != leftGapConnectAnalog)
			{
				FixupTwoSoloEnd(connectionAnalogs, currentCA, currentCA.FirstSegment, leftGapConnectAnalog, leftCASegmentParallel, true);
			}
			if (null != rightGapConnectAnalog)
			{
				FixupTwoSoloEnd(connectionAnalogs, currentCA, currentCA.LastSegment, rightGapConnectAnalog, rightCASegmentParallel, false);
			}
		}

		private static void FixupTwoSoloEnd(ArrayList connectionAnalogs, ConnectionAnalog currentCA, CASegment currentSoloSegment, ConnectionAnalog connectCA, bool segmentIsParallel, bool start)
		{
			CASegment checkCASegmentFirst = connectCA.FirstSegment;
			LineSeg checkFirst = checkCASegmentFirst.LineSegment;
			CASegment checkCASegmentLast = connectCA.LastSegment;
			LineSeg checkLast = checkCASegmentLast.LineSegment;
			// Connection list and point of currentCA's solo end.
			ConnectionAnalogArray currentCAConnected = start ? currentSoloSegment.StartConn : currentSoloSegment.EndConn;
			FPoint currentCAPoint = start ? currentSoloSegment.LineSegment[0] : currentSoloSegment.LineSegment[1];
			ConnectionAnalogArray extendConnected;

			float distFirstFStart = currentCAPoint.Distance(checkFirst[0]);
			float distFirstLEnd = currentCAPoint.Distance(checkLast[1]);
			// Joins to whichever end of connectCA is nearer, its first segment's start or its last
			// segment's end; a tie goes to the last end.
			if (distFirstFStart < distFirstLEnd)
			{
				if (segmentIsParallel)
				{
					// For parallel ends more than tolerance apart, both ends move to the midpoint
					// of the gap. Example: current start (0,0) and connectCA start (-2,0) both
					// become (-1,0).
					if (distFirstFStart > Units.ToleranceDistance)
					{
						LineSeg newCASegment;
						if (start)
						{
							newCASegment = new LineSeg(checkFirst.StartPoint, currentSoloSegment.LineSegment[0]);
							LineSeg extendLine = new LineSeg(newCASegment.MidPoint, currentSoloSegment.LineSegment[1]);
							CASegment update = new CASegment(currentSoloSegment, extendLine);
							currentCA.ReplaceCASegmentAtEnd(update, true);
						}
						else
						{
							newCASegment = new LineSeg(checkFirst.StartPoint, currentSoloSegment.LineSegment[1]);
							LineSeg extendLine = new LineSeg(currentSoloSegment.LineSegment[0], newCASegment.MidPoint);
							CASegment update = new CASegment(currentSoloSegment, extendLine);
							currentCA.ReplaceCASegmentAtEnd(update, false);
						}
						LineSeg connectCASplitLine = new LineSeg(newCASegment.MidPoint, checkFirst[1]);
						CASegment update2 = new CASegment(checkCASegmentFirst, connectCASplitLine);
						connectCA.ReplaceCASegmentAtEnd(update2, true);
					}
				}
				// The link target is chosen whether or not any geometry moved.
				extendConnected = checkCASegmentFirst.StartConn;
			}
			else
			{
				if (segmentIsParallel)
				{
					if (distFirstLEnd > Units.ToleranceDistance)
					{
						LineSeg newCASegment;
						if (start)
						{
							newCASegment = new LineSeg(checkLast.EndPoint, currentSoloSegment.LineSegment[0]);
							LineSeg extendLine = new LineSeg(newCASegment.MidPoint, currentSoloSegment.LineSegment[1]);
							CASegment update = new CASegment(currentSoloSegment, extendLine);
							currentCA.ReplaceCASegmentAtEnd(update, true);
						}
						else
						{
							newCASegment = new LineSeg(checkLast.EndPoint, currentSoloSegment.LineSegment[1]);
							LineSeg extendLine = new LineSeg(currentSoloSegment.LineSegment[0], newCASegment.MidPoint);
							CASegment update = new CASegment(currentSoloSegment, extendLine);
							currentCA.ReplaceCASegmentAtEnd(update, false);
						}
						LineSeg connectCASplitLine = new LineSeg(checkLast[0], newCASegment.MidPoint);
						CASegment update2 = new CASegment(checkCASegmentLast, connectCASplitLine);
						connectCA.ReplaceCASegmentAtEnd(update2, false);
					}
				}
				extendConnected = checkCASegmentLast.EndConn;
			}

			// Connections are shared in both directions before each analog is added to the other's
			// end list.
			ConnectionAnalog.ShareConnectingCAsConns(currentCAConnected, currentCA, extendConnected, connectCA);
			ConnectionAnalog.ShareConnectingCAsConns(extendConnected, connectCA, currentCAConnected, currentCA);

			extendConnected.Add(currentCA);
			currentCAConnected.Add(connectCA);
		}

		private static void HandleSoloEnds(ArrayList connectionAnalogs, ArrayList openings)
		{
			float minLength = ConnectionAnalog.MinimumLengthForSoloEnding;
			// One list is kept across every per-end call.
			ArrayList madeCAOpeningsFromSelectedSolo = new ArrayList();
			for (int i = 0; i < connectionAnalogs.Count; i++)
			{
				ConnectionAnalog ca = connectionAnalogs[i] as ConnectionAnalog;
				if (!ca.StartConnected || !ca.EndConnected)
				{
					if (ca.StartPoint.Distance(ca.EndPoint) > minLength)
					{
						// Each open end is handled separately, the start before the end.
						if (!ca.StartConnected)
							HandleSoloEnds(ca, true, connectionAnalogs, madeCAOpeningsFromSelectedSolo, openings);
						if (!ca.EndConnected)
							HandleSoloEnds(ca, false, connectionAnalogs, madeCAOpeningsFromSelectedSolo, openings);
					}
				}
			}
		}
	}
}
