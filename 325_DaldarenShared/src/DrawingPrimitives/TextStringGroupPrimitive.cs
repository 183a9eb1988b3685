/*
 * Draws a group of primitives. On its first visible draw it marks every nested unrotated
 * TextString as contained by the group. When any were marked, each draw wraps the base group
 * drawing in a vertical flip and then restores the earlier graphics state.
 */
using System;
using Daldaren.Shared.DrawingPrimitives.Interfaces;
using Daldaren.Shared.General;

namespace Daldaren.Shared.DrawingPrimitives
{
	[Serializable]
	public class TextStringGroupPrimitive : GroupPrimitive
	{
		/// <summary>
		/// Not serialized and not set by the copy constructor, so a deserialized or copied group
		/// starts false and rescans on its next visible draw.
		/// </summary>
		[NonSerialized()]
		private bool textStringsSetForConsolidateDrawing = false;
		[NonSerialized()]
		private int textStringsConsolidatedDrawingCount = 0;

		public TextStringGroupPrimitive(string name, Guid id, Primitive.VisibilityCheckType visibilityMode) :
			base(name, id, visibilityMode)
		{
			VisibleDetailLevel = DrawingInfo.VisualDetailLevel.Moderate;
		}

		public TextStringGroupPrimitive() : this(string.Empty, Guid.NewGuid(), Primitive.VisibilityCheckType.SimpleTest)
		{
		}

		public TextStringGroupPrimitive(TextStringGroupPrimitive primToCopy) :
			base(primToCopy, true)
		{

		}
		public override Primitive CreateCopy()
		{
			return new TextStringGroupPrimitive(this);
		}

		public override void Draw(DrawingInfo drawInfo)
		{
			if (!drawInfo.IsVisible(this))
				return;

            // The scan runs only once, so text strings added or rotated later are not marked or
            // counted.
            if (!textStringsSetForConsolidateDrawing)
			{
				textStringsSetForConsolidateDrawing = true;

				foreach (TextString textString in Primitives.GetAllPrimitivesOfType(typeof(TextString), true))
				{
					if (textString.Angle == 0)
					{
						textString.IsContainedByTextStringGroup = true;
						textStringsConsolidatedDrawingCount++;
					}
				}
			}

			System.Drawing.Drawing2D.GraphicsState gs = null;
			if (textStringsConsolidatedDrawingCount > 0)
			{
				gs = drawInfo.Grfx.Save();
                // Prepending (1, -1) flips y before the existing transform applies.
                drawInfo.Grfx.ScaleTransform(1, -1, System.Drawing.Drawing2D.MatrixOrder.Prepend);
			}

			base.Draw(drawInfo);

			if (gs != null)
				drawInfo.Grfx.Restore(gs);
		}
	}
}
