/*
 * Serves as the abstract base for highlights that show one item with a single HighlightID.
 * HighlightMask looks up the Highlighter-family mask for that ID each time it is read, so changing
 * HighlightType changes the pen used the next time the highlight is drawn.
 */
using System;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Primitive=Daldaren.Shared.DrawingPrimitives.Primitive;

namespace Daldaren.EntityManager.Assistant
{
	[Serializable]
	public abstract class HighlightSingle : Highlight
	{
		private HighlightID _highlightType;

		public HighlightID HighlightType
		{
			get { return _highlightType; }
			set { _highlightType = value; }
		}

		public Shared.Mask HighlightMask
		{
			get
			{
				return Types.MaskDetail(FamilyType.Highlighter, _highlightType);
			}
		}

		#region constructors

		public HighlightSingle(HighlightID highlightType)
		{
			_highlightType = highlightType;
		}

		#endregion
	}
}
