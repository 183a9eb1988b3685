/*
 * Collects per-truss data for solar loading: the solar-ready x range with its overhangs, top-chord
 * heights, piggyback flags, and a list of chord segments across the span. ConsiderAnalogChord
 * appends a chord and reconciles it against each listed chord whose x range overlaps it, handing
 * crossing segments to HandleIntersectingChords and non-crossing overlaps to
 * HandleVerticallyOverlappingChords. The handlers trim, replace or remove list entries in place,
 * and the newChordRemoved flag tells the loop when the new chord itself was dropped. Copy
 * duplicates all stored settings and rebuilds the chord list.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System.Linq;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Contains critical data needed for SolarLoading 
	/// </summary>
	[Serializable]
	public class SolarLoadTrussContext
	{
		public bool PiggybackTruss { get; set; }
		public bool PiggybackChordInTruss { get; set; }
		/// <summary>
		/// With TrussSolarReadyMin 2 and TrussSolarReadyMax 12 the adjusted span is 10, and a left
		/// overhang of 1.5 puts the left bound at 0.5.
		/// </summary>
		public float AdjustedTrussSpan => TrussSolarReadyMax - TrussSolarReadyMin;
		public float TrussOverhangLeftBound => TrussSolarReadyMin - TrussLeftOverhang;
		public float TrussOverhangRightBound => TrussSolarReadyMax + TrussRightOverhang;
		public float TrussSolarReadyMin { get; set; }
		public float TrussSolarReadyMax { get; set; }
		public float TrussLeftOverhang { get; set; }
		public float TrussRightOverhang { get; set; }
		/// <summary>
		/// True whenever the left and right peak heights differ, compared exactly as floats.
		/// </summary>
		public bool ContainsFlatTCSections => TrussMaxYLeft != TrussMaxYRight;
		public bool FlatTop { get; set; }
		public float TrussMaxY { get; set; }
		public float TrussMaxYLeft { get; set; }
		public float TrussMaxYRight { get; set; }
		/// <summary>
		/// Must be non-null before ConsiderAnalogChord is called, since that method adds to it
		/// without a null check.
		/// </summary>
		public List<SolarChordModel> TrussSolarChordModel { get; set; }
		/// <summary>
		/// Set by HandleVerticallyOverlappingChords and read by ConsiderAnalogChord; it is reset
		/// before each reconciliation loop and is not serialized.
		/// </summary>
		[NonSerialized]
		private bool newChordRemoved;

		#region Public Methods

		/// <summary>
		/// Considering the all the chord analogs in a truss across the entire span, the x-axis overlapping of chord analogs(start and endpoints) and intersection boundaries between them is addressed.
		/// </summary>
		/// <param name="startPnt">Staring point</param>
		/// <param name="endPnt">Ending point</param>
		/// <param name="newAngle">Angle in degrees.</param>
		public void ConsiderAnalogChord(Point2D startPnt, Point2D endPnt, double newAngle)
		{
			// The radian value is what gets stored in chordAngle; chords within
			// Tolerance.LargeAngle of vertical are ignored, as the handlers rely on Math.Tan of
			// the angle, which has no finite value there.
			newAngle = Tolerance.DegreesToRadians((float)newAngle);
			if (Tolerance.IsNearEqual(newAngle, Math.PI / 2, Tolerance.LargeAngle) || 
				Tolerance.IsNearEqual(newAngle, 3 * Math.PI / 2, Tolerance.LargeAngle))
			{
				//Do nothing if the chord is perpendicular
				return;
			}

			//Add new start point and end point and angle
			TrussSolarChordModel.Add(new SolarChordModel() { startPoint = startPnt, endPoint = endPnt, chordAngle = newAngle});

			int newAdd_Index = TrussSolarChordModel.Count() - 1;
			newChordRemoved = false;
			// The new chord is expected to stay last, so its index is recomputed as Count - 1 on
			// each pass after entries may have been removed. The overlap test uses the startPnt
			// and endPnt arguments, not any trimmed copy stored in the list.
			for (var i = 0; i < TrussSolarChordModel.Count(); i++)
			{
				newAdd_Index = TrussSolarChordModel.Count() - 1;
				if (i != newAdd_Index)
				{
					//[0]-------[1]      [2]--------[3]
					//     [0]---------[4]
					if (Tolerance.IsLessThan(startPnt.X, TrussSolarChordModel[i].endPoint.X, Tolerance.Distance) && Tolerance.IsGreaterThan(endPnt.X, TrussSolarChordModel[i].startPoint.X, Tolerance.Distance))
					{
						//[0]-------[1]----------[3] x      [2]
						//     [0]--------[x]---[.4]
						Point2D pInter = new Point2D();
						// A crossing within both segments goes to the intersecting handler, which
						// itself ends by calling the overlap handler; an x overlap without a
						// crossing goes straight to the overlap handler.
						if (Point2DUtils.bIntersectLsegLseg2(out pInter, startPnt, endPnt, TrussSolarChordModel[i].startPoint, TrussSolarChordModel[i].endPoint, 0f))
						{
							HandleIntersectingChords(i, newAdd_Index, pInter);
						}
						else
						{
							HandleVerticallyOverlappingChords(i, newAdd_Index);
						}
						if (newChordRemoved)
						{
							return;
						}
						// If the list shrank, the chord at i was removed, so i is decremented and
						// the loop increment revisits the entry that shifted into slot i.
						if (TrussSolarChordModel.Count() <= newAdd_Index)
						{
							i--;
							continue;
						}
					}
				}

				//Chord Analogs are sorted list based on x-axis. Loop is exited at the first occurrence where there is no x overlap.
				if (Tolerance.IsGreaterThan(TrussSolarChordModel[i].startPoint.X, endPnt.X, Tolerance.Distance))
				{
					// Stops at the first chord starting beyond the new chord's end X, which relies
					// on the list being ordered by x.
					break;
				}
			}	
		}

		#endregion

		#region Private Methods
		private void HandleVerticallyOverlappingChords(int overlappingIndex, int newIndex) 
		{
			// Returns if newIndex is past the end, as happens after a removal has shortened the
			// list.
			if (newIndex >= TrussSolarChordModel.Count())
			{
				return;
			}

			// SolarChordModel is a struct, so these are copies; edits only take effect once
			// written back into the list by index.
			SolarChordModel newModel = TrussSolarChordModel[newIndex];
			SolarChordModel overlapModel = TrussSolarChordModel[overlappingIndex];

			double deltaTan, intersectingYpos;

			deltaTan = newModel.startPoint.X - overlapModel.startPoint.X;
			// Height of the overlapped chord's line at the new chord's start X: an overlapped
			// chord starting at (0, 0) at 45 degrees gives 0 + 2 * tan(45°) = 2 when the new chord
			// starts at X = 2.
			intersectingYpos = overlapModel.startPoint.Y + (deltaTan*Math.Tan(overlapModel.chordAngle));

			// Taken when the new chord starts at or below the overlapped chord, within
			// Tolerance.ExtraLargeDistance, and the overlapped chord has the larger angle; the new
			// chord then yields. Otherwise the overlapped chord is the one trimmed or removed.
			if (Tolerance.IsLessThanOrEqual(newModel.startPoint.Y - intersectingYpos, 0, Tolerance.ExtraLargeDistance) && overlapModel.chordAngle > newModel.chordAngle)
			{
				//////////////////////////////////////////////////////////////////////////////
				// Overlapping Chords: [ ===== 1 ======   --- 2 ---]
				//                          [ ==== 1 ===]             is removed.
				if (Tolerance.IsLessThan(overlapModel.startPoint.X, newModel.startPoint.X, Tolerance.Distance) && Tolerance.IsGreaterThanOrEqual(overlapModel.endPoint.X, newModel.endPoint.X, Tolerance.Distance))
				{
					TrussSolarChordModel.RemoveAt(newIndex);
					newChordRemoved = true;
				}
				else
				{
					//////////////////////////////////////////////////////////////////////////////
					// Overlapping Chords: [ === 1 === -------------   --- 2 ---]
					//                                     [------- 1  -- ] is removed.
					double newYPos = newModel.startPoint.Y + (float)((overlapModel.endPoint.X - newModel.startPoint.X) * Math.Tan(newModel.chordAngle));
					// The new chord's start moves to the overlapped chord's end X, with Y taken
					// along the new chord's own line so its slope is kept.
					newModel.startPoint = new Point2D() { X = overlapModel.endPoint.X, Y = (float)newYPos };
					TrussSolarChordModel[newIndex] = newModel;
				}
			}
			else
			{
				if (Tolerance.IsLessThan(newModel.startPoint.X, overlapModel.startPoint.X, Tolerance.Distance) && Tolerance.IsGreaterThan(newModel.endPoint.X, overlapModel.endPoint.X, Tolerance.Distance))
				{
					//////////////////////////////////////////////////////////////////////////////
					// Overlapping Chords:      [ --- 1 --- ]      is removed.
					//                     [ ---------- 2 ---------- ]
					TrussSolarChordModel.RemoveAt(overlappingIndex);
					// Returns without writing back because the overlapped entry no longer exists.
					return;
				}

				if (Tolerance.IsGreaterThan(overlapModel.endPoint.X, newModel.endPoint.X, Tolerance.Distance))
				{
					//////////////////////////////////////////////////////////////////////////////
					// Overlapping Chords:       [ -------- 1 -------- ]
					//                     [ --- 2 --- ]
					//                     1 starts where 2 ends.
					double overlapYPos = overlapModel.startPoint.Y + (float)((newModel.endPoint.X - overlapModel.startPoint.X) * Math.Tan(overlapModel.chordAngle));
					// Y is found along the overlapped chord's own line, so its slope is kept after
					// its start moves to the new chord's end.
					overlapModel.startPoint = new Point2D() { X = newModel.endPoint.X, Y = (float)overlapYPos };
				}
				else
				{
					//////////////////////////////////////////////////////////////////////////////
					// Overlapping Chords: [ === 1 ====          ]
					//                              [ == 2 ====  ]
					//                         Or
					//                     [ === 1 ===    ]
					//                                [ == 2 ==  ]
					overlapModel.endPoint = new Point2D() { X = newModel.startPoint.X, Y = (float)intersectingYpos };
				}
				
				TrussSolarChordModel[overlappingIndex] = overlapModel;
			}
		}

		private void HandleIntersectingChords(int intersectingIndex, int newIndex, Point2D intersectionPoint)
		{
			if (newIndex >= TrussSolarChordModel.Count())
			{
				return;
			}

			SolarChordModel newModel = TrussSolarChordModel[newIndex];
			SolarChordModel intersectedModel = TrussSolarChordModel[intersectingIndex];
			SolarChordModel newChordModel = new SolarChordModel();
			//////////////////////////////////////////////////////////////////////////////
			// Intersecting Chords: [ ===== 1 ================== ]
			//                               [ ====== 2 =================  ]
			//     Intersecting point estimation from four points.
			//     (a) Counting from left
			//         (1) start point of chord 1
			//         (2) end point of chord 1
			//     (b) Counting from right
			//         (1) start point of chord 2
			//         (2) end point of chord 2
			//     From four points that smallest distance from the intersection is the point itself.
			int current_Index = newIndex;
			// Each distance runs from the crossing to one endpoint, and the smallest picks which
			// piece is kept. Math.Min returns one of its inputs, so the exact == tests below match
			// one of them, with ties resolved in the order p1, p2, p3, p4.
			double p1 = Point2DUtils.DistanceTo(newModel.startPoint, intersectionPoint);
			double p2 = Point2DUtils.DistanceTo(newModel.endPoint, intersectionPoint);
			double p3 = Point2DUtils.DistanceTo(intersectedModel.startPoint, intersectionPoint);
			double p4 = Point2DUtils.DistanceTo(intersectedModel.endPoint, intersectionPoint);
			double min_distance = Math.Min(Math.Min(p1,p2),Math.Min(p3,p4));

			//An end point from any two chords could be the closest to the intersection for their corresponding distance calculation. 
			if (min_distance == p1)
			{
				////////////////////////////////////////////////////////////////////////////////
				// Intersecting Chords: [ === 1 === ]
				//                            [ ===== 2 ======   ]
				newChordModel = new SolarChordModel() { startPoint = intersectionPoint, endPoint = intersectedModel.endPoint, chordAngle = intersectedModel.chordAngle };
			}
			else if (min_distance == p2)
			{
				////////////////////////////////////////////////////////////////////////////////
				// Intersecting Chords:     [ === 1 === ]
				//                      [ ======= 2 ===============  ]
				newChordModel = new SolarChordModel() { startPoint = intersectedModel.startPoint, endPoint = intersectionPoint, chordAngle = intersectedModel.chordAngle};
			}
			else if (min_distance == p3)
			{
				////////////////////////////////////////////////////////////////////////////////
				// Intersecting Chords: [ ===== 2 ======   ]
				//                            [ === 1 === ]
				current_Index = intersectingIndex;
				// For p3 and p4 the entry at intersectingIndex is rewritten as a piece of the new
				// chord with its angle; for p1 and p2 the entry at newIndex is rewritten as a
				// piece of the intersected chord with that chord's angle.
				newChordModel = new SolarChordModel() { startPoint = intersectionPoint, endPoint = newModel.endPoint, chordAngle = newModel.chordAngle };
			}
			else if (min_distance == p4)
			{
				////////////////////////////////////////////////////////////////////////////////
				// Intersecting Chords: [ =========== 2 =================   ]
				//                              [ === 1 === ]
				current_Index = intersectingIndex;
				newChordModel = new SolarChordModel() { startPoint = newModel.startPoint, endPoint = intersectionPoint, chordAngle = newModel.chordAngle };
			}
			// RemoveAt followed by Insert at the same index replaces one entry, so the list length
			// and every other index stay unchanged.
			TrussSolarChordModel.RemoveAt(current_Index);
			TrussSolarChordModel.Insert(current_Index, newChordModel);

			// The rewritten pair then goes through the overlap handler, which may trim or remove
			// one of them.
			HandleVerticallyOverlappingChords(intersectingIndex, newIndex);
		}

		#endregion

		#region public Copy
		public virtual void Copy( SolarLoadTrussContext from )
		{
			if ( from == null ||
				object.ReferenceEquals( this, from ) )
				return;

			PiggybackTruss = from.PiggybackTruss;
			PiggybackChordInTruss = from.PiggybackChordInTruss;
			TrussSolarReadyMin = from.TrussSolarReadyMin;
			TrussSolarReadyMax = from.TrussSolarReadyMax;
			TrussLeftOverhang = from.TrussLeftOverhang;
			TrussRightOverhang = from.TrussRightOverhang;
			FlatTop = from.FlatTop;
			TrussMaxY = from.TrussMaxY;
			TrussMaxYLeft = from.TrussMaxYLeft;
			TrussMaxYRight = from.TrussMaxYRight;

			// The target's existing list object is reused and cleared when present, so holders of
			// that reference see the new contents; a null source list sets the target's list to
			// null. newChordRemoved is not copied.
			if (from.TrussSolarChordModel != null)
			{
				if (TrussSolarChordModel == null)
				{
					TrussSolarChordModel = new List<SolarChordModel>();
				}
				else
				{
					TrussSolarChordModel.Clear();
				}
				for (int i = 0; i < from.TrussSolarChordModel.Count; i++)
				{
					TrussSolarChordModel.Add(new SolarChordModel { chordAngle = from.TrussSolarChordModel[i].chordAngle, startPoint = from.TrussSolarChordModel[i].startPoint, endPoint = from.TrussSolarChordModel[i].endPoint });
				}
			}
			else
			{
				TrussSolarChordModel = null;
			}
		}
		#endregion // public Copy
		
		[Serializable]
		public struct SolarChordModel{ 
			public Point2D startPoint { get; set; }
			public Point2D endPoint { get; set; }
			public double chordAngle { get; set; }
		}
	}
}
