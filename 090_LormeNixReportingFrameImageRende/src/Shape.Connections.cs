/*
 * Registers joints, screws, scab connectors, moment connections and nail clusters into the shape's
 * lists, and answers geometric queries over them and over `_members` for dimensioning and
 * labelling. Incoming coordinates are scaled to internal units from `_options.OutputContext`. Scab
 * connectors and joints also have Y negated, so larger Y sits lower; the Topmost and Bottommost
 * comparisons below rely on this. `AddJoint` resolves ids against `_members` and `_pretendMembers`
 * and reads `_bearingPolygonMap`, `_apex` and `_lowerApex`, so those must be filled first. The
 * scab queries look joints up by id in `_joints`. The Draw methods forward to each stored item in
 * list order.
 */
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using System.Collections.Generic;
using System;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using JointPoint = LormeNix.Reporting.FrameImageHelper.Settings.JointPoint;
using JointType = LormeNix.Reporting.FrameImageHelper.Settings.JointType;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// A shape represents a collection of frame members and multi-rectangles.
	/// </summary>
	internal partial class Shape : ILoggable
	{
		/// <summary>
		/// Side 0 picks the top chord with the leftmost extremity; any other side picks the
		/// rightmost. The member point within 0.5 of that extremity decides which end is searched,
		/// and that end's point with the largest Y is returned. Returns `Vector2.Origin` if there
		/// is no top chord or no point matches.
		/// </summary>
		public Vector2 FindTCPointData(int side)
		{
			Member tcMember = null;
			Vector2 vert = Vector2.Origin;
			Vector2 outvert = Vector2.Origin;
			bool first = true;
			foreach (Member member in _members)
			{
				if (member.MemberType == CutMemberType.TopChord)
				{
					Vector2 v;
					switch (side)
					{
						case 0:
							v = member.GetExtremity(ExtremityType.Leftmost, true);
							if (first)
							{
								first = false;
								vert = v;
								tcMember = member;
							}
							else
							{
								if (v.X < vert.X)
								{
									vert = v;
									tcMember = member;
								}
							}
							break;
						default:
							v = member.GetExtremity(ExtremityType.Rightmost, true);
							if (first)
							{
								first = false;
								vert = v;
								tcMember = member;
							}
							else
							{
								if (v.X > vert.X)
								{
									vert = v;
									tcMember = member;
								}
							}
							break;
					}
				}
			}
			// `first` is still true only when no top chord was found, so `tcMember` is null in
			// that case.
			if (!first)
			{
				int pointPositionInEnd = -1;
				int end = -1;
				for (int index = 0; index < tcMember.NumberOfPoints; index++)
				{
					if (tcMember.Points[index].IsNearEqual(vert, 0.5))
					{
						end = index;
						break;
					}
				}
				if (end > -1)
				{
					// Points below `End0Points` belong to end 0. For example, with `End0Points` 4,
					// index 2 gives end 0 (value 1) and index 5 gives end 1 (value 2).
					if (end < tcMember.End0Points)
					{
						pointPositionInEnd = 1;
					}
					else
					{
						pointPositionInEnd = 2;
					}
					switch (side)
					{
						case 0:                           // left
							if (pointPositionInEnd == 1)
							{
								outvert = tcMember.Points[0];
								for (int p = 0; p < tcMember.End0Points; p++)
								{
									Vector2 v = tcMember.Points[p];
									// A strictly larger Y wins before the tolerance test. Only
									// points that are not lower but lie within 0.5 in Y compete on
									// X: the smaller X wins on the left side, the larger X on the
									// right side.
									if (v.Y > outvert.Y)
									{
										outvert = v;
									}
									else if (Tolerance.IsNearEqual(v.Y, outvert.Y, .5))
									{
										if (v.X < outvert.X)
											outvert = v;
									}
								}
							}
							else
							{
								outvert = tcMember.Points[tcMember.NumberOfPoints - 1];
								for (int p = tcMember.NumberOfPoints - 1; p >= tcMember.End0Points; p--)
								{
									Vector2 v = tcMember.Points[p];
									if (v.Y > outvert.Y)
									{
										outvert = v;
									}
									else if (Tolerance.IsNearEqual(v.Y, outvert.Y, .5))
									{
										if (v.X < outvert.X)
											outvert = v;
									}
								}
							}
							break;
						default:                           // right
							if (pointPositionInEnd == 1)
							{
								outvert = tcMember.Points[0];
								for (int p = 0; p < tcMember.End0Points; p++)
								{
									Vector2 v = tcMember.Points[p];
									if (v.Y > outvert.Y)
									{
										outvert = v;
									}
									else if (Tolerance.IsNearEqual(v.Y, outvert.Y, .5))
									{
										if (v.X > outvert.X)
											outvert = v;
									}
								}
							}
							else
							{
								outvert = tcMember.Points[tcMember.NumberOfPoints - 1];
								for (int p = tcMember.NumberOfPoints - 1; p >= tcMember.End0Points; p--)
								{
									Vector2 v = tcMember.Points[p];
									if (v.Y > outvert.Y)
									{
										outvert = v;
									}
									else if (Tolerance.IsNearEqual(v.Y, outvert.Y, .5))
									{
										if (v.X > outvert.X)
											outvert = v;
									}
								}
							}
							break;
					}
				}
			}
			return outvert;
		}

		public void AddScrew(IScrew data)
		{
			// The screw position is scaled to internal units without negating Y, unlike the scab
			// and joint inputs.
			var screw = new ScrewInfo
			{
				JointNumber = data.JointNumber,
				NumberOfScrews = data.ScrewNumber,
				MemberId = data.Member,
				Position = (data.Point * Units.CalculateScaleToInternalUnits(_options.OutputContext))
			};
			_jointScrews.Add(screw);
		}

		public void AddScabConnections(IScabConnection data, ScabConnectionColours sharedColours, bool showFacePref)
		{
			// Row and column numbering applies only when both the per-row count and the row count
			// are positive.
			bool hasRowColumn = (((data.NumberConnectionInRow > 0) && (data.NumberRows > 0)));

			int row = 0;
			int column = 0;

			// Scales X and negates Y in one multiply.
			Vector2 internalUnits = new Vector2(1, -1) * Units.CalculateScaleToInternalUnits(_options.OutputContext);
			Vector2 centroid = (data.CentroidPoint * internalUnits);

			// Converts one native unit to millimetres, so the spacings passed to
			// `UpdateJointScabData` are stored in millimetres.
			double factor = Units.NativeUnitsToMillimetres(_options.OutputContext, 1.0);

			// The post-increments give the prototype row 0 and column 0 and leave both counters at
			// 1 for the first real connector.
			var prototype = new ScabConnection(sharedColours, data.JointId, data.Connector, centroid, true, data.Diameter, true, row++, column++);
			prototype.Source = data;

			// A clone is stored as the centroid entry, and the prototype is then cleared so every
			// per-point clone is a non-centroid connector.
			_scabConnections.Add(prototype.Clone() as ScabConnection);
			prototype.IsCentroid = false;

			foreach (Vector2 point in data.Points)
			{
				ScabConnection connector = (ScabConnection)prototype.Clone();
				connector.Position = (point * internalUnits);

				if (hasRowColumn)
				{
					// Gives a checkerboard pattern: a connector is off the head side when exactly
					// one of row and column is odd. For example, (1,1) is head side and (1,2) is
					// not.
					if (showFacePref && (row % 2 + column % 2) == 1)
					{
						connector.IsOnHeadside = false;
					}
					else
					{
						connector.IsOnHeadside = true;
					}
					connector.Row = row;
					connector.Column = column;

					// Column runs from 1 up to `NumberConnectionInRow`, then wraps to 1 on the
					// next row. With 3 per row the sequence is (1,1), (1,2), (1,3), (2,1).
					if (column < data.NumberConnectionInRow)
					{
						column++;
					}
					else
					{
						column = 1;
						row++;
					}
				}
				_scabConnections.Add(connector);
			}
			UpdateJointScabData(data.JointId, data.NumberConnectionInRow, data.NumberRows, data.ConnectionSpacing * factor, data.RowSpacing * factor);
		}

		/// <summary>
		/// Draws each moment connection in the order it was added.
		/// </summary>
		public void DrawMomentConnection(OutputContext output)
		{
			foreach (MomentConnection momentConnect in _momentConnections)
			{
				momentConnect.Draw(output);
			}
		}

		public void DrawScabConnections(OutputContext output)
		{
			foreach (ScabConnection scabConnection in _scabConnections)
			{
				scabConnection.Draw(output);
			}
		}

		public void DrawNailConnections(OutputContext output)
		{
			foreach (NailCluster nailCluster in _nailClusters)
			{
				nailCluster.Draw(output);
			}
		}

		/// <summary>
		/// Collects the positions of scab connectors whose joint contains a top chord (or a bottom
		/// chord for the bottom orientations), each labelled with that chord's member name. Returns
		/// true if any position was added.
		/// </summary>
		public bool TryFindScabConnectionPoints(DimensionOrientation orientation, TriStateBool isCentroidConnection, out LabelledPointList connectionPoints)
		{
			bool result = false;

			connectionPoints = new LabelledPointList();

			CutMemberType type;
			string memberStartsWith;
			if (orientation == DimensionOrientation.Bottom || orientation == DimensionOrientation.BottomOutside)
			{
				type = CutMemberType.BottomChord;
				memberStartsWith = "B";
			}
			else
			{
				type = CutMemberType.TopChord;
				memberStartsWith = "T";
			}

			int scabJointId = -1;
			string designatedMember = string.Empty;

			foreach (ScabConnection connector in _scabConnections)
			{
				bool include = false;

				// False takes every connector, True takes only non-centroid connectors, and
				// OnlyWithin18mm takes only centroid connectors.
				if (isCentroidConnection == TriStateBool.False || (isCentroidConnection == TriStateBool.True && !connector.IsCentroid) || (isCentroidConnection == TriStateBool.OnlyWithin18mm && connector.IsCentroid))
				{
					// Caches the last joint that matched, so later connectors of the same joint
					// skip the joint search and reuse `designatedMember`.
					if (connector.JointId == scabJointId)
					{
						include = true;
					}
					else
					{
						int jointId = connector.JointId;
						// Find scab joint, in the chosen member...
						foreach (Joint joint in _joints)
						{
							if (joint.Id == jointId)
							{
								if (joint.ContainsType(type))
								{
									string members;
									joint.FindAllMemberNames(out members);

									// The name is the text from the first occurrence of the prefix
									// up to the next colon. For example, "W3:T1:B2:" with prefix
									// "T" gives "T1". Without a following colon the joint is not
									// matched.
									int index = members.IndexOf(memberStartsWith, 0);
									if (index >= 0)
									{
										int indexOfColon = members.IndexOf(':', index);
										if (indexOfColon >= 0)
										{
											scabJointId = jointId;
											designatedMember = members.Substring(index, indexOfColon - index);
											include = true;
											break;
										}
									}
								}
							}
						}
					}
				}

				if (include)
				{
					result = true;
					connectionPoints.Add(connector.Position, designatedMember);
				}
			}
			return result;
		}

		/// <summary>
		/// True as soon as any stored scab connector, centroid included, belongs to the joint.
		/// </summary>
		public bool HasScabConnections(int jointId)
		{
			foreach (ScabConnection connector in _scabConnections)
			{
				if (connector.JointId == jointId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns `Vector2.Origin` when the joint has no scab connectors; the centroid entry takes
		/// part in the comparison.
		/// </summary>
		public Vector2 CalculateScabConnectionExtremity(int jointId, ExtremityType extremityType)
		{
			Vector2 result = Vector2.Origin;

			bool first = false;
			foreach (ScabConnection connector in _scabConnections)
			{
				if (connector.JointId == jointId)
				{
					if (!first)
					{
						// The first connector seeds the result with its FindExtremity value, and
						// later ones are compared by theirs.
						result = connector.FindExtremity(extremityType);
						first = true;
					}
					else
					{
						Vector2 position = connector.FindExtremity(extremityType);
						// Y grows downward, so Topmost keeps the smaller Y and Bottommost the
						// larger. Ties keep the earlier connector.
						switch (extremityType)
						{
							case ExtremityType.Leftmost:
								if (position.X < result.X)
								{
									result = position;
								}
								break;
							case ExtremityType.Rightmost:
								if (position.X > result.X)
								{
									result = position;
								}
								break;
							case ExtremityType.Topmost:
								if (position.Y < result.Y)
								{
									result = position;
								}
								break;
							case ExtremityType.Bottommost:
								if (position.Y > result.Y)
								{
									result = position;
								}
								break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The outputs are zeroed first, so a false result leaves empty defaults. Only the first
		/// joint with a matching id is examined, and it must be a scab joint.
		/// </summary>
		public bool TryFindJointScabData(int jointId, out Vector2Collection settingOutPoints, out int numberConnectorsInRow, out int numberOfRows, out double connectorSpacing, out double rowSpacing)
		{
			numberConnectorsInRow = 0;
			numberOfRows = 0;
			connectorSpacing = 0;
			rowSpacing = 0;
			settingOutPoints = new Vector2Collection();

			List<String> memberIds = new List<string>();

			foreach (Joint joint in _joints)
			{
				if (joint.Id == jointId)
				{
					if (joint.IsScabJoint)
					{
						joint.FindScabConnectionData(out numberConnectorsInRow, out numberOfRows, out connectorSpacing, out rowSpacing);

						Vector2Collection retTopPoints;
						// Top-chord mid points are appended before bottom-chord mid points.
						// `memberIds` is overwritten by the second call.
						FindJointPoints(CutMemberType.TopChord, JointType.Any, JointPoint.Mid, false, 0, null,
							MemberTerminationCheck.NoCheck, false, out retTopPoints, out memberIds);
						settingOutPoints.AddRange(retTopPoints);

						Vector2Collection retBotPoints;
						FindJointPoints(CutMemberType.BottomChord, JointType.Any, JointPoint.Mid, false, 0, null,
							MemberTerminationCheck.NoCheck, false, out retBotPoints, out memberIds);
						settingOutPoints.AddRange(retBotPoints);
						return true;
					}
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Non-centroid connectors come first in stored order, followed by the centroid (the last
		/// one seen) if any. The result is false when there are no non-centroid connectors, even if
		/// the list holds the centroid.
		/// </summary>
		public bool TryFindJointScabConnectors(int jointId, out List<ScabConnection> scabConnectors)
		{
			scabConnectors = new List<ScabConnection>();

			bool result = false;
			ScabConnection centroid = null;

			foreach (ScabConnection connector in _scabConnections)
			{
				if (connector.JointId == jointId)
				{
					if (connector.IsCentroid == false)
					{
						result = true;
						scabConnectors.Add(connector);
					}
					else
					{
						centroid = connector;
					}
				}
			}

			if (centroid != null)
			{
				scabConnectors.Add(centroid);
			}

			return result;
		}

		public void AddMomentConnection(IMomentConnection data, MomentConnectionColours sharedColours)
		{
			// The unflipped scale is handed to `MomentConnection`, which does its own conversion.
			Vector2 internalUnits = Units.CalculateScaleToInternalUnits(_options.OutputContext);
			MomentConnection connection = new MomentConnection(data, sharedColours, internalUnits);
			_momentConnections.Add(connection);
		}

		public void AddNailCluster(NailCluster cluster)
		{
			_nailClusters.Add(cluster);
		}

		public bool AddJoint(IJoint data)
		{
			Joint joint = new Joint();
			Vector2 internalUnits = Units.CalculateScaleToInternalUnits(_options.OutputContext);
			// Negates Y so joint centre and reference point match the downward-Y frame used by the
			// scab connectors.
			internalUnits.Y = -internalUnits.Y;

			List<string> ids = new List<string>(data.Descriptions);
			// `ends` is kept parallel to `ids` by index, so `MemberEnds` needs at least as many
			// entries as `Descriptions`.
			List<int> ends = new List<int>(data.MemberEnds);
			int count = data.Descriptions.Count;

			// Determine the layer of the members....
			int layer = 0;
			bool layerFound = false;
			// With several members, the layer is their shared `LayerId`. Any member on layer 0, or
			// two differing layers, forces layer 0: layers 1 and 1 give 1, while 1 and -1 give 0.
			// A single member leaves the layer at 0.
			if (count > 1)
			{
				foreach (Member member in _members)
				{
					if (ids.Contains(member.Id) == true)
					{
						if (member.LayerId == 0)
						{
							layer = 0;
							break;
						}
						if (layerFound == true)
						{
							if (layer != member.LayerId)
							{
								layer = 0;
								break;
							}
							continue;
						}
						layer = member.LayerId;
						layerFound = true;
					}
				}
			}

			for (int index = 0; index < ids.Count; index++)
			{
				string id = ids[index];

				bool found = false;
				bool incorrectLayer = false;

				// Ids are compared case-insensitively, and the first matching member decides. A
				// match on the wrong layer still counts as found, which stops the pretend-member
				// search and drops the id.
				foreach (Member member in _members)
				{
					// attempt to fetch an existing member that matches the keys
					if (String.Compare(member.Id, id, true) == 0)
					{
						if (member.LayerId == layer)
						{
							found = true;
							joint.AddPolygon(member);
						}
						else
						{
							found = true;
							incorrectLayer = true;
						}
						break;
					}
				}

				if (found == false)
				{
					// Pretend members are only tried when no real member has the id, and they are
					// not layer-checked.
					foreach (Member member in _pretendMembers)
					{
						// attempt to fetch an existing member that matches the keys
						if (String.Compare(member.Id, id, true) == 0)
						{
							found = true;
							joint.AddPolygon(member);
							break;
						}
					}
				}

				if (incorrectLayer || !found)
				{
					// Removes the unmatched id together with its end, then steps the index back so
					// the element that shifted into this slot is examined next.
					ids.RemoveAt(index);
					ends.RemoveAt(index);
					index--;
					count--;
				}
			}

			// Add bearing bounds
			Rectangle bearingBounds;
			if (_bearingPolygonMap.TryGetValue(data.Id, out bearingBounds))
			{
				joint.InitialiseBearingPolygon(bearingBounds);
			}

			// `count` now equals the number of ids kept, not the number described.
			joint.InitialiseData(data.Id, count, ids, ends, data.Centre * internalUnits);
			joint.ReferencePoint = data.ReferencePoint * internalUnits;
			joint.CalculateJointPoints(_apex, _lowerApex);
			// Inserting at the front makes the newest joint the first found by the id searches
			// over `_joints`.
			_joints.Insert(0, joint);

			return true;
		}

		public bool TryFindCeilingPoints(RoomHeightPoints selectionType, out Vector2Collection ceilingPoints)
		{
			ceilingPoints = new Vector2Collection();

			bool result = false;
			bool foundCeiling = false;
			double yTargetValue = 0;

			// Lowest keeps the smallest bottommost Y among ceiling members and Highest the
			// largest. Any other selection type leaves `foundCeiling` false, so every ceiling
			// member contributes both its line ends.
			if (selectionType == RoomHeightPoints.Lowest)
			{
				bool first = true;
				foreach (Member member in _members)
				{
					if (member.MemberType == CutMemberType.Ceiling || member.MemberType == CutMemberType.MonoCeiling)
					{
						foundCeiling = true;
						if (first)
						{
							yTargetValue = member.GetExtremity(ExtremityType.Bottommost, true).Y;
							first = false;
						}
						else
						{
							yTargetValue = System.Math.Min(yTargetValue, member.GetExtremity(ExtremityType.Bottommost, true).Y);
						}
					}
				}
			}
			else if (selectionType == RoomHeightPoints.Highest)
			{
				bool first = true;
				foreach (Member member in _members)
				{
					if (member.MemberType == CutMemberType.Ceiling || member.MemberType == CutMemberType.MonoCeiling)
					{
						foundCeiling = true;
						if (first)
						{
							yTargetValue = member.GetExtremity(ExtremityType.Bottommost, true).Y;
							first = false;
						}
						else
						{
							yTargetValue = System.Math.Max(yTargetValue, member.GetExtremity(ExtremityType.Bottommost, true).Y);
						}
					}
				}
			}

			foreach (Member member in _members)
			{
				if (member.MemberType == CutMemberType.Ceiling || member.MemberType == CutMemberType.MonoCeiling)
				{
					if (foundCeiling)
					{
						// Matching uses the Y of line end 0, within 0.5, rather than the
						// bottommost extremity used to set the target.
						if (Tolerance.IsNearEqual(member.FindLineEnd(0, true).Y, yTargetValue, .5))
						{
							ceilingPoints.Add(member.FindLineEnd(0, true));
							ceilingPoints.Add(member.FindLineEnd(1, true));
						}
					}
					else
					{
						ceilingPoints.Add(member.FindLineEnd(0, true));
						ceilingPoints.Add(member.FindLineEnd(1, true));
					}
					// True whenever a ceiling member exists, even if none matched the target and
					// the list stays empty.
					result = true;
				}
			}
			return result;
		}

		public bool TryFindFloorPoints(out Vector2Collection floorPoints)
		{
			floorPoints = new Vector2Collection();

			bool result = false;

			foreach (Member member in _members)
			{
				// Only floor members and vertical wall members contribute a point.
				if (member.MemberType == CutMemberType.Floor || (member.MemberType == CutMemberType.Wall && member.IsVertical(false)))
				{
					Vector2 mostBottomMost = member.GetExtremity(ExtremityType.Bottommost, true);

					// Takes the edge facing the apex: the right edge for members left of it, the
					// left edge once the right edge lies past `_apex.X`. The point uses that X
					// with the bottommost Y.
					Vector2 point = member.GetExtremity(ExtremityType.Rightmost, true);
					if (point.X > _apex.X)
					{
						point = member.GetExtremity(ExtremityType.Leftmost, true);
					}
					mostBottomMost.X = point.X;

					floorPoints.Add(mostBottomMost);
					result = true;
				}
			}
			return result;
		}

		public bool CalculatesWallHeights(FrameSide side, bool isLowest, out Vector2Collection wallHeights)
		{
			wallHeights = new Vector2Collection();

			List<Member> members;
			TryFindWallMembers(out members);

			foreach (Member member in members)
			{
				// On the left side a wall's right edge counts only if it lies left of the apex,
				// and on the right side the mirror rule applies. Any other side adds nothing.
				if (side == FrameSide.Left)
				{
					Vector2 vert = member.GetExtremity(ExtremityType.Rightmost, isLowest);
					if (vert.X < _apex.X)
						wallHeights.Add(vert);
				}
				else if (side == FrameSide.Right)
				{
					Vector2 vert = member.GetExtremity(ExtremityType.Leftmost, isLowest);
					if (vert.X > _apex.X)
						wallHeights.Add(vert);
				}
			}
			return (wallHeights.Count > 0);
		}

		public bool TryFindWallPoints(bool rightMost, out Vector2Collection wallPoints)
		{
			wallPoints = new Vector2Collection();

			bool result = false;

			List<Member> members;
			TryFindWallMembers(out members);

			if (members.Count > 0)
			{
				result = true;
				int max = members.Count - 1;
				// Walks the members in pairs, adding the outer edge of the first and the inner
				// edge of the second, each at mid-height. With 3 members only members 0 and 1 are
				// used, and member 2 is skipped.
				for (int index = 0; index < max; )
				{
					Member member = members[index];
					Vector2 vert;
					if (rightMost)
						vert = member.GetExtremity(ExtremityType.Rightmost, true);
					else
						vert = member.GetExtremity(ExtremityType.Leftmost, true);
					vert.Y = (member.GetExtremity(ExtremityType.Topmost, true).Y + member.GetExtremity(ExtremityType.Bottommost, true).Y) / 2;
					wallPoints.Add(vert);

					index++;
					if (index < members.Count)				// should never be relevant, but just badd some resiliance.
					{
						member = members[index];
						if (rightMost)
							vert = member.GetExtremity(ExtremityType.Leftmost, true);
						else
							vert = member.GetExtremity(ExtremityType.Rightmost, true);
						vert.Y = (member.GetExtremity(ExtremityType.Topmost, true).Y + member.GetExtremity(ExtremityType.Bottommost, true).Y) / 2;
						wallPoints.Add(vert);
					}
					index++;
				}
				// A single member gives a pair loop with no iterations, so it is handled here.
				if (members.Count == 1)
				{
					Member member = members[0];
					Vector2 vert;
					if (rightMost)
						vert = member.GetExtremity(ExtremityType.Rightmost, true);
					else
						vert = member.GetExtremity(ExtremityType.Leftmost, true);
					vert.Y = (member.GetExtremity(ExtremityType.Topmost, true).Y + member.GetExtremity(ExtremityType.Bottommost, true).Y) / 2;
					wallPoints.Add(vert);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds joint labels from the start and end joints of layer 1 or -1 chords, sorted by the
		/// X of each joint's start base point. `memberIds` stays parallel to `labels` and holds the
		/// member that first referenced each joint.
		/// </summary>
		public void FindScabJointLabels(DimensionOrientation dimensionOrientation, out List<Joint> labels, out List<string> memberIds)
		{
			labels = new List<Joint>();
			memberIds = new List<string>();
			foreach (Member member in _members)
			{
				if (member.LayerId == 1 || member.LayerId == -1)
				{
					bool include = false;
					// None and the position-reference orientations are treated as top;
					// orientations not listed include nothing.
					if (dimensionOrientation == DimensionOrientation.Top || dimensionOrientation == DimensionOrientation.None || dimensionOrientation == DimensionOrientation.TopOutside || dimensionOrientation == DimensionOrientation.PositionReference || dimensionOrientation == DimensionOrientation.PositionReferenceOutside)
					{
						if (member.MemberType == CutMemberType.TopChord)
						{
							include = true; ;
						}
					}
					else if (dimensionOrientation == DimensionOrientation.Bottom || dimensionOrientation == DimensionOrientation.BottomOutside)
					{
						if (member.MemberType == CutMemberType.BottomChord)
						{
							include = true; ;
						}
					}

					if (include)
					{
						for (int index = 0; index < 2; index++)
						{
							int jointId;
							if (index == 0)
							{
								jointId = member.StartJointId;
							}
							else if (index == 1)
							{
								jointId = member.EndJointId;
							}
							else
							{
								jointId = -1;
							}

							// Joint ids of 0 or below are ignored, and joints already labelled are
							// skipped.
							if (jointId > 0)
							{
								bool found = false;

								foreach (Joint foundJoint in labels)
								{
									if (foundJoint.Id == jointId)
									{
										found = true;
										break;
									}
								}

								if (!found)
								{
									Joint joint = null;
									foreach (Joint element in _joints)
									{
										if (element.Id == jointId)
										{
											found = true;
											joint = element;
											break;
										}
									}

									if (found)
									{
										bool set = false;
										Vector2 point = joint.FindBasePoint(JointPoint.Start);
										for (int index2 = 0; index2 < labels.Count; index2++)
										{
											// Inserts before the first label with a greater X, so
											// a joint with an equal X goes after the existing
											// ones.
											if (labels[index2].FindBasePoint(JointPoint.Start).X > point.X)
											{
												set = true;
												labels.Insert(index2, joint);
												memberIds.Insert(index2, member.Id);
												break;
											}
										}
										if (!set)
										{
											labels.Add(joint);
											memberIds.Add(member.Id);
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
}
