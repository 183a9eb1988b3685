/*
 * Highlights an existing selectable entity by asking that entity for its own highlight primitives
 * in the given view, using this highlight's mask. Each returned primitive is set to draw on top
 * and then added to the group, so the entity decides the shape and this class decides only the
 * layering.
 */
using System;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Primitive=Daldaren.Shared.DrawingPrimitives.Primitive;

namespace Daldaren.EntityManager.Assistant
{
	[Serializable]
	public class HighlightSelectable : HighlightSingle
	{
		private ISelectable _referencedEntity;
		
		public ISelectable ReferencedEntity
		{
			get { return _referencedEntity; }
			set { _referencedEntity = value; }
		}

		#region constructors

		public HighlightSelectable(ISelectable referencedEntity, HighlightID highlightType) : base(highlightType)
		{
			_referencedEntity = referencedEntity;
		}

		#endregion
		#region Highlight Members

		public override void AddPrimitive(Shared.ViewType viewType, GroupPrimitive gp)
		{
			// _referencedEntity must be set before drawing. How many primitives come back depends
			// entirely on that entity.
			var drawingBuffer = _referencedEntity.GetHighlightPrimitives(HighlightMask, viewType);
			foreach (Primitive vp in drawingBuffer)
			{
				vp.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
				gp.Primitives.Add(vp);
			}
		}

		#endregion

	}
}
