using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;

namespace Daldaren.Shared
{
	[Serializable]
	public class AtticTrussReaction: IPersist, ISerializable
	{
		#region Private Attributes

		private bool _validAttic;
		private float _atticFloorHeight;
		private float _atticFloorBase;
		private float _atticFloorDeckingThickness;
		private float _atticCeilingHeight;

		private FPoint _leftWallFdn;
		private FPoint _rightWallFdn;
		private FPoint _leftWallBot;
		private FPoint _rightWallBot;
		private FPoint _leftWallFloor;
		private FPoint _rightWallFloor;
		private FPoint _leftWallTop;
		private FPoint _rightWallTop;

		private bool _showCollarTie;
		private FPoint _leftCollarTie;
		private FPoint _rightCollarTie;
		private FPoint _apexCollarTie;
		private FPoint _leftCollarTieBase;
		private FPoint _rightCollarTieBase;

		private FPoint[] _atticHole;
		#endregion

		#region Public Attributes
		public bool ValidAttic { get { return _validAttic; } }
		public float AtticFloorHeight { get { return _atticFloorHeight; } }
		public float AtticFloorBase { get { return _atticFloorBase; } }
		public float AtticFloorDeckingThickness { get { return _atticFloorDeckingThickness; } }
		public float AtticCeilingHeight { get { return _atticCeilingHeight; } }

		public FPoint LeftWallFoundation { get { return _leftWallFdn; } }
		public FPoint RightWallFoundation { get { return _rightWallFdn; } }
		public FPoint LeftWallBottom { get { return _leftWallBot; } }
		public FPoint RightWallBottom { get { return _rightWallBot; } }
		public FPoint LeftWallFloor { get { return _leftWallFloor; } }
		public FPoint RightWallFloor { get { return _rightWallFloor; } }
		public FPoint LeftWallTop { get { return _leftWallTop; } }
		public FPoint RightWallTop { get { return _rightWallTop; } }

		public bool ShowCollarTie { get { return _showCollarTie; } }
		public FPoint LeftCollarTie { get { return _leftCollarTie; } }
		public FPoint RightCollarTie { get { return _rightCollarTie; } }
		public FPoint ApexCollarTie { get { return _apexCollarTie; } }
		public FPoint LeftCollarTieBase { get { return _leftCollarTieBase; } }
		public FPoint RightCollarTieBase { get { return _rightCollarTieBase; } }

		public FPoint[] AtticHole { get { return _atticHole; } }
		#endregion

		#region Construction
		/// <summary>
		/// This builds the attic room polygon from the profile. It writes corrected values back
		/// into atticProperties, such as pitches, offsets, width, wall heights and the collar tie
		/// method, so the caller's settings can change.
		/// </summary>
		public AtticTrussReaction(AtticTrussProfile profile, DisplayProperties.AtticProperties atticProperties)
		{
			_validAttic = true;

			// Sloped walls need the collar tie measured up from room height, so SlopeToRoomHeight
			// is switched to SlopeFromRoomHeight before anything else reads it.
			if ((atticProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight) &&
				atticProperties.SlopeWalls)
			{
				atticProperties.CollarTieHeight = DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeFromRoomHeight;
			}

			// the raw reference line for the top and bottom of the profile
			FPoint[] bPoints = profile.BottomChordProfile.OutsideLine.Points;
			FPoint[] bInside = profile.BottomChordProfile.InsideLine.Points;
			List<FPoint> tInside = new List<FPoint>(profile.TopChordProfile.InsideLine.Points);
			// The valley is set 1 unit below the lower end of the bottom chord inside line.
			// Closing the top line down to this level ensures that any horizontal line between the
			// floor and the chord crosses the top line on both sides.
			float valley = Math.Min(bInside[0].Y, bInside[bInside.Length - 1].Y) - 1.0f;

			// the raw reference line for the top of the profile
			if (tInside[0].Y > valley)
			{
				tInside.Insert(0, new FPoint(tInside[0].X, valley));
			}
			int l = tInside.Count - 1;
			if (tInside[l].Y > valley)
			{
				tInside.Add(new FPoint(tInside[l].X, valley));
			}
			FPoint[] tPoints = tInside.ToArray();


			// set the left and right wall topless and base references
			_atticFloorHeight = profile.BottomReference + atticProperties.ElevationOffset;
			// The floor base starts at the raw elevation. Only the stacked-chord cases raise it,
			// and then only by the lower chord.
			_atticFloorBase = _atticFloorHeight;
			switch (atticProperties.FloorMemberType)
			{
				case AtticInfo.FloorMember.FlooringPanel:
					_atticFloorHeight += atticProperties.FloorDepth;
					break;

				case AtticInfo.FloorMember.BottomChord:
					float bottomChordHeight = GetChordDepth(atticProperties.BottomChordSelection);
					_atticFloorHeight += bottomChordHeight;
					break;

				case AtticInfo.FloorMember.AtticChord:
					float atticChordDepth = GetChordDepth(atticProperties.AtticBottomChordSelection);
					_atticFloorHeight += atticChordDepth;
					break;

				case AtticInfo.FloorMember.BottomAndAtticChords:
				case AtticInfo.FloorMember.BottomAndAtticChordsNotched:
					float botChordHeight = GetChordDepth(atticProperties.BottomChordSelection);
					float atcChordHeight = GetChordDepth(atticProperties.AtticBottomChordSelection);
					_atticFloorHeight += botChordHeight + atcChordHeight;
					_atticFloorBase += botChordHeight;
					break;
			}
			_atticFloorDeckingThickness = atticProperties.FloorDeckingSelection.MaterialSelection.SelectedInventoryMaterial.ActualDepth;
			// Decking thickness is added for every floor member type, including when no case above
			// matches.
			_atticFloorHeight += _atticFloorDeckingThickness;
			// The ceiling sits a room height of atticProperties.Height above the finished floor.
			// The collar tie base line is placed at this level.
			_atticCeilingHeight = _atticFloorHeight + atticProperties.Height;

			// if the collar tie is to exist, then compute it
			int llci, rlci;
			bool validLeft, validRight;
			_showCollarTie = ComputeCollarTie(
				atticProperties.LeftCollarTiePitch,
				atticProperties.RightCollarTiePitch,
				tPoints,
				_atticCeilingHeight,
				atticProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight,
				out _leftCollarTieBase,
				out _rightCollarTieBase,
				out _leftCollarTie,
				out llci,
				out _rightCollarTie,
				out rlci,
				out _apexCollarTie,
				out validLeft,
				out validRight);
			// If either pitch is rejected, both pitches are cleared and the tie falls back to a
			// flat line at ceiling height with no apex.
			if (!validLeft || !validRight)
			{
				atticProperties.LeftCollarTiePitch = 0.0f;
				atticProperties.RightCollarTiePitch = 0.0f;
				_leftCollarTie = _leftCollarTieBase;
				_rightCollarTie = _rightCollarTieBase;
				validLeft = false;
				validRight = false;
				_apexCollarTie = null;
			}

			// if the the walls are the adjustment, then compute a wall height otherwise compute an offset
			int leftWallTopIndex, rightWallTopIndex;
			if (atticProperties.WidthMethodType == DisplayProperties.AtticProperties.WidthMethod.WallHeight)
			{
				// cannot slope walls if this method is used
				if (atticProperties.SlopeWalls)
				{
					// Wall-height mode fixes the vertical walls, so sloped walls are switched off
					// here.
					atticProperties.SlopeWalls = false;
				}
				ComputeReactionWallHeight(profile, atticProperties, bPoints, bInside, tPoints, out leftWallTopIndex, out rightWallTopIndex);
			}
			else // WallOffset
			{
				ComputeReactionWallOffset(profile, atticProperties, bPoints, bInside, tPoints, out leftWallTopIndex, out rightWallTopIndex);
			}

			// if collar tie present and the left and right wall tops are outside the collar tie then adjust
			if (_showCollarTie)
			{
				// The wall top is horizontally outside the collar tie on at least one side, so the
				// tie has to be brought back to the walls.
				if ((_leftCollarTie.X < _leftWallTop.X) ||
					(_rightWallTop.X < _rightCollarTie.X))
				{
					// if there is a collar tie pitch then if wall heights then collar tie pitch must go to zero
					if ((atticProperties.LeftCollarTiePitch > 0.0f) || (atticProperties.RightCollarTiePitch > 0.0f))
					{
						if (atticProperties.WidthMethodType == DisplayProperties.AtticProperties.WidthMethod.WallHeight)
						{
							atticProperties.LeftCollarTiePitch = 0.0f;
							atticProperties.RightCollarTiePitch = 0.0f;

							if (_leftCollarTie.X < _leftWallTop.X)
							{
								_leftCollarTie = _leftWallTop;
							}

							if (_rightWallTop.X < _rightCollarTie.X)
							{
								_rightCollarTie = _rightWallTop;
							}
							_apexCollarTie = null;
						}
						else // WallOffset
						{
							// link the offsets if one side collar tie pitch is zero
							if (atticProperties.CollarTieHeight != DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight)
							{
								// A negative offset means the wall stands inside the tie. That
								// side then takes the other side's pitch so that both sides stay
								// linked.
								if ((atticProperties.LeftOffsetFromCollarTie < 0.0f) && (atticProperties.LeftCollarTiePitch <= 0.0f))
								{
									atticProperties.LeftCollarTiePitch = atticProperties.RightCollarTiePitch;
								}

								if ((atticProperties.RightOffsetFromCollarTie < 0.0f) && (atticProperties.RightCollarTiePitch <= 0.0f))
								{
									atticProperties.RightCollarTiePitch = atticProperties.LeftCollarTiePitch;
								}
							}

							// adjust the collar tie
							if (!UpdateCollarTie(
								atticProperties.LeftOffsetFromCollarTie,
								atticProperties.RightOffsetFromCollarTie,
								atticProperties.LeftCollarTiePitch,
								atticProperties.RightCollarTiePitch,
								tPoints,
								_atticCeilingHeight,
								_atticFloorBase,
								atticProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight,
								_leftCollarTieBase,
								_rightCollarTieBase,
								ref _leftWallTop,
								ref _rightWallTop,
								ref _leftCollarTie,
								ref _rightCollarTie,
								ref _apexCollarTie))
							{
								// If the tie cannot be rebuilt, the code falls back to a flat tie
								// clipped to the wall tops.
								atticProperties.CollarTieHeight = DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight;
								atticProperties.LeftCollarTiePitch = 0.0f;
								atticProperties.RightCollarTiePitch = 0.0f;
								if (_leftCollarTie.X < _leftWallTop.X)
								{
									_leftCollarTie = _leftWallTop;
								}

								if (_rightWallTop.X < _rightCollarTie.X)
								{
									_rightCollarTie = _rightWallTop;
								}
								_apexCollarTie = null;
							}
						}					
					}
				}
			}

			// edge condition if collar tie height is slope to room height and collar tie is below wall top
			if (atticProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight)
			{
				// Where the pitched tie extends past a wall, it is cut at the wall's X and the
				// wall top is moved onto the tie line.
				if (_apexCollarTie != null)
				{
					if (_rightCollarTie.X > _rightWallTop.X)
					{
						float y = VerticalLineIntersect(_apexCollarTie, _rightCollarTie, _rightWallTop.X);
						_rightCollarTie = new FPoint(_rightWallTop.X, y);
						_rightWallTop = _rightCollarTie;
					}

					if (_leftCollarTie.X < _leftWallTop.X)
					{
						float y = VerticalLineIntersect(_apexCollarTie, _leftCollarTie, _leftWallTop.X);
						_leftCollarTie = new FPoint(_leftWallTop.X, y);
						_leftWallTop = _leftCollarTie;
					}
				}
				else if (atticProperties.LeftCollarTiePitch > 0.0f)
				{
					if (_leftCollarTie.X < _leftWallTop.X)
					{
						float y = VerticalLineIntersect(_rightCollarTie, _leftCollarTie, _leftWallTop.X);

						// since in slope to room height mode, cannot let collar tie get lower than bottom wall level
						if (y > _leftWallFloor.Y)
						{
							_leftCollarTie = new FPoint(_leftWallTop.X, y);
							_leftWallTop = _leftCollarTie;
						}
						else
						{
							atticProperties.CollarTieHeight = DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight;
							atticProperties.LeftCollarTiePitch = 0.0f;
							_leftCollarTie = _leftCollarTieBase;
							if (_leftCollarTie.X < _leftWallTop.X)
							{
								_leftCollarTie = _leftWallTop;
							}
						}
					}
				}
				else if (atticProperties.RightCollarTiePitch > 0.0f)
				{
					if (_rightCollarTie.X > _rightWallTop.X)
					{
						float y = VerticalLineIntersect(_leftCollarTie, _rightCollarTie, _rightWallTop.X);

						// since in slope to room height mode, cannot let collar tie get lower than bottom wall level
						if (y > _rightWallFloor.Y)
						{
							_rightCollarTie = new FPoint(_rightWallTop.X, y);
							_rightWallTop = _rightCollarTie;
						}
						else
						{
							atticProperties.CollarTieHeight = DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight;
							atticProperties.RightCollarTiePitch = 0.0f;
							_rightCollarTie = _rightCollarTieBase;
							if (_rightCollarTie.X > _rightWallTop.X)
							{
								_rightCollarTie = _rightWallTop;
							}
						}
					}
				}
			}


			// determine all the points of the polygon that is first removed from the bottom reference...
			List<FPoint> points = new List<FPoint>();

			// the bottom left to left wall top
			points.Add(_leftWallFloor);
			// The polygon runs clockwise from the left floor up the left wall. It follows the top
			// chord between index ranges and then comes down the right wall. Each index range is
			// exclusive at its end.
			points.Add(_leftWallTop);

			// the collar tie if it exists
			if (_showCollarTie)
			{
				// the top of the left wall to the collar tie
				if (_leftWallTop.X < _leftCollarTie.X)
				{
					// The top chord points between the wall top and the tie are added only while
					// the wall stands inside the tie.
					points.AddRange(GetPointOutline(leftWallTopIndex, llci, tPoints));
					points.Add(_leftCollarTie);
				}

				// if there is an apex 
				if (_apexCollarTie != null)
				{
					points.Add(_apexCollarTie);
				}

				// the collar tie to the right wall top and onto the bottom chord
				if (_rightCollarTie.X < _rightWallTop.X)
				{
					points.Add(_rightCollarTie);
					points.AddRange(GetPointOutline(rlci, rightWallTopIndex, tPoints));
				}
			}
			else // walls to bottom chord
			{
				points.AddRange(GetPointOutline(leftWallTopIndex, rightWallTopIndex, tPoints));
			}

			// the right wall top to bottom right
			points.Add(_rightWallTop);
			points.Add(_rightWallFloor);

			// save the attic reaction polygon
			_atticHole = points.ToArray();
		}
		#endregion

		#region Operations
		/// <summary>
		/// This derives the wall positions from the user's wall heights. Heights are capped by the
		/// top chord peak and the ceiling, and the width and offsets are then back-computed.
		/// </summary>
		private void ComputeReactionWallHeight(AtticTrussProfile profile, DisplayProperties.AtticProperties atticProperties, FPoint[] fdnPoints, FPoint[] botPoints, FPoint[] topPoints, out int leftWallTopIndex, out int rightWallTopIndex)
		{ 
			// to fit into references, atticProperties wall heights get adjusted to max height
			// determine the distance from the a zero reference to the top chord elevations
			float maxHeight = Single.MinValue;
			foreach (FPoint point in topPoints)
			{
				maxHeight = Math.Max(maxHeight, point.Y);
			}
			// maxHeight becomes the available height above the finished floor, taken from the
			// highest top chord point.
			maxHeight -= _atticFloorHeight;

			// test for user input larger than the available space
			if (atticProperties.LeftWallHeight > maxHeight)
			{
				atticProperties.LeftWallHeight = maxHeight;
			}
			if (atticProperties.RightWallHeight > maxHeight)
			{
				atticProperties.RightWallHeight = maxHeight;
			}

			// find the wall top heights relative to user inputs
			float LThgt = _atticFloorHeight + atticProperties.LeftWallHeight;
			float RThgt = _atticFloorHeight + atticProperties.RightWallHeight;

			// test for wall height larger than the space available...
			if (LThgt > _atticCeilingHeight) { LThgt = _atticCeilingHeight; }
			if (RThgt > _atticCeilingHeight) { RThgt = _atticCeilingHeight; }

			// compute horizontal line intersections
			leftWallTopIndex = 0;
			rightWallTopIndex = 0;
			float xLeft, xRight, xOther;
			int iOther;
			// The left wall takes the first crossing from the left, and the right wall takes the
			// last crossing from the right. If there is no crossing, the attic is marked invalid
			// and the walls are left unset.
			if (!IntersectHorizontalLine(LThgt, topPoints, out xLeft, out leftWallTopIndex, out xOther, out iOther))
			{
				_validAttic = false;
				return;
			}
			_leftWallTop = new FPoint(xLeft, LThgt);
			if (!IntersectHorizontalLine(RThgt, topPoints, out xOther, out iOther, out xRight, out rightWallTopIndex))
			{
				_validAttic = false;
				return;
			}
			_rightWallTop = new FPoint(xRight, RThgt);
			
			// compute the offsets from collar tie
			if (_showCollarTie)
			{
				// The offsets are positive when the wall top sits outside the tie base.
				atticProperties.LeftOffsetFromCollarTie = _leftCollarTieBase.X - _leftWallTop.X;
				atticProperties.RightOffsetFromCollarTie = _rightWallTop.X - _rightCollarTieBase.X;
			}

			// find the floor elevations
			_leftWallFloor = new FPoint(xLeft, _atticFloorHeight);
			_rightWallFloor = new FPoint(xRight, _atticFloorHeight);

			// find the fdn base elevations
			int dummy;
			float llHgt = IntersectVerticalLine(xLeft, fdnPoints, out dummy);
			_leftWallFdn = new FPoint(xLeft, llHgt);
			float rlHgt = IntersectVerticalLine(xRight, fdnPoints, out dummy);
			_rightWallFdn = new FPoint(xRight, rlHgt);

			// find the bot elevations
			float leftHgt = IntersectVerticalLine(xLeft, botPoints, out dummy);
			_leftWallBot = new FPoint(xLeft, leftHgt);
			float rightHgt = IntersectVerticalLine(xRight, botPoints, out dummy);
			_rightWallBot = new FPoint(xRight, rightHgt);

			// fixup the width property
			atticProperties.Width = Math.Abs(xRight - xLeft);
			atticProperties.LeftWallOffset = Math.Abs(xLeft - profile.LeftWallReference);
			atticProperties.RightWallOffset = Math.Abs(profile.RightWallReference - xRight);
		}

		/// <summary>
		/// This derives the wall positions from the room width or the wall offsets, measured inward
		/// from the profile wall references. The wall heights then come from the top chord.
		/// </summary>
		private void ComputeReactionWallOffset(AtticTrussProfile profile, DisplayProperties.AtticProperties atticProperties, FPoint[] fdnPoints, FPoint[] botPoints, FPoint[] topPoints, out int leftWallTopIndex, out int rightWallTopIndex)
		{
			// initalize the start and endpoints of the outside reference to zero width
			float xLeft = profile.LeftWallReference;
			float xRight = profile.RightWallReference;
			float xILeft = 0.0f;
			float LFlo = _atticFloorHeight;
			float xIRight = 0.0f;
			float RFlo = _atticFloorHeight;

			// fill in the offset values both ways
			switch (atticProperties.WidthMethodType)
			{
				case DisplayProperties.AtticProperties.WidthMethod.RoomWidth:
					DisplayProperties.MeasureAtticFrom from = atticProperties.MeasureFrom;
					DisplayProperties.MeasureAtticTo to = atticProperties.MeasureTo;
					float location = atticProperties.RoomLocation;
					float width = atticProperties.Width;
					float outside = Math.Abs(xRight - xLeft);
					float leftWallOffset = xLeft;
					float rightWallOffset = xRight;
					if (from == DisplayProperties.MeasureAtticFrom.LeftWall)
					{
						if (to == DisplayProperties.MeasureAtticTo.LeftWall)
						{
							leftWallOffset = location;
							// Across all measure combinations, leftWallOffset + width +
							// rightWallOffset equals the outside width. For example, outside 30,
							// width 12 and location 6 give offsets of 6 and 12.
							rightWallOffset = outside - leftWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
						else if (to == DisplayProperties.MeasureAtticTo.Centerline)
						{
							// Measuring to the centerline puts the room's middle at the location
							// value.
							leftWallOffset = location - width / 2;
							rightWallOffset = outside - leftWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
						else // RightWall
						{
							leftWallOffset = location - width;
							rightWallOffset = outside - leftWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
					}
					else // RightWall
					{
						if (to == DisplayProperties.MeasureAtticTo.LeftWall)
						{
							rightWallOffset = location - width;
							leftWallOffset = outside - rightWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
						else if (to == DisplayProperties.MeasureAtticTo.Centerline)
						{
							rightWallOffset = location - width / 2;
							leftWallOffset = outside - rightWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
						else // RightWall
						{
							rightWallOffset = location;
							leftWallOffset = outside - rightWallOffset - width;
							xILeft = leftWallOffset + xLeft;
							xIRight = xRight - rightWallOffset;
						}
					}
					atticProperties.LeftWallOffset = leftWallOffset;
					atticProperties.RightWallOffset = rightWallOffset;
					break;

				case DisplayProperties.AtticProperties.WidthMethod.WallOffset:
					xILeft = xLeft + atticProperties.LeftWallOffset;
					xIRight = xRight - atticProperties.RightWallOffset;

					// ensure that the offsets are good
					float diffWidth = (xIRight - xILeft) / 2.0f;
					if (diffWidth < 0.0f)
					{
						xILeft += diffWidth;
						xIRight -= diffWidth;
					}

					// update the profile width
					atticProperties.Width = Math.Abs(xIRight - xILeft);
					break;
			}

			// determine the left and right wall height and top points
			_leftWallFloor = new FPoint(xILeft, LFlo);
			_rightWallFloor = new FPoint(xIRight, RFlo);

			// test to see if the collar tie needs to be adjusted from where user wanted
			float xLeftWallTop = xILeft;
			if (_showCollarTie)
			{
				// Sloped walls lean from the floor point up to a top placed offset from the tie
				// base. The offset is clamped so the top never goes outside the floor point.
				if (atticProperties.SlopeWalls && _showCollarTie)
				{
					if (atticProperties.LeftOffsetFromCollarTie < 0.0f)
					{
						atticProperties.LeftOffsetFromCollarTie = 0.0f;
					}
					xLeftWallTop = _leftCollarTieBase.X - atticProperties.LeftOffsetFromCollarTie;
					if (xLeftWallTop < xILeft)
					{
						xLeftWallTop = xILeft;
						atticProperties.LeftOffsetFromCollarTie = _leftCollarTieBase.X - xLeftWallTop;
					}
				}
				else
				{
					atticProperties.LeftOffsetFromCollarTie = _leftCollarTieBase.X - xLeftWallTop;
				}
			}

			// find the left wall distance above bottom chord
			float lTop = IntersectVerticalLine(xLeftWallTop, topPoints, out leftWallTopIndex);

			// check to see if the height has exceeded the ceiling height
			if (lTop > _atticCeilingHeight)
			{
				lTop = _atticCeilingHeight;
				// just continue on the the collar tie may be too deep
			}
			_leftWallTop = new FPoint(xLeftWallTop, lTop);


			// test to see if the collar tie needs to be adjusted from where user wanted
			float xRightWallTop = xIRight;
			if (_showCollarTie)
			{
				if (atticProperties.SlopeWalls)
				{
					if (atticProperties.RightOffsetFromCollarTie < 0.0f)
					{
						atticProperties.RightOffsetFromCollarTie = 0.0f;
					}
					xRightWallTop = _rightCollarTieBase.X + atticProperties.RightOffsetFromCollarTie;
					if (xRightWallTop > xIRight)
					{
						xRightWallTop = xIRight;
						atticProperties.RightOffsetFromCollarTie = xRightWallTop - _rightCollarTieBase.X;
					}
				}
				else
				{
					atticProperties.RightOffsetFromCollarTie = xRightWallTop - _rightCollarTieBase.X;
				}
			}

			// find the right wall distance above bottom chord
			float rTop = IntersectVerticalLine(xRightWallTop, topPoints, out rightWallTopIndex);

			// check to see if the height has exceeded the ceiling height
			if (rTop > _atticCeilingHeight)
			{
				rTop = _atticCeilingHeight;
				// just continue on the the collar tie may be too deep
			}
			_rightWallTop = new FPoint(xRightWallTop, rTop);


			// determin the wall heights and set the hole region - use original reference
			atticProperties.LeftWallHeight = lTop - LFlo;
			atticProperties.RightWallHeight = rTop - RFlo;

			// find the bottom points
			int dummy;
			FPoint point;
			if (atticProperties.SlopeWalls && _showCollarTie)
			{
				// find the intersect of the slanted wall with the fdn and set point
				LineEq left = new LineEq(_leftWallTop, _leftWallFloor);
				// The sloped wall line is extended down until it crosses the lower chord lines. If
				// there is no crossing, the floor point is used.
				if (FindPointForward(left, fdnPoints, 0, out point, out dummy))
				{
					_leftWallFdn = point;
				}
				else
				{
					_leftWallFdn = _leftWallFloor;
				}

				// find the intersect of the slanted wall with the bottom and set point
				if (FindPointForward(left, botPoints, 0, out point, out dummy))
				{
					_leftWallBot = point;
				}
				else
				{
					_leftWallBot = _leftWallFloor;
				}
			}
			else
			{
				// find the left wall base distance above foundation
				float lhgt = xILeft;
				float llow = IntersectVerticalLine(lhgt, fdnPoints, out dummy);
				_leftWallFdn = new FPoint(lhgt, llow);

				// find the left wall base distance above bottom
				float vhgt = xILeft;
				float vlow = IntersectVerticalLine(vhgt, botPoints, out dummy);
				_leftWallBot = new FPoint(vhgt, vlow);
			}

			// determine the cutout points
			if (atticProperties.SlopeWalls && _showCollarTie)
			{
				// find the intersect of the slanted wall with the fdn and set point
				LineEq right = new LineEq(_rightWallTop, _rightWallFloor);
				if (FindPointForward(right, fdnPoints, 0, out point, out dummy))
				{
					_rightWallFdn = point;
				}
				else
				{
					_rightWallFdn = _rightWallFloor;
				}

				// find the intersect of the slanted wall with the bottom and set point
				if (FindPointForward(right, botPoints, 0, out point, out dummy))
				{
					_rightWallBot = point;
					// The sloped right wall is finished here, so the vertical-wall code below is
					// skipped.
					return;
				}
				
				_rightWallBot = _rightWallFloor;
				return;
			}

			// find the right wall base distance above foundation
			float rhgt = xIRight;
			float rlow = IntersectVerticalLine(rhgt, fdnPoints, out dummy);
			_rightWallFdn = new FPoint(rhgt, rlow);

			// find the right wall base distance above bottom
			float bhgt = xIRight;
			float blow = IntersectVerticalLine(bhgt, botPoints, out dummy);
			_rightWallBot = new FPoint(bhgt, blow);
		}

		/// <summary>
		/// This finds the flat tie line at ceiling height. Pitches must fall in [0, pi/2) radians.
		/// A return of false means the ceiling line misses the top chord, and all points are then
		/// null.
		/// </summary>
		private static bool ComputeCollarTie(float pitchLeft, float pitchRight, FPoint[] topPoints, float atticCeilingHeight, bool slopeToHeight, out FPoint leftCollarTieBase, out FPoint rightCollarTieBase, out FPoint leftCollarTie, out int leftCollarTieIndex, out FPoint rightCollarTie, out int rightCollarTieIndex, out FPoint apex, out bool validPitchLeft, out bool validPitchRight)
		{
			// set defaults
			leftCollarTieBase = null;
			rightCollarTieBase = null;
			leftCollarTie = null;
			leftCollarTieIndex = 0;
			rightCollarTie = null;
			rightCollarTieIndex = 0;
			apex = null;

			// are the pitches valid?
			validPitchLeft = (pitchLeft >= 0.0f) & (pitchLeft < (Math.PI / 2.0));
			validPitchRight = (pitchRight >= 0.0f) & (pitchRight < (Math.PI / 2.0));

			// find the base collar tie line
			float ly = atticCeilingHeight;
			float ry = atticCeilingHeight;
			float lx, rx;
			if (!IntersectHorizontalLine(ly, topPoints, out lx, out leftCollarTieIndex, out rx, out rightCollarTieIndex))
			{
				return false;
			}
			leftCollarTieBase = new FPoint(lx, ly);
			rightCollarTieBase = new FPoint(rx, ry);
			leftCollarTie = leftCollarTieBase;
			rightCollarTie = rightCollarTieBase;

			// if only valid pitches 
			if (!validPitchLeft || !validPitchRight)
			{
				return true;
			}

			// both pitches > 0
			if (pitchLeft > 0)
			{
				// intersect left up and right up from base line or at top chord
				if (pitchRight > 0)
				{
					if (slopeToHeight)
					{
						FPoint point, rightP;
						int index, dummyR;
						if (IntersectApex(ly, topPoints, pitchLeft, pitchRight, out apex, out point, out index, out rightP, out dummyR))
						{
							leftCollarTie = point;
							rightCollarTie = rightP;
							leftCollarTieIndex = index;
							rightCollarTieIndex = dummyR;
						}
						else
						{
							validPitchLeft = false;
							validPitchRight = false;
						}
					}
					else
					{
						FPoint fromLeft, fromRight, backLeft, backRight;
						int fromLeftIndex, fromRightIndex, backLeftIndex, backRightIndex;
						validPitchLeft = IntersectForward(ly, pitchLeft, topPoints, out fromLeft, out fromLeftIndex, out backRight, out backRightIndex);
						validPitchRight = IntersectBackward(ry, -pitchRight, topPoints, out backLeft, out fromRightIndex, out fromRight, out backLeftIndex);
						if (!validPitchLeft || !validPitchRight)
						{
							if (validPitchLeft)
							{
								leftCollarTie = fromLeft;
								rightCollarTie = backRight;
								leftCollarTieIndex = fromLeftIndex;
								rightCollarTieIndex = backRightIndex;
							}
							else if (validPitchRight)
							{
								leftCollarTie = backLeft;
								rightCollarTie = fromRight;
								leftCollarTieIndex = fromRightIndex;
								rightCollarTieIndex = backLeftIndex;
							}
						}
						else
						{
							// compute the crown height
							double im = rx - lx;
							double slopeLeftM = Math.Tan(pitchLeft);
							double slopeRightM = Math.Tan(pitchRight);
							// Two lines rising from the ends of a base of width im, at slopes a
							// and b, meet at height im*a*b/(a+b). For example, im = 10 with both
							// slopes at 1 gives a crown of 5, centred 5 in from each end.
							double crownHgt = (im) * slopeLeftM * slopeRightM /
								(slopeLeftM + slopeRightM);

							// compute the horizontal distance from the left wall to ridge
							double xOffLeft = crownHgt / slopeLeftM;

							// compute the horizontal distance from the right wall to ridge
							double xOffRight = crownHgt / slopeRightM;

							// compute the ridge elevation
							float ridgeHgt = (float)(ly + crownHgt);

							// compute the ridge horizontal distance
							float ridgeX = (float)((rx - xOffRight + (lx + xOffLeft)) / 2);
							apex = new FPoint(ridgeX, ridgeHgt);
						}
					}
				}

				// intersect up from base line and backwards at slope from right
				else 
				{
					if (slopeToHeight)
                    {
						FPoint fromLeft, backLeft;
						int fromLeftIndex, backLeftIndex;

						// In slope-to-height mode with only the left pitched, the pitched line is
						// cast back from the right base point.
						if (IntersectBackward(ry, pitchLeft, topPoints, out backLeft, out backLeftIndex, out fromLeft, out fromLeftIndex))
						{
							leftCollarTie = backLeft;
							rightCollarTie = fromLeft;
							leftCollarTieIndex = backLeftIndex;
							rightCollarTieIndex = fromLeftIndex;
						}
						else
						{
							validPitchLeft = false;
						}
					}
					else
					{
						FPoint fromLeft, backRight;
						int fromLeftIndex, backRightIndex;

						if (IntersectForward(ly, pitchLeft, topPoints, out fromLeft, out fromLeftIndex, out backRight, out backRightIndex))
						{
							leftCollarTie = fromLeft;
							rightCollarTie = backRight;
							leftCollarTieIndex = fromLeftIndex;
							rightCollarTieIndex = backRightIndex;
						}
						else
						{
							validPitchLeft = false;
						}
					}
				}
			}

			// pitch left == 0
			else 
			{
				// intersect up from base line and backwards at slope from right
				if (pitchRight > 0)
				{
					if (slopeToHeight)
					{
						FPoint fromLeft, fromRight;
						int fromLeftIndex, fromRightIndex;

						if (IntersectForward(ly, -pitchRight, topPoints, out fromLeft, out fromLeftIndex, out fromRight, out fromRightIndex))
						{
							leftCollarTie = fromLeft;
							rightCollarTie = fromRight;
							leftCollarTieIndex = fromLeftIndex;
							rightCollarTieIndex = fromRightIndex;
						}
						else
						{
							validPitchRight = false;
						}
					}
					else
					{
						FPoint backLeft, backRight;
						int backLeftIndex, backRightIndex;

						if (IntersectBackward(ry, -pitchRight, topPoints, out backLeft, out backLeftIndex, out backRight, out backRightIndex))
						{
							leftCollarTie = backLeft;
							rightCollarTie = backRight;
							leftCollarTieIndex = backLeftIndex;
							rightCollarTieIndex = backRightIndex;
						}
						else
						{
							validPitchRight = false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// This rebuilds the collar tie after the walls have moved. It returns false when a pitched
		/// line no longer meets the top chord. Apex is written only when both pitches are above
		/// zero.
		/// </summary>
		private static bool UpdateCollarTie(
			float leftCollarTieOffset, float rightCollarTieOffset, 
			float pitchLeft, float pitchRight, 
			FPoint[] topPoints, float atticCeilingHeight, float atticFloorBase,
			bool slopeToHeight,
			FPoint leftCollarTieBase, FPoint rightCollarTieBase,
			ref FPoint leftWallTop, ref FPoint rightWallTop,
			ref FPoint leftCollarTie, ref FPoint rightCollarTie,
			ref FPoint apex)
		{
			bool valid = true;

			// if slope to height then collar tie is base line and device the slope off of it
			if (slopeToHeight)
			{
				FPoint p0, p1, ci;
				int i, ii;
				float x0;

				// if left pitch then use fixed right wall top and compute left intersection
				if (pitchLeft > 0)
				{
					if (pitchRight <= 0 && rightWallTop.X < rightCollarTie.X)
					{
						rightCollarTie = rightWallTop;
						if (FindPointForward(atticCeilingHeight, topPoints, out x0, out i, out p0, out p1))
						{
							if (FindPointBackward(new LineEq(rightCollarTie, pitchLeft), topPoints, i, out ci, out ii))
							{
								leftCollarTie = ci;
							}
						}
					}
				}
				else if (pitchRight > 0)
				{
					if (leftCollarTie.X < leftWallTop.X)
					{
						leftCollarTie = leftWallTop;
						if (FindPointBackward(atticCeilingHeight, topPoints, out x0, out i, out p0, out p1))
						{
							if (FindPointForward(new LineEq(leftCollarTie, -pitchRight), topPoints, i, out ci, out ii))
							{
								rightCollarTie = ci;
							}
						}
					}
				}
			}

			// not slope to height
			else
			{
				valid = false;

				// need to test if collar tie offset is negative then reset free wall top
                if (leftCollarTieOffset < 0.0f)
				{
					// A negative offset means the wall stands inside the tie, so the tie end is
					// pinned to the wall top.
					leftCollarTie = leftWallTop;
				}
				if (rightCollarTieOffset < 0.0f)
				{
					rightCollarTie = rightWallTop;
				}

				// left pitch
				if (pitchLeft > 0)
				{
					// right pitch
					if (pitchRight > 0)
					{
						// compute the crown height
						double dxLeft = rightCollarTie.X - leftCollarTie.X;
						double tanLeft = Math.Tan((float)pitchLeft);
						double tanRight = Math.Tan((float)pitchRight);
						// This is the same crown formula as in ComputeCollarTie, but the base is
						// now the adjusted collar tie ends, so the apex follows the moved wall
						// tops.
						double crownHgt = dxLeft * tanLeft * tanRight /
							(tanLeft + tanRight);

						// compute the horizontal distance from the left wall to ridge
						double xOffLeft = crownHgt / tanLeft;

						// compute the horizontal distance from the right wall to ridge
						double xOffRight = crownHgt / tanRight;

						// compute the ridge elevation
						float ridgeHgt = (float)(atticCeilingHeight + crownHgt);

						// compute the ridge horizontal distance
						float ridgeX = (float)((rightCollarTie.X - xOffRight + (leftCollarTie.X + xOffLeft)) / 2);
						apex = new FPoint(ridgeX, ridgeHgt);
						valid = true;
					}

					// right pitch 0
					else
					{
						FPoint p0, p1, ci;
						int i0, i1;
						float x0;
						if (FindPointForward(atticCeilingHeight, topPoints, out x0, out i0, out p0, out p1))
						{
							if (FindPointForward(new LineEq(leftCollarTie, pitchLeft), topPoints, i0, out ci, out i1))
							{
								rightCollarTie = ci;
								valid = true;
							}
						}
					}
				}

				// left pitch == 0
				else
				{
					FPoint p0, p1, ci;
					int i0, i1;
					float x0;

					// right pitch > 0
					if (pitchRight > 0)
					{
						if (FindPointBackward(atticCeilingHeight, topPoints, out x0, out i0, out p0, out p1))
						{
							if (FindPointBackward(new LineEq(rightCollarTie, -pitchRight), topPoints, i0, out ci, out i1))
							{
								leftCollarTie = ci;
								valid = true;
							}
						}
					}
				}
			}

			return valid;
		}

		public static float GetChordDepth(MaterialSelectionBase materialSelection)
		{
			// A member laid flat is measured by its width rather than its depth.
			if (materialSelection.SelectedMaterialIsFlat)
			{
				return materialSelection.SelectedInventoryMaterial.ActualWidth;
			}
			return materialSelection.SelectedInventoryMaterial.ActualDepth;
		}

		private float VerticalLineIntersect(FPoint p0, FPoint p1, float x)
		{
			// This is a straight-line interpolation through p0 and p1, evaluated at x. p0 and p1
			// must differ in X.
			return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
		}

		private static float IntersectVerticalLine(float x, FPoint[] points, out int index)
		{
			FPoint p0 = new FPoint(), p1 = points[0];
			for (int i = 1; i < points.Length; i++)
			{
				p0 = p1;
				p1 = points[i];
				// This picks the first rising-X segment whose right end is at or beyond x.
				// Segments that do not advance in X, such as the vertical valley closers, are
				// skipped so there is no divide by zero.
				if (p1.X > p0.X && x <= p1.X)
				{
					index = i;
					return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
				}
			}
			// When x lies beyond the last point, the final segment is extrapolated. If even that
			// segment does not rise in X, the result is 0 with index 0.
			if (p1.X > p0.X)
			{
				index = points.Length;
				return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
			}
			index = 0;
			return 0;
		}

		private static bool FindPointForward(float y, FPoint[] points, out float x, out int i, out FPoint p0, out FPoint p1)
		{
			p1 = points[0];
			i = 1;
			while (i < points.Length)
			{
				p0 = p1;
				p1 = points[i];
				// A start point within tolerance of y counts as a hit, so a vertex sitting at the
				// target height returns its own X instead of an interpolated value.
				if (Math.Abs(p0.Y - y) < Units.ToleranceDistance)
				{
					x = p0.X;
					return true;
				}
				else if ((p0.Y < y && y < p1.Y) || (p1.Y < y && y < p0.Y))
				{
					x = p0.X + (y - p0.Y) * (p1.X - p0.X) / (p1.Y - p0.Y);
					return true;
				}
				i++;
			}
			// The tolerance check above only tests each segment's start point. This exact
			// comparison covers a match on the final point.
			if (p1.Y == y)
			{
				p0 = p1;
				x = p0.X;
				return true;
			}
			p0 = null;
			x = 0.0f;
			return false;
		}

		private static bool FindPointBackward(float y, FPoint[] points, out float x, out int i, out FPoint p0, out FPoint p1)
		{
			int s = points.Length - 1;
			p1 = points[s];
			i = s - 1;
			while (i > -1)
			{
				p0 = p1;
				p1 = points[i];
				if (Math.Abs(p0.Y - y) < Units.ToleranceDistance)
				{
					x = p0.X;
					return true;
				}
				else if ((p0.Y < y && y < p1.Y) || (p1.Y < y && y < p0.Y))
				{
					x = p0.X + (y - p0.Y) * (p1.X - p0.X) / (p1.Y - p0.Y);
					return true;
				}
				i--;
			}
			if (p1.Y == y)
			{
				p0 = p1;
				x = p0.X;
				return true;
			}
			p0 = null;
			x = 0.0f;
			return false;
		}

		private static bool IntersectHorizontalLine(float y, FPoint[] points, out float xLeft, out int iLeft, out float xRight, out int iRight)
		{
			FPoint p0, p1;
			if (!FindPointForward(y, points, out xLeft, out iLeft, out p0, out p1))
			{
				xLeft = Single.MinValue;
				xRight = Single.MaxValue;
				iLeft = 0;
				iRight = 0;
				return false;
			}
			if (!FindPointBackward(y, points, out xRight, out iRight, out p0, out p1))
			{
				xLeft = Single.MinValue;
				xRight = Single.MaxValue;
				iLeft = 0;
				iRight = 0;
				return false;
			}
			// The backward search leaves iRight on the lower index of the crossed segment. The
			// increment turns it into the exclusive end index that GetPointOutline and the polygon
			// assembly expect.
			iRight++;
			return true;
		}

		private static bool FindPointForward(LineEq line, FPoint[] points, int iStart, out FPoint point, out int index)
		{
			point = null;
			FPoint p1 = points[iStart];
			for (int i = iStart + 1; i < points.Length; i++)
			{
				FPoint p0 = p1;
				p1 = points[i];
				LineSeg seg = new LineSeg(p0, p1);
				if (seg.Intersect(line, out point))
				{
					index = i;
					return true;
				}
			}
			point = null;
			index = 0;
			return false;
		}

		private static bool FindPointBackward(LineEq line, FPoint[] points, int iStart, out FPoint point, out int index)
		{
			point = null;
			FPoint p1 = points[iStart];
			for (int i = iStart - 1; i > -1; i--)
			{
				FPoint p0 = p1;
				p1 = points[i];
				LineSeg seg = new LineSeg(p0, p1);
				if (seg.Intersect(line, out point))
				{
					index = i;
					return true;
				}
			}
			point = null;
			index = 0;
			return false;
		}

		private static bool IntersectForward(float y, float pitch, FPoint[] points, out FPoint leftPoint, out int iLeft, out FPoint rightPoint, out int iRight)
		{
			leftPoint = null;
			rightPoint = null;
			iLeft = 0;
			iRight = 0;
			float x;
			FPoint p0, p1;
			if (!FindPointForward(y, points, out x, out iLeft, out p0, out p1))
			{
				return false;
			}
			leftPoint = new FPoint(x, y);
			if (!FindPointForward(new LineEq(leftPoint, pitch), points, iLeft, out rightPoint, out iRight))
			{
				return false;
			}
			return true;
		}

		private static bool IntersectBackward(float y, float pitch, FPoint[] points, out FPoint leftPoint, out int iLeft, out FPoint rightPoint, out int iRight)
		{
			leftPoint = null;
			rightPoint = null;
			iLeft = 0;
			iRight = 0;
			float x;
			FPoint p0, p1;
			if (!FindPointBackward(y, points, out x, out iRight, out p0, out p1))
			{
				return false;
			}
			rightPoint = new FPoint(x, y);
			if (!FindPointBackward(new LineEq(rightPoint, pitch), points, iRight, out leftPoint, out iLeft))
			{
				return false;
			}
			// Both indices are shifted by one so that they act as exclusive bounds for
			// GetPointOutline, in the same way as in IntersectHorizontalLine.
			iLeft++;
			iRight++;
			return true;
		}

		private static bool IntersectApex(float y, FPoint[] points, float leftRadian, float rightRadian, out FPoint apex, out FPoint leftPoint, out int leftIndex, out FPoint rightPoint, out int rightIndex)
		{
			apex = null;
			leftPoint = null;
			rightPoint = null;
			leftIndex = 0;
			rightIndex = 0;
			float x;
			FPoint p0, p1;
			if (!FindPointForward(y, points, out x, out leftIndex, out p0, out p1))
			{
				return false;
			}
			FPoint left = new FPoint(x, y);
			if (!FindPointBackward(y, points, out x, out rightIndex, out p0, out p1))
			{
				return false;
			}
			FPoint right = new FPoint(x, y);
			// The apex starts at the midpoint of the two ceiling-height crossings, on the ceiling
			// line itself, and the pitched lines are cast from it back down to the top chord on
			// each side.
			apex = new FPoint((left.X + right.X) / 2.0f, y);
			int index;
			if (!FindPointBackward(new LineEq(apex, leftRadian), points, leftIndex, out leftPoint, out index))
			{
				return false;
			}
			if (!FindPointForward(new LineEq(apex, -rightRadian), points, rightIndex, out rightPoint, out index))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This returns points from iBeg up to, but not including, iEnd. It is empty when iEnd
		/// &lt;= iBeg.
		/// </summary>
		private static List<FPoint> GetPointOutline(int iBeg, int iEnd, FPoint[] points)
		{
			List<FPoint> list = new List<FPoint>();
			for (int i = iBeg; i < iEnd; i++)
			{
				list.Add(points[i]);
			}
			return list;
		}
		#endregion

		#region Serialization
		/// <summary>
		/// The fields are restored by SerializeHelper rather than by the constructor logic, so none
		/// of the geometry is recomputed on load.
		/// </summary>
		private AtticTrussReaction(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion
	}
}
