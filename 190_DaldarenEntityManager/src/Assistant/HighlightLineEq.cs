/*
 * Draws one highlight as an unbounded line built from the A, B and C coefficients of its LineEq.
 * It uses the mask of its HighlightID, draws on top, and marks the receiving group as having no
 * bounds.
 */
using System;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.EntityManager.Assistant
{
	[Serializable]
	public class HighlightLineEq : HighlightSingle
	{
		private LineEq _lineEq;
		
		public LineEq LineEq
		{
			get { return _lineEq; }
			set { _lineEq = value; }
		}

		#region constructors

		public HighlightLineEq(LineEq lineEq, HighlightID highlightType) : base(highlightType)
		{
			_lineEq = lineEq;
		}

		#endregion
		#region Highlight Members

		public override void AddPrimitive(Shared.ViewType viewType, GroupPrimitive gp)
		{
			var lp = new LineEquation(HighlightMask, _lineEq.A, _lineEq.B, _lineEq.C);
			lp.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
			gp.Primitives.Add(lp);
			// Marks the whole group, not only this line, as unbounded.
			gp.HasBounds = false;
		}
		#endregion
	}
}
