/*
 * Axis-aligned float rectangle in y-up coordinates, where Top is the larger y after NormalizeRect
 * and Height is Top minus Bottom. Unlike FPoint its edges have setters, and the corner properties,
 * InflateRect, OffsetRect, IntersectRect, UnionRect and Rotate change the instance in place.
 * Intersection, union and rotation write their result into this rectangle and return a flag or
 * nothing. Equality compares the top-left and bottom-right corners through FPoint's
 * tolerance-based ==, and the RectangleF conversions swap top and bottom.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Daldaren.Serialization;

 namespace Daldaren.Geometry
{
	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("(t={top}, b={bottom}, l={left}, r={right})")]
	public class FRect
	{
		#region private data members
		private float left;
		private float top;
		private float right;
		private float bottom;
		#endregion

		#region Properties
		public float Left
		{
			get	{ return left; }
			set	{ left = value; }
		}

		public float Top
		{
			get { return top; }
			set { top = value; }
		}

		public float Right
		{
			get { return right;	}
			set { right = value; }
		}

		public float Bottom
		{
			get	{ return bottom; }
			set	{ bottom = value; }
		}

		#region Custom Properties
		/// <summary>
		/// The setter writes two edges and leaves the others, so the rect can end up inverted until
		/// NormalizeRect runs.
		/// </summary>
		public FPoint TopLeft
		{
			get { return new FPoint(Left, Top); }
			set 
			{
				Left = value.X;
				Top = value.Y;
			}
		}

		public FPoint TopRight
		{
			get { return new FPoint(Right, Top); }
			set
			{
				Right = value.X;
				Top = value.Y;
			}
		}

		public FPoint BottomLeft
		{
			get { return new FPoint(Left, Bottom); }
			set
			{
				Left = value.X;
				Bottom = value.Y;
			}
		}

		public FPoint BottomRight
		{
			get { return new FPoint(Right, Bottom); }
			set
			{
				Right = value.X;
				Bottom = value.Y;
			}
		}
		#endregion
		#endregion

		#region Constructors
		public FRect()
		{
			left = top = right = bottom = 0;
		}

		public FRect(float l, float t, float r, float b)
		{
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
		}

		public FRect(FPoint leftTop, FPoint rightBot)
		{
			// No ordering is enforced; swapped arguments give a negative Width or Height.
			TopLeft = leftTop;
			BottomRight = rightBot;
		}
		#endregion

		#region API
		public float Width()
		{
			return Right - Left;
		}

		public float Height()
		{
			// Positive only when Top is above Bottom, the layout NormalizeRect establishes.
			return Top - Bottom;
		}

		public bool PtInRect(FPoint point)
		{
			// Inclusive on all four edges and assumes a normalized rect; if Left > Right or Bottom
			// > Top no point is inside.
			return point.X >= Left && point.X <= Right
				&& point.Y <= Top
				&& point.Y >= Bottom;
		}

		public bool IsInsideRect(FRect rect)
		{
			// Two opposite corners suffice because both rectangles are axis-aligned and the target
			// is assumed normalized.
			return rect.PtInRect(this.TopLeft) && rect.PtInRect(this.BottomRight);
		}

		public void SetRect(float xx1, float yy1, float xx2, float yy2)
		{
			Left = xx1;
			Top = yy1;
			Right = xx2;
			Bottom = yy2;
		}

		public void InflateRect(float x, float y)
		{
			Left -= x;
			Right += x;
			Top += y;
			// Negative x or y shrinks the rect; shrinking past the center inverts it.
			Bottom -= y;
		}

		public void OffsetRect(float x, float y)
		{
			Left += x;
			Right += x;
			Top += y;
			Bottom += y;
		}

		public void OffsetRect(FPoint point)
		{
			Left += point.X;
			Right += point.X;
			Top += point.Y;
			Bottom += point.Y;
		}

		public void NormalizeRect()
		{
			float temp;
			// Afterwards left <= right and top >= bottom.
			if (left > right)
			{
				temp = left;
				left = right;
				right = temp;
			}
			if (top < bottom)
			{
				temp = top;
				top = bottom;
				bottom = temp;
			}
		}

		public bool IntersectRect(FRect rect1, FRect rect2)
		{
			return IntersectRect(rect1, rect2, 0);
		}

		public bool IntersectRect(FRect rect1, FRect rect2, float fTol)
		{
			// The overlap box takes the larger left, smaller right, smaller top and larger bottom,
			// and is stored even when empty.
			this.Left = rect1.Left > rect2.Left ? rect1.Left : rect2.Left;
			this.Right = rect1.Right < rect2.Right ? rect1.Right : rect2.Right;
			this.Top = rect1.Top < rect2.Top ? rect1.Top : rect2.Top;
			this.Bottom = rect1.Bottom > rect2.Bottom ? rect1.Bottom : rect2.Bottom;
			// fTol lets touching rects count: rect1 (0,10,5,0) and rect2 (5,10,8,0) give left =
			// right = 5, so the result is false with fTol 0 but true with any positive fTol.
			bool overX = (Math.Abs(left - right) < fTol);
			bool overY = (Math.Abs(top - bottom) < fTol);
			return ((left < right || overX)
				&& (bottom < top || overY));
		}

		public bool Overlaps(FRect rect, float minimumOverlapTolerance)
		{
			// Must overlap by more than the tolerance on both axes; edges that only touch, or an
			// overlap no larger than the tolerance, give false.
			return (this.Right > (rect.Left + minimumOverlapTolerance)) &&
				(this.Left < (rect.Right - minimumOverlapTolerance)) &&
				(this.Top > (rect.Bottom + minimumOverlapTolerance)) &&
				(this.Bottom < (rect.Top - minimumOverlapTolerance));
		}

		public bool UnionRect(FRect rect1, FRect rect2)
		{
			this.Left = rect1.Left < rect2.Left ? rect1.Left : rect2.Left;
			this.Right = rect1.Right > rect2.Right ? rect1.Right : rect2.Right;
			this.Top = rect1.Top > rect2.Top ? rect1.Top : rect2.Top;
			this.Bottom = rect1.Bottom < rect2.Bottom ? rect1.Bottom : rect2.Bottom;
			// Returns false only when the combined box has exactly zero width or height; no
			// tolerance is applied.
			return (Left != Right) && !(Top == Bottom);
		}

		public bool UnionRect(FRect rect)
		{
			// this is both an input and the target; each edge is read from both inputs before that
			// edge is assigned, so this grows to cover rect.
			return this.UnionRect(this, rect);
		}

		public void Rotate(float angle)
		{
			Rotate(angle, true);
		}

		public void Rotate(float angle, bool normalizeBeforeRotate)
		{
			if (normalizeBeforeRotate)
			{
				this.NormalizeRect();
			}
			// Corners go in top-left, top-right, bottom-right, bottom-left order; after the
			// polygon is rotated its bounding rectangle replaces this one.
			Polygon4 poly4 = new Polygon4(TopLeft, TopRight, BottomRight, BottomLeft, 0);
			poly4.Rotate(angle);
			FRect newRect = poly4.BoundsRect();
			TopLeft = newRect.TopLeft;
			BottomRight = newRect.BottomRight;
			// Normalizes again so the stored edges keep left <= right and top >= bottom.
			if (normalizeBeforeRotate)
			{
				this.NormalizeRect();
			}
		}

		public FPoint CenterPoint()
		{
			// For (l=0, t=10, r=4, b=2) this gives (2, 6).
			return new FPoint(this.Left + this.Width() / 2, this.Top - this.Height() / 2);
		}
		#endregion

		#region Overrides

		#region Operator Overloads
		public static bool operator==(FRect r1, FRect r2)
		{
			if ((object)r1 == (object)r2)
			{
				return true;
			}
			if ((object)r1 == null || (object)r2 == null)
			{
				return false;
			}
			// Each corner must match within TolFPoint per axis, so nearly equal rects compare
			// equal.
			return r1.TopLeft == r2.TopLeft && r1.BottomRight == r2.BottomRight;
		}

		public static bool operator!=(FRect r1, FRect r2)
		{
			return !(r1 == r2);
		}

		public static implicit operator FRect(System.Drawing.RectangleF rect)
		{
            // RectangleF.Bottom is Y + Height, the larger y, so it becomes Top here: RectangleF(0,
            // 2, 3, 4) becomes l=0, t=6, r=3, b=2.
            return new FRect(rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

        public static implicit operator System.Drawing.RectangleF(FRect rect)
		{
            if (rect == null)
                return new System.Drawing.RectangleF(0, 0, 0, 0);

            // Reverses the swap: Bottom becomes Y and Top - Bottom becomes Height, so the example
            // above returns to (0, 2, 3, 4); null gives an empty RectangleF.
            return new System.Drawing.RectangleF(rect.Left, rect.Bottom, rect.Width(), rect.Height());
		}

		public override bool Equals(object obj)
		{
			// Requires the exact runtime type before the corner comparison.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			FRect fr = (FRect)obj;
			return (this == fr);
		}

		public override int GetHashCode()
		{
			// Corners compare with a tolerance and the rect is mutable, so a constant keeps
			// equal rects in the same bucket.
			return 0;
		}

		#endregion

		#endregion
	}
}
