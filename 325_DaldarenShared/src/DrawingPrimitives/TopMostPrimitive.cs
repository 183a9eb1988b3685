using System;

namespace Daldaren.Shared.DrawingPrimitives
{
	[Serializable]
	public class TopMostPrimitive : GroupPrimitive
	{
		/// <summary>
		/// Mask given at construction; DrawTopMost draws the children with it whatever Mask holds
		/// by then.
		/// </summary>
		private Mask _savedMask;

		/// <summary>
		/// Default TopMost constructor
		/// </summary>
		public TopMostPrimitive(Mask mask, string displayText, Guid eID, VisibilityCheckType visibilityModeArg)
			: base(displayText, eID, visibilityModeArg)
		{
			_savedMask = mask;
			this.Mask = mask;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy">toCopy</param>
		public TopMostPrimitive(TopMostPrimitive toCopy) : this(toCopy, false)
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy">toCopy</param>
		/// <param name="copyPrimitives">copyPrimitives</param>
		public TopMostPrimitive(TopMostPrimitive toCopy, bool copyPrimitives)
			: base(toCopy, copyPrimitives)
		{
			_savedMask = toCopy._savedMask;
		}

		/// <summary>
		/// Creates a copied instance of this primitive.
		/// </summary>
		/// <returns>Primitive</returns>
		public override Primitive CreateCopy()
		{
			return new TopMostPrimitive(this, true);
		}

		/// <summary>
		/// Draw does nothing. The visibility of primitives is controlled by DrawTopMost
		/// </summary>
		/// <param name="drawInfo">DrawingInfo object containing information for primitive display</param>
		public override void Draw(DrawingInfo drawInfo)
		{
		}

		/// <summary>
		/// Draws a <see cref="Primitive"/>.
		/// </summary>
		/// <param name="drawInfo">DrawingInfo</param>
		public override void DrawTopMost(DrawingInfo drawInfo)
		{
			// Mask may have been changed since construction, so it is swapped for the saved one
			// only while the group draws, then restored before the base top-most pass sees it.
			Mask visMask = this.Mask;
			this.Mask = _savedMask;
			base.Draw(drawInfo);
			this.Mask = visMask;
			base.DrawTopMost(drawInfo);
		}
	}
}
