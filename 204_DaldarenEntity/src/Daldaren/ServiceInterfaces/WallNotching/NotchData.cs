/*
 * Describes one notch cut into a wall member: the member being cut, the entity doing the cutting,
 * the notch's span along the member, its depth, and which side and view it belongs to. The
 * notching member's angle and the notch outline are not stored; they are rebuilt from both members
 * each time they are read.
 */
using System.Collections;
using Daldaren.Entity;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces.WallNotching
{
	public sealed class NotchData
	{
		/// <summary>
		/// Start and End are the notch's span along the notched member, as projections onto its
		/// left segment's direction. The generator fills both, with Start not above End.
		/// </summary>
		public float Start;
		public float End;
		public float Depth;
		/// <summary>
		/// The generator sets this to 1, -1 or 0, or to a line's Fsign result, to mark which face
		/// of the member the notch sits against.
		/// </summary>
		public float FSign;
		public NotchData.NotchSide Side { get; internal set; }

		public NotchData.NotchView View;
		public IWoodWallMember NotchedMember
		{
			get
			{
				return this.notchedMember;
			}
		}

		public IEntity NotchingMember
		{
			get
			{
				return this.notchingMember;
			}
		}

		public NotchData(IWoodWallMember notched, IEntity notching)
		{
			this.notchedMember = notched;
			this.notchingMember = notching;
		}

		/// <summary>
		/// Takes the angle of the notching member's elevation line, or of the notched member's
		/// left-line perpendicular, and folds it into the range 0 to π.
		/// </summary>
		public float NotchingMemberAngle
		{
			get
			{
				float num = 0f;
				IWallNotchingMember wallNotchingMember = this.NotchingMember as IWallNotchingMember;
				if (wallNotchingMember != null)
				{
					num = wallNotchingMember.WallElevationLine(((IEntity)wallNotchingMember).FindParent<ICommonWall>()).FindAngleToHorizontal();
				}
				else
				{
					num = this.NotchedMember.LeftLine.Perpendicular(this.NotchedMember.LeftSegment.StartPoint).FindAngleToHorizontal();
				}
				// A line has no direction, so a negative angle such as -0.5 becomes about 2.64,
				// the same line.
				if (num < 0f)
				{
					num += 3.1415927f;
				}
				else if (num > 3.141592653589793)
				{
					num -= 3.1415927f;
				}
				return num;
			}
		}

		/// <summary>
		/// Tries each elevation polygon of the notched member in turn and returns the first outline
		/// it can build. It returns an empty polygon, never null, when none works.
		/// </summary>
		public PolygonN NotchPolygon
		{
			get
			{
				ArrayList elevationPolys = this.NotchedMember.GetElevationPolys(false);
				if (elevationPolys != null && elevationPolys.Count > 0)
				{
					IEnumerator enumerator = elevationPolys.GetEnumerator();
					while (enumerator.MoveNext())
					{
						PolygonN polygonN = (PolygonN)enumerator.Current;
						PolygonN polygonN2 = null;
						IWallNotchingMember wallNotchingMember = this.NotchingMember as IWallNotchingMember;
						if (wallNotchingMember != null)
						{
							PolygonN polygonN3 = wallNotchingMember.WallElevationPolygon(((IEntity)wallNotchingMember).FindParent<ICommonWall>());
							polygonN2 = polygonN.ClipConvexToConvex(polygonN3);
						}
						else
						{
							float notchingMemberAngle = this.NotchingMemberAngle;
							LineSeg leftSegment = this.NotchedMember.LeftSegment;
							// For other notching entities, the outline is a quadrilateral: Start
							// and End on the left segment, each carried along the notching angle
							// until it meets the right line.
							FPoint fpoint = leftSegment.FindPointDistFromEnd(this.Start, 0);
							FPoint fpoint2 = leftSegment.FindPointDistFromEnd(this.End, 0);
							LineEq lineEq = new LineEq(fpoint, notchingMemberAngle);
							LineEq lineEq2 = new LineEq(fpoint2, notchingMemberAngle);
							FPoint fpoint4;
							FPoint fpoint3;
							// Lines parallel to the right line have no intersection, so no outline
							// is built from them.
							if (lineEq.Intersect(this.NotchedMember.RightLine, out fpoint4) && lineEq2.Intersect(this.NotchedMember.RightLine, out fpoint3))
							{
								polygonN2 = new PolygonN(fpoint, fpoint2, fpoint3, new FPoint[] { fpoint4 });
							}
						}
						if (polygonN2 != null)
						{
							return polygonN2;
						}
					}
				}
				return new PolygonN();
			}
		}

		private IWoodWallMember notchedMember;

		private IEntity notchingMember;

		public enum NotchSide
		{
			Primary,
			Secondary,
			Middle,
		}

		public enum NotchView
		{
			WallFront,
			WallEnd,
			Plan,
			// Part 186's names: the top view is the plan; the views of the wall's interior and
			// exterior faces are views of their own (the notching reports call them the primary and
			// secondary sides).
			Interior = 3,
			Exterior = 4
		}
	}
}
