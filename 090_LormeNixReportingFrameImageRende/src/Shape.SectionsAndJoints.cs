using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Represents a Truss shape.
	/// </summary>
	internal partial class Shape : ILoggable
	{
		#region Methods

		#region Public
		/// <summary>
		/// Transforms the shape with the specified transformation matrix.
		/// </summary>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="rotated">True if the shape has been rotated, false if flipped.</param>
		/// <param name="invertMemberType">True if member types should be updated based on angle, false otherwise.</param>
		public void Transform(TransformationMatrix2 matrix, Boolean rotated, Boolean invertMemberType)
		{
			// Transform the truss points and recalculate the joint points.
			_apex = matrix.Transform(_apex);

			// Every member list is transformed with the same matrix, so the real members, the posi
			// members and both pretend lists stay in one coordinate space and can still be
			// compared after the transform.
			TransformMembers(this._members, matrix);
			TransformMembers(this._posiMembers, matrix);
			TransformMembers(this._pretendMembers, matrix);
			TransformMembers(this._pretendPosiMembers, matrix);

			// Update member type if we've rotated, based on the member angle.
			if (invertMemberType & rotated && !this._isInvertedMemberType)
			{
				// Flip web and top chord information as this is not done in LormeNixStructure.Analysis.RotateTruss,
				// probably because it is from the web's or top chord's perspective. CPC checks member angles against that.
				this._isInvertedMemberType = true;
				// All four member lists are inverted together, so a member and its counterpart in
				// another list keep the same type.
				this.InvertMemberType(this._members);
				this.InvertMemberType(this._posiMembers);
				this.InvertMemberType(this._pretendMembers);
				this.InvertMemberType(this._pretendPosiMembers);
			}
			#region Update JointData
			// Transform the truss points and recalculate the joint points.
			foreach (Joint joint in _joints)
			{
				// Each joint is transformed before its points are recalculated, because
				// CalculateJointPoints works from the joint's new position and from _apex, which
				// was already transformed above.
				joint.Transform(matrix);
				// _lowerApex is passed here as it stands and is not transformed anywhere in this
				// method.
				joint.CalculateJointPoints(_apex, _lowerApex);
			}
			#endregion Update JointData

			#region Update BearingData
			// The transformed rectangles go into a new dictionary sized to the old one, because
			// the dictionary cannot be modified while it is being enumerated. It then replaces the
			// old map in one assignment.
			Dictionary<Int32, Rectangle> tempBearingPolygonMap = new Dictionary<Int32, Rectangle>(_bearingPolygonMap.Count);
			foreach (var kvp in _bearingPolygonMap)
			{
				Rectangle transformedRect = matrix.Transform(kvp.Value);
				tempBearingPolygonMap.Add(kvp.Key, transformedRect);
			}
			_bearingPolygonMap = tempBearingPolygonMap;
			#endregion Update BearingData
		}

/// <summary>
		/// Finds the location of the end of a specified member.
		/// </summary>
		/// <param name="memberId">The id of the required member.</param>
		/// <param name="partId">The part the member is in.</param>
		/// <returns>The location of the end of the member, as a <see cref="Vector2"/> object.</returns>
		public Vector2 FindMemberEndPoint(String memberId, Int32 partId)
		{
			// If no member matches memberId, or the matching member has no points in the scanned
			// range, the result stays at the origin.
			Vector2 memberPoint = Vector2.Origin;

			foreach (var member in _members)
			{
				// Ids are compared without regard to case. Every member that matches is scanned,
				// and the last one wins.
				if (String.Compare(member.Id, memberId, true) == 0)
				{
					Boolean first = true;

					switch (partId)
					{
						// Part 0 picks the end of the member that lies further to the left. When
						// the last point is left of the first, the end range runs from End0Points
						// up to the last point; otherwise it is the first End0Points points.
						case 0:
							{
								// This check compares only the first and the last points, so it
								// decides which end of the member is scanned.
								if (member.Points[member.NumberOfPoints - 1].X < member.Points[0].X)
								{
									for (Int32 ii = member.NumberOfPoints - 1; ii >= member.End0Points; ii--)
									{
										Vector2 point = member.Points[ii];
										// The first point scanned seeds the result, so any later
										// point replaces it only if it has a smaller Y.
										if (first)
										{
											first = false;
											memberPoint = point;
										}
										else if (point.Y < memberPoint.Y)
										{
											memberPoint = point;
										}
									}
								}
								else
								{
									for (Int32 ii = 0; ii < member.End0Points; ii++)
									{
										Vector2 point = member.Points[ii];
										if (first)
										{
											first = false;
											memberPoint = point;
										}
										else if (point.Y < memberPoint.Y)
										{
											memberPoint = point;
										}
									}
								}
								break;
							}
						// Part 1, and any other partId, picks the end that lies further to the
						// right. It mirrors case 0 with the X comparison reversed.
						case 1:
						default:
							{
								if (member.Points[member.NumberOfPoints - 1].X > member.Points[0].X)
								{
									for (Int32 ii = member.NumberOfPoints - 1; ii >= member.End0Points; ii--)
									{
										Vector2 point = member.Points[ii];
										if (first)
										{
											first = false;
											memberPoint = point;
										}
										else if (point.Y < memberPoint.Y)
										{
											memberPoint = point;
										}
									}
								}
								else
								{
									for (Int32 ii = 0; ii < member.End0Points; ii++)
									{
										Vector2 point = member.Points[ii];
										if (first)
										{
											first = false;
											memberPoint = point;
										}
										else if (point.Y < memberPoint.Y)
										{
											memberPoint = point;
										}
									}
								}
								break;
							}
					}
				}
			}

			return memberPoint;
		}

		/// <summary>
		/// Finds member end points.
		/// </summary>
		/// <param name="checkTopChord">Is this for a top chord?</param>
		/// <param name="useScab">Should a scab be used?</param>
		/// <param name="endPoints">The endpoint criteria.</param>
		/// <param name="extendEdges">Should we extend edges?</param>
		/// <param name="ignoreSplices">Should we ignore joints which are splices?</param>
		/// <param name="partId">The part.</param>
		/// <param name="isExtreme">True if the endpoints returned should all share the extreme for the member type.</param>
		public void FindMemberEndPoints(Boolean checkTopChord, Boolean? useScab, MemberEndPoints endPoints,
			Boolean extendEdges, Boolean ignoreSplices, Int32 partId, Boolean isExtreme, Boolean justStackChords,
			out List<PointMember> memberEndPoints)
		{
			memberEndPoints = new List<PointMember>();
			LineEquation2 _eLine1Pos = default(LineEquation2);
			LineEquation2 _eLine2Pos = default(LineEquation2);
			Vector2 intersection = default(Vector2);

			// An empty member list gives an empty list. Sort is skipped in that case, which does
			// no harm.
			if (_members.Count > 0)
			{
				Vector2Collection endPointCollection = new Vector2Collection();
				foreach (Member member in _members)
				{
					// Get output for a tricky webLength for Scissor trusses, when at the ends of a Bottom chord we can get a bad measurement
					// by simply calculating the length from the center member to the intersection of the left top chord.
					Boolean allowCalculation = false;
					// A partId of 0 accepts members of every part, while any other value restricts
					// the search to that part.
					if (partId == 0 || partId == member.PartId)
					{
						if (!justStackChords || member.IsStacked)
						{
							// Vertical members are never used as chord end points.
							if (!member.IsVertical(false))
							{
								if (checkTopChord)
								{
									if (member.MemberType == FrameData.CutMemberType.TopChord)
									{
										// When useScab is null, members on every layer are
										// accepted. False accepts only layer 0 and true accepts
										// only layers other than 0.
										if (!useScab.HasValue)
										{
											allowCalculation = true;
										}
										else if (useScab == false && member.LayerId == 0)
										{
											allowCalculation = true;
										}
										else if (useScab == true && member.LayerId != 0)
										{
											allowCalculation = true;
										}
									}
								}
								else
								{
									if (member.MemberType == FrameData.CutMemberType.BottomChord)
									{
										if (!useScab.HasValue)
										{
											allowCalculation = true;
										}
										else if (useScab == false && member.LayerId == 0)
										{
											allowCalculation = true;
										}
										else if (useScab == true && member.LayerId != 0)
										{
											allowCalculation = true;
										}
									}
								}
							}
						}
					}

					if (allowCalculation)
					{
						Vector2 lineEnd1 = Vector2.Origin;
						Vector2 lineEnd2 = Vector2.Origin;

						Int32 numberOfPoints = 0;

						// LowerLeft, UpperLeft and Both read the lower edge of the member, passing
						// true. The Outer variants read the outer edge, passing false. The Upper
						// forms swap the two ends so that lineEnd1 is end 1.
						switch (endPoints)
						{
							case MemberEndPoints.LowerLeft:
								{
									lineEnd1 = member.FindLineEnd(0, true);
									lineEnd2 = member.FindLineEnd(1, true);
									numberOfPoints = 1;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							case MemberEndPoints.UpperLeft:
								{
									lineEnd1 = member.FindLineEnd(1, true);
									lineEnd2 = member.FindLineEnd(0, true);
									numberOfPoints = 1;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							case MemberEndPoints.Both:
								{
									lineEnd1 = member.FindLineEnd(0, true);
									lineEnd2 = member.FindLineEnd(1, true);
									numberOfPoints = 2;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							case MemberEndPoints.OuterLeft:
								{
									lineEnd1 = member.FindLineEnd(0, false);
									lineEnd2 = member.FindLineEnd(1, false);
									numberOfPoints = 1;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							case MemberEndPoints.OuterUpperLeft:
								{
									lineEnd1 = member.FindLineEnd(1, false);
									lineEnd2 = member.FindLineEnd(0, false);
									numberOfPoints = 1;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							case MemberEndPoints.OuterBoth:
								{
									lineEnd1 = member.FindLineEnd(0, false);
									lineEnd2 = member.FindLineEnd(1, false);
									numberOfPoints = 2;

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref lineEnd1, ref lineEnd2);
									}
									break;
								}
							// The One variants find where the two diagonals of the member outline
							// cross. They then take, for each end, the point furthest from that
							// crossing, which is the extreme tip of that end.
							case MemberEndPoints.One:
							case MemberEndPoints.OneHighest:
							case MemberEndPoints.OneLowest:
								{
									Vector2 leftUpper = member.FindLineEnd(0, false);
									Vector2 rightUpper = member.FindLineEnd(1, false);
									Vector2 leftLower = member.FindLineEnd(0, true);
									Vector2 rightLower = member.FindLineEnd(1, true);

									// The outline corners are sorted left to right, so the
									// diagonals join opposite corners: left upper to right lower,
									// and right upper to left lower.
									if (leftUpper.X > rightUpper.X)
									{
										Vector2 placeHolder = rightUpper;
										rightUpper = leftUpper;
										leftUpper = placeHolder;
									}

									if (leftLower.X > rightLower.X)
									{
										Vector2 placeHolder = rightLower;
										rightLower = leftLower;
										leftLower = placeHolder;
									}

									numberOfPoints = 2;

									// If either line cannot be built, the crossing falls back to
									// the midpoint of the left edge. The comparison with 0 treats
									// any result that is not positive as a failure.
									if (LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLinePointPoint2(ref _eLine1Pos, leftUpper, rightLower) > 0 &&
										LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLinePointPoint2(ref _eLine2Pos, rightUpper, leftLower) > 0)
									{
										LormeNix.Reporting.Utilities.MathHelper.Legacy.IntersectLines(ref intersection, _eLine1Pos, _eLine2Pos);
									}
									else
									{
										// If lines are parallel intersect is in infinite space so set the intersect to the mid way point as default.
										intersection = leftUpper + ((leftLower - leftUpper) / 2);
									}

									if (extendEdges)
									{
										FindEdgeExtension(member.Id, ref leftUpper, ref rightUpper);
										FindEdgeExtension(member.Id, ref leftLower, ref rightLower);
									}

									// Starting maxDistance at 0 means that if every point lies
									// exactly on the crossing, the line end keeps its default of
									// the origin.
									Double maxDistance = 0;
									Double distance;
									// Points with an index below End0Points belong to end 0 and
									// the rest belong to end 1, so each end contributes one
									// candidate.
									for (Int32 ii = 0; ii < member.End0Points; ii++)
									{
										distance = GetDistPointPoint(member.Points[ii], intersection);

										if (distance > maxDistance)
										{
											lineEnd1 = member.Points[ii];
											maxDistance = distance;
										}
									}

									maxDistance = 0;
									for (Int32 ii = member.End0Points; ii < member.NumberOfPoints; ii++)
									{
										distance = GetDistPointPoint(member.Points[ii], intersection);

										if (distance > maxDistance)
										{
											lineEnd2 = member.Points[ii];
											maxDistance = distance;
										}
									}

									if (endPoints == MemberEndPoints.OneHighest)
									{
										numberOfPoints = 1;

										// Y values within 1 of each other count as equal, and the
										// X value then breaks the tie. For example, ends at Y
										// 100.4 and 100.9 count as level, and the one with the
										// smaller X is kept.
										if (Tolerance.IsNearEqual(lineEnd2.Y, lineEnd1.Y, 1))
										{
											if (lineEnd2.X < lineEnd1.X)
											{
												// Get the innermost of the Top Chord Points.
												lineEnd1 = lineEnd2;
											}
										}
										else if (lineEnd2.Y > lineEnd1.Y)
										{
											lineEnd1 = lineEnd2;
										}
									}
									else if (endPoints == MemberEndPoints.OneLowest)
									{
										numberOfPoints = 1;

										if (Tolerance.IsNearEqual(lineEnd2.Y, lineEnd1.Y, 1))
										{
											if (lineEnd2.X > lineEnd1.X)
											{
												// Get the innermost of the Bottom Chord Points.
												lineEnd1 = lineEnd2;
											}
										}
										else if (lineEnd2.Y < lineEnd1.Y)
										{
											lineEnd1 = lineEnd2;
										}
									}

									break;
								}
							// This variant keeps only the four outline corners, not the member
							// points. Only the upper corners are extended, and this happens after
							// the crossing has been computed, so the extension does not move the
							// crossing.
							case MemberEndPoints.OneTopOnlyBlengAndMTek:
								{
									Vector2 leftUpper = member.FindLineEnd(0, false);
									Vector2 rightUpper = member.FindLineEnd(1, false);
									Vector2 leftLower = member.FindLineEnd(0, true);
									Vector2 rightLower = member.FindLineEnd(1, true);

									if (leftUpper.X > rightUpper.X)
									{
										Vector2 placeHolder = rightUpper;
										rightUpper = leftUpper;
										leftUpper = placeHolder;
									}

									if (leftLower.X > rightLower.X)
									{
										Vector2 placeHolder = rightLower;
										rightLower = leftLower;
										leftLower = placeHolder;
									}

									if (LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLinePointPoint2(ref _eLine1Pos, leftUpper, rightLower) > 0 &&
										LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLinePointPoint2(ref _eLine2Pos, rightUpper, leftLower) > 0)
									{
										LormeNix.Reporting.Utilities.MathHelper.Legacy.IntersectLines(ref intersection, _eLine1Pos, _eLine2Pos);
									}
									else
									{
										// If lines are parallel intersect is in infinite space so set the intersect to the mid way point as default.
										intersection = leftUpper + ((leftLower - leftUpper) / 2);
									}

									FindEdgeExtension(member.Id, ref leftUpper, ref rightUpper);

									numberOfPoints = 2;

									Double maxDistance = 0;
									Double distance = Legacy.GetDistPointPoint(leftUpper, intersection);
									if (distance > maxDistance)
									{
										lineEnd1 = leftUpper;
										maxDistance = distance;
									}

									distance = Legacy.GetDistPointPoint(leftLower, intersection);
									if (distance > maxDistance)
									{
										lineEnd1 = leftLower;
										maxDistance = distance;
									}

									maxDistance = 0;
									distance = Legacy.GetDistPointPoint(rightUpper, intersection);
									if (distance > maxDistance)
									{
										lineEnd2 = rightUpper;
										maxDistance = distance;
									}

									distance = Legacy.GetDistPointPoint(rightLower, intersection);
									if (distance > maxDistance)
									{
										lineEnd2 = rightLower;
										maxDistance = distance;
									}
									break;
								}
						}

						// A splice end is dropped. If end 1 is a splice, end 2 moves into the
						// first slot. tempPointCount keeps the original count, so end 2 is still
						// checked after numberOfPoints has gone down.
						if (ignoreSplices)
						{
							Int32 tempPointCount = numberOfPoints;
							// Check point 1.
							Vector2 point = lineEnd1;

							if (this.FindJointStyle(member.Id, point) == JointType.Splice)
							{
								lineEnd1 = lineEnd2;
								numberOfPoints--;
							}

							// Check point 2
							if (tempPointCount > 1)
							{
								point = lineEnd2;
								if (this.FindJointStyle(member.Id, point) == JointType.Splice)
								{
									numberOfPoints--;
								}
							}
						}

						// Stacked chords are reported against their master member, so the points
						// group with the member they are stacked on. If no master is found, the
						// member itself is used.
						Member targetMember = member;
						if (justStackChords && member.IsStacked)
						{
							// Find the member that matches the id of the Master Member that this member is stacked with.
							foreach (Member memberLoopEnd in _members)
							{
								if (String.Compare(memberLoopEnd.Id, member.MasterMemberId, true) == 0)
								{
									targetMember = memberLoopEnd;
									break;
								}
							}
						}

						if (numberOfPoints > 0)
						{
							PointMember p = new PointMember(lineEnd1, targetMember);
							// Check the collection to see we haven't added an existing point. If we have not inserted the point check that it's not near
							// and existing point.
							if (!InsertPointMember(memberEndPoints, p, isExtreme))
							{
								endPointCollection.Add(p.Point);
							}
						}

						if (numberOfPoints > 1)
						{
							PointMember p = new PointMember(lineEnd2, targetMember);
							if (!InsertPointMember(memberEndPoints, p, isExtreme))
							{
								endPointCollection.Add(p.Point);
							}
						}
					}
				}

				// If we want the extreme members we remove any points which have been added to the endPointCollection to make sure
				// we don't have any duplicates.
				if (isExtreme == true)
				{
					foreach (var point in endPointCollection)
					{
						// The index only moves forward when nothing is removed, so the element
						// that shifts into a removed slot is still checked.
						for (Int32 ii = 0; ii < memberEndPoints.Count; )
						{
							PointMember p = memberEndPoints[ii];
							if (point.IsNearEqual(p.Point, 1.0))
							{
								memberEndPoints.RemoveAt(ii);
							}
							else
							{
								ii++;
							}
						}
					}
				}
				memberEndPoints.Sort(GroupedMemberEndComparator.Instance);
			}
		}

		/// <summary>
		/// Finds the most extreme topChord Y, treating topChord as being the member types that are TOPCHORD
		/// </summary>
		/// <param name="useHighMemberEnd">True to return the upper end member point, false for lower end.</param>
		/// <param name="pointMember">The new PointMemberInstance, null if the method returns false.</param>
		public Boolean TryFindTopChordExtremePoint(Boolean useHighMemberEnd, out PointMember pointMember)
		{
			Member targetMember = null;
			Vector2 previousPoint = Vector2.Origin;

			// The top chord whose end 1 outer point has the smallest Y is chosen. In these
			// coordinates a smaller Y is higher, which matches the smaller Y being used for
			// "topmost" elsewhere in this file.
			foreach (Member member in _members)
			{
				if (member.MemberType == FrameData.CutMemberType.TopChord)
				{
					if (targetMember == null)
					{
						// We have the first member.
						targetMember = member;
						// The first top chord seeds the comparison. Later top chords replace it
						// only when their Y is strictly smaller, so on a tie the earliest one is
						// kept.
						previousPoint = member.FindLineEnd(1, false);
					}
					else
					{
						Vector2 memberLineEnd = member.FindLineEnd(1, false);
						if (memberLineEnd.Y < previousPoint.Y)
						{
							targetMember = member;
							previousPoint = memberLineEnd;
						}
					}
				}
			}

			if (targetMember != null)
			{
				if (useHighMemberEnd)
				{
					pointMember = new PointMember(targetMember.FindLineEnd(1, false), targetMember);
				}
				else
				{
					pointMember = new PointMember(targetMember.FindLineEnd(1, true), targetMember);
				}
				return true;
			}

			pointMember = null;
			return false;
		}

		/// <summary>
		/// Method searches the parts of the shape to find the pritns with the mist extreme vertical position, used on truss shapes which
		/// are composed of multiple parts where CPC rendering will fail as the parent part will have the lowest Y values, usually none on the top chord.
		/// Method then checks if the other part with the same vertical value as the parent part would have a change in top chord orientation as a
		/// result of being calculated as a vertical or sloped member.
		/// </summary>
		/// <param name="numberOfParts">The number of parts contained in the shape.</param>
		public void ConvertMultiPartChords(Int32 numberOfParts)
		{
			Int32 highPart = 1;
			Int32 lowPart = 1;

			Vector2Collection topOfMemberLineCollection = new Vector2Collection(numberOfParts);

			Vector2 extremeLineTop = Vector2.Origin;
			// Both extremes start from fixed values rather than from the first part.
			// extremeLineTop starts at the origin and extremeLineBottom starts at a large negative
			// Y, so highPart only changes when a part goes above Y 0.
			Vector2 extremeLineBottom = new Vector2(-10000, -100000);

			// Part ids run from 1 to numberOfParts here; part 0 is not visited. Each part's
			// topmost and bottommost points also start at the origin.
			for (Int32 ii = 1; ii <= numberOfParts; ii++)
			{
				Vector2 topMostMemberPoint = Vector2.Origin;
				Vector2 bottomMostMemberPoint = Vector2.Origin;

				foreach (Member member in _members)
				{
					if (member.PartId == ii)
					{
						Vector2 bestExtremity = member.GetExtremity(ExtremityType.Topmost, true);
						if (bestExtremity.Y < topMostMemberPoint.Y)
						{
							topMostMemberPoint = bestExtremity;
						}

						bestExtremity = member.GetExtremity(ExtremityType.Bottommost, true);
						if (bestExtremity.Y > bottomMostMemberPoint.Y)
						{
							bottomMostMemberPoint = bestExtremity;
						}
					}
				}

				foreach (Member member in _pretendMembers)
				{
					if (member.PartId == ii)
					{
						Vector2 bestExtremity = member.GetExtremity(ExtremityType.Topmost, true);
						if (bestExtremity.Y < topMostMemberPoint.Y)
						{
							topMostMemberPoint = bestExtremity;
						}

						bestExtremity = member.GetExtremity(ExtremityType.Bottommost, true);
						if (bestExtremity.Y > bottomMostMemberPoint.Y)
						{
							bottomMostMemberPoint = bestExtremity;
						}
					}
				}

				if (topMostMemberPoint.Y < extremeLineTop.Y)
				{
					extremeLineTop = topMostMemberPoint;
					highPart = ii;
				}
				// One entry is added per part in order, so index ii - 1 refers to part ii.
				topOfMemberLineCollection.Add(topMostMemberPoint);

				if (bottomMostMemberPoint.Y > extremeLineBottom.Y)
				{
					extremeLineBottom = bottomMostMemberPoint;
					lowPart = ii;
				}
			}

			// The shape is only changed when the highest part and the lowest part are different
			// parts.
			if (lowPart != highPart)
			{
				Boolean hasSimilarMidChord = false;
				Boolean apexAtSameHeightAsMostExtreme = false;

				for (Int32 ii = 0; ii < topOfMemberLineCollection.Count; ii++)
				{
					Vector2 point = topOfMemberLineCollection[ii];
					// The highest part is skipped. Any other part whose top lies within 0.5 of the
					// highest top counts as a matching chord and stops the conversion.
					if (ii != (highPart - 1) && Tolerance.IsNearEqual(point.Y, extremeLineTop.Y, 0.5))
					{
						hasSimilarMidChord = true;
					}
				}

				// The conversion also needs the highest top to lie within 5 of the apex height.
				if (Tolerance.IsNearEqual(extremeLineTop.Y, this._apex.Y, 5))
				{
					apexAtSameHeightAsMostExtreme = true;
				}

				if (!hasSimilarMidChord && apexAtSameHeightAsMostExtreme)
				{
					// Both values start at 0 and only move when a bottom chord lies above Y 0.
					// When that does not happen, the comparison below does not pass.
					Double highest = 0;
					Double midChord = 0;

					foreach (Member member in _members)
					{
						if (member.MemberType == FrameData.CutMemberType.BottomChord)
						{
							Vector2 point = member.GetExtremity(ExtremityType.Topmost, true);
							if (member.PartId == highPart)
							{
								if (point.Y < highest)
								{
									highest = point.Y;
								}
							}
							else
							{
								if (point.Y < midChord)
								{
									midChord = point.Y;
								}
							}
						}
					}

					// The bottom chords of the highest part become webs only when they lie above
					// the other parts' bottom chords by more than 1.
					if (highest < midChord && !Tolerance.IsNearEqual(highest, midChord, 1))
					{
						foreach (var member in _members)
						{
							if (member.PartId == highPart && member.MemberType == FrameData.CutMemberType.BottomChord)
							{
								member.MemberType = FrameData.CutMemberType.Web;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the list of member ids that make up a particular section for the section labels
		/// </summary>
		/// <param name="memberId">The id of the starting member</param>
		/// <param name="sectionList">The list of members making up the section</param>
		/// <param name="hasLabel">Does this dimension have a section label?</param>
		/// <param name="hasAngle">Does this dimension have an angle label?</param>
		/// <param name="combine">Should we combine sections?</param>
		internal void FindSectionList(String memberId, List<String> sectionList, List<String> availableMembers, Boolean hasLabel, Boolean hasAngle, Boolean combine)
		{
			Boolean breakLoop = false;
			Boolean foundLink = false;
			Boolean memberProcessed = false;
			LineEquation2 thisMemberLine = default(LineEquation2);
			LineEquation2 otherMemberLine = default(LineEquation2);
			LineEquation2 _mainLine1Pos = default(LineEquation2);
			LineEquation2 _mainLine2Pos = default(LineEquation2);

			foreach (Member currentMember in _members)
			{
				if (String.Compare(currentMember.Id, memberId, true) == 0)
				{
					// The starting member enters the section when it has a label, or when it is
					// neither vertical nor horizontal. A horizontal member is also allowed when
					// UseHorizontalRakes is set. foundLink records this so the splice search can
					// follow.
					if (hasLabel || (!currentMember.IsVertical(false) && (!currentMember.IsHorizontal() || _options.UseHorizontalRakes)))
					{
						sectionList.Add(memberId);
						foundLink = true;
					}
				}
			}

			// Every copy of the id is removed without regard to case, and the index is stepped
			// back so that no element is skipped.
			for (Int32 ii = 0; ii < availableMembers.Count; ii++)
			{
				if (String.Compare(availableMembers[ii], memberId, true) == 0)
				{
					availableMembers.RemoveAt(ii);
					ii--;
				}
			}

			#region combining
			if (combine && sectionList.Count > 0)
			{
				// Check for members in line with this one.
				Vector2 lineStart;
				Vector2 lineEnd;

				// Combining collects members whose line coefficients match this member's line
				// within 0.01. Only members still present in availableMembers are added, so each
				// member joins one section at most.
				if (TryFindMemberLine(1, memberId, out lineStart, out lineEnd))
				{
					// Does this member have a slope.
					if (Legacy.CalcLinePointPoint2(ref thisMemberLine, lineStart, lineEnd) != 0)
					{
						foreach (Member member in _members)
						{
							if (String.Compare(memberId, member.Id, true) != 0)
							{
								if (TryFindMemberLine(1, member.Id, out lineStart, out lineEnd))
								{
									// Does this member have a slope.
									if (Legacy.CalcLinePointPoint2(ref otherMemberLine, lineStart, lineEnd) != 0)
									{
										// Is the slope the same?
										if (Tolerance.IsNearEqual(otherMemberLine.Alpha, thisMemberLine.Alpha, 0.01) &&
											Tolerance.IsNearEqual(otherMemberLine.Beta, thisMemberLine.Beta, 0.01) &&
											Tolerance.IsNearEqual(otherMemberLine.Distance, thisMemberLine.Distance, 0.01))
										{
											memberProcessed = false;
											// memberProcessed stops duplicate entries in
											// availableMembers from adding the id twice, while all
											// of those entries are still removed.
											for (Int32 ii = 0; ii < availableMembers.Count; ii++)
											{
												if (String.Compare(availableMembers[ii], member.Id, true) == 0)
												{
													// We've found it, if we've already processed it for this bit of code
													// we don't need to add it to the sectionlist again.
													if (!memberProcessed)
													{
														sectionList.Add(member.Id);
													}
													memberProcessed = true;

													// Remove it from the list of available members.
													availableMembers.RemoveAt(ii);
													ii--;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			#endregion combining

			#region Linked Sections
			// The non-short-circuit | evaluates both flags. Labelled or angled dimensions link by
			// collinearity, or by touching parallel segments, instead of following splices.
			if (hasLabel | hasAngle)
			{
				// Dimensions with Labels and angles don't link.
				Vector2 point1 = Vector2.Origin;
				Vector2 point2 = Vector2.Origin;
				foreach (Member member in _members)
				{
					if (String.Compare(member.Id, memberId, true) == 0)
					{
						point1 = member.FindLineEnd(0, false);
						point2 = member.FindLineEnd(1, false);
						break;
					}
				}

				Boolean allowed = true;
				// The line is skipped only when the result is negative. Unlike the checks above, a
				// result of 0 is still allowed here.
				if (Legacy.CalcLinePointPoint2(ref _mainLine1Pos, point1, point2) < 0)
				{
					allowed = false;
				}

				if (allowed)
				{
					// Find member associated with pointA in the list of available members.
					foreach (Member member in _members)
					{
						Vector2 point3 = member.FindLineEnd(0, false);
						Vector2 point4 = member.FindLineEnd(1, false);

						allowed = true;
						if (Legacy.CalcLinePointPoint2(ref _mainLine2Pos, point3, point4) < 0)
						{
							allowed = false;
						}

						if (allowed)
						{
							if (Legacy.AreLinesColinear4(_mainLine1Pos, _mainLine2Pos, 0.01, 1) ||
								(Legacy.DoesLsegTouchLseg(point1, point2, point3, point4, 0.1) && Legacy.AreLinesParallel(_mainLine1Pos, _mainLine2Pos, 0.01)))
							{
								if (String.Compare(memberId, member.Id, true) != 0)
								{
									memberProcessed = false;
									for (Int32 ii = 0; ii < availableMembers.Count; ii++)
									{
										if (String.Compare(availableMembers[ii], member.Id, true) == 0)
										{
											if (!memberProcessed)
											{
												sectionList.Add(member.Id);
											}
											memberProcessed = true;
											availableMembers.RemoveAt(ii);
											ii--;
										}
									}
								}
							}
						}
					}
				}
			}
			#endregion Linked Sections
			else if (availableMembers.Count > 0 && _joints.Count > 0 && foundLink)
			{
				// We're going to see if we've got any members which are linked to the parent memberID via a splice
				// so we can then see if they have a good linein with the member we've already proccessed.
				while (!breakLoop)
				{
					Int32 index = 0;
					Boolean addedMembersToList = false;
					String spliceMemberId = null;

					foreach (Joint joint in _joints)
					{
						if (joint.IsOfStyle(JointType.Splice) && (joint.ContainsJoint(memberId, out index) > -1))
						{
							Member spliceMember;
							if (joint.TryFindOtherSpliceChordMember(memberId, out spliceMember))
							{
								spliceMemberId = spliceMember.Id;
							}
							else
							{
								spliceMemberId = null;
							}

							if (!String.IsNullOrEmpty(spliceMemberId))
							{
								Boolean addMembers = true;
								// A partner already in the section ends the chain, which stops the
								// walk from going back and forth between two spliced members.
								for (Int32 ii = 0; ii < sectionList.Count && addMembers; ii++)
								{
									if (String.Compare(sectionList[ii], spliceMemberId, true) == 0)
									{
										addMembers = false;
									}
								}

								if (addMembers)
								{
									addedMembersToList = true;
									foreach (Member member in _members)
									{
										if (String.Compare(member.Id, spliceMemberId, true) == 0)
										{
											// A sloped partner is added here, and the add below
											// skips an id already present, so every partner
											// appears only once in sectionList.
											if (!member.IsVertical(false) && !member.IsHorizontal())
											{
												sectionList.Add(spliceMemberId);
											}
											break;
										}
									}
									if (!sectionList.Contains(spliceMemberId))
									{
										sectionList.Add(spliceMemberId);
									}
								}

								// Remove the processed member from the available list.
								for (Int32 ii = 0; ii < availableMembers.Count; ii++)
								{
									if (String.Compare(availableMembers[ii], spliceMemberId, true) == 0)
									{
										availableMembers.RemoveAt(ii);
										ii--;
									}
								}
							}
						}
					}
					if (!addedMembersToList)
						breakLoop = true;
					else
						memberId = spliceMemberId;
				}
			}
		}
		#endregion Public

		#region Internal
		/// <summary>
		/// Finds the geometry associated with a list of jack variants.
		/// </summary>
		/// <param name="memberType">The type of member we are looking for contacts with.</param>
		/// <param name="points">The joints associated, as a <see cref="LormeNix.Reporting.Utilities.MathHelper.Vector2Collection"/> object.</param>
		/// <param name="memberIds">The id's of the joints.</param>
		public void FindVariants(FrameData.CutMemberType memberType, out Vector2Collection points, out List<String> memberIds)
		{
			points = new Vector2Collection();
			memberIds = new List<String>();

			foreach (var member in _members)
			{
				if (member.MemberType == memberType)
				{
					// There is one entry per jack variant, so memberIds stays parallel to points
					// and a member id can repeat.
					foreach (var variant in member.JackVariantPoints)
					{
						points.Add(variant.Points[0]);
						memberIds.Add(member.Id);
					}
				}
			}
		}

		/// <summary>
		/// Finds the geometry associated with the profile joint points.
		/// </summary>
		/// <param name="memberType">The type of member we are looking for contacts with.</param>
		/// <param name="points">The joints associated, as a <see cref="LormeNix.Reporting.Utilities.MathHelper.Vector2Collection"/> object.</param>
		/// <param name="memberIds">The id's of the joints.</param>
		public void FindProfileJointPoints(FrameData.CutMemberType memberType, MemberTerminationCheck terminationCheck,
			out Vector2Collection points, out List<String> memberIds)
		{
			points = new Vector2Collection();
			memberIds = new List<String>();

			List<Member> jointMembers = new List<Member>();
			foreach (Joint joint in _joints)
			{
				if (joint.IsOfType(memberType, true) && joint.IsProfileJoint)
				{
					jointMembers.Clear();
					Vector2 point;
					if (joint.TryGetPoint(jointMembers, JointPoint.UpperCL, false, _apex, _shapeDefinition, out point))
					{
						foreach (Member member in jointMembers)
						{
							if (member.MemberType == memberType)
							{
								// Get the id of the member containing this endpoint.
								String memberId = member.Id;
								// The member id is inserted at the same index as its point, so
								// both lists stay in step and in ascending X order.
								if (CheckMemberTermination(joint.Id, terminationCheck))
								{
									// Use a little optimisation to add the joints in order.
									Int32 position = points.BinarySearch(point, Vector2.CompareAscendingX);
									if (position < 0)
									{
										// A negative BinarySearch result is the bitwise complement
										// of the insertion index. Points with equal X go in at the
										// position found, so the lists stay sorted.
										position = ~position;
									}
									points.Insert(position, point);
									memberIds.Insert(position, memberId);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the geometry associated with a specific type of joint.
		/// </summary>
		/// <param name="dimensionInfo">The dimension point options.</param>
		/// <param name="memberType">The type of member we are looking for contacts with.</param>
		/// <param name="jointType">The type of joint we are looking to find.</param>
		/// <param name="points">The joints associated, as a <see cref="LormeNix.Reporting.Utilities.MathHelper.Vector2Collection"/> object.</param>
		/// <param name="memberIds">The id's of the joints.</param>
		public void FindJointPoints(DimensionPointOptions dimensionInfo, FrameData.CutMemberType memberType, JointType jointType,
			MemberTerminationCheck terminationCheck, out Vector2Collection points, out List<String> memberIds)
		{
			this.FindJointPoints(dimensionInfo, memberType, jointType, terminationCheck, false, out points, out memberIds);
		}

		/// <summary>
		/// Finds the geometry associated with a specific type of joint.
		/// </summary>
		/// <param name="dimensionInfo">The dimension point options.</param>
		/// <param name="memberType">The type of member we are looking for contacts with.</param>
		/// <param name="jointType">The type of joint we are looking to find.</param>
		/// <param name="points">The joints associated, as a <see cref="LormeNix.Reporting.Utilities.MathHelper.Vector2Collection"/> object.</param>
		/// <param name="memberIds">The id's of the joints.</param>
		public void FindJointPoints(DimensionPointOptions dimensionInfo, FrameData.CutMemberType memberType, JointType jointType,
			MemberTerminationCheck terminationCheck, Boolean jointSpliceCheck, out Vector2Collection points, out List<String> memberIds)
		{
			// If the options do not give a JointPoint, LeftCL is used.
			JointPoint jointPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<JointPoint>("JointPoint", JointPoint.LeftCL);
			Boolean excludeMultiMemberJoints = dimensionInfo.PointOptions.GetBoolPropertyValue("ExcludeMultiMemberJoints");
			Boolean rightMostOnly = dimensionInfo.PointOptions.GetBoolPropertyValue("RightMostOnly");

			this.FindJointPoints(memberType, jointType, jointPoint, excludeMultiMemberJoints, dimensionInfo.Part, dimensionInfo.JointWebCountRanges,
				terminationCheck, rightMostOnly, jointSpliceCheck, out points, out memberIds);
		}

		/// <summary>
		/// Finds the geometry associated with a specific type of joint.
		/// </summary>
		/// <param name="memberType">The type of member we are looking for contacts with.</param>
		/// <param name="jointType">The type of joint we are looking to find.</param>
		/// <param name="pointPosition">The desired point poistion on the joint for each member.</param>
		/// <param name="partId">The part that the joints are required in.</param>
		/// <param name="points">The joints associated, as a <see cref="LormeNix.Reporting.Utilities.MathHelper.Vector2Collection"/> object.</param>
		/// <param name="memberIds">The id's of the joints.</param>
		public void FindJointPoints(FrameData.CutMemberType memberType, JointType jointType, JointPoint pointPosition,
			Boolean excludeMultiMemberJoints, Int32 partId, IntegerRange[] webCountsAtJoint, MemberTerminationCheck terminationCheck,
			Boolean rightMostOnly, out Vector2Collection points, out List<String> memberIds)
		{
			// This overload never checks splices, because it passes false for jointSpliceCheck.
			this.FindJointPoints(memberType, jointType, pointPosition, excludeMultiMemberJoints, partId, webCountsAtJoint,
				terminationCheck, rightMostOnly, false, out points, out memberIds);
		}
		#endregion Internal
		#endregion Methods
	}
}
