/*
 * Draws one highlight as the finite segment between its two endpoints. The base LineEq is built
 * from the same segment but is not drawn here. Unlike the base override, this one leaves the
 * group's HasBounds setting alone.
 */
using System;
using System.Drawing;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Primitive=Daldaren.Shared.DrawingPrimitives.Primitive;

namespace Daldaren.EntityManager.Assistant
{
	[Serializable]
	public class HighlightLineSeg : HighlightLineEq
	{
		private LineSeg _lineSeg;
		
		public LineSeg LineSeg
		{
			get { return _lineSeg; }
			set { _lineSeg = value; }
		}

		#region constructors

		public HighlightLineSeg(LineSeg lineSeg, HighlightID highlightType) : base(new LineEq(lineSeg), highlightType)
		{
			_lineSeg = lineSeg;
		}

		#endregion
		#region Highlight Members

		public override void AddPrimitive(Shared.ViewType viewType, GroupPrimitive gp)
		{
			// Endpoints 0 and 1 of the segment are cast to PointF for the Line primitive.
			var l = new Line(HighlightMask, (PointF) _lineSeg[0], (PointF) _lineSeg[1]);
			l.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
			gp.Primitives.Add(l);
		}

		#endregion

	}
}
