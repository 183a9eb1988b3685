using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
	/// <summary>
	/// Multi line title blocks that resizes lines based on world unit scale.
	/// </summary>
	public class MultiLineScalableTextString : MultiLineTextString
	{

		// The specific scalable text type for all lines.
		private ScaleTextTypes scaleTextType;

		// Saved last world unit scale for comparisons.
		private float lastWorldUnitScale = 1.0f;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineScalableTextString"/> class given all required parameters.
		/// New lines with be added below the given location.
		/// <paramref name="scalableType">Scalable text type for multiline text items.</paramref>
		/// </summary>
		public MultiLineScalableTextString(Mask switchMask, float fontSize, FPoint firstLocation, List<string> textList, FontStyle fontStyle, TextJustificationStyles textJustification, string fontName, Mask colorMask, ScaleTextTypes scalableType)
			: base(switchMask, firstLocation, textJustification)
		{
			// Must be set before Initialize, because Initialize calls CreateNewTextString, which
			// reads this field for every line.
			scaleTextType = scalableType;

			Initialize(switchMask, fontSize, firstLocation, textList, 0f, fontStyle, textJustification, fontName, colorMask);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public MultiLineScalableTextString(MultiLineScalableTextString copy)
			: base(copy)
		{
			scaleTextType = copy.scaleTextType;
			lastWorldUnitScale = copy.lastWorldUnitScale;
		}

		/// <summary>
		/// Creates the specific type of text strings in collection.  This will typically only be invoked from constructor.
		/// For each text line, we create a 'ScalableTextString'.  We also create it such that it won't update the
		/// 'StringPosition' property with each change.
		/// </summary>
		/// <returns>New instance of type derived from base (typically).</returns>
		protected override TextString CreateNewTextString(Mask switchMask, float fontSize, FPoint location, string text, float angle, FontStyle fontStyle, TextJustificationStyles textJustification, string fontName)
		{
			// The final false keeps each line from updating StringPosition on every change; Draw
			// repositions the lines itself.
			var textString = new ScalableTextString(switchMask, fontSize, location, text, angle, fontStyle, textJustification, true, fontName, scaleTextType, false);
			// Centering each line vertically on its anchor lets lines be stacked by simply
			// subtracting whole text heights.
			textString.AnchorVerticalJustification = TextVerticalJustificationStyles.Center;
			return textString;
		}

		/// <summary>
		/// Draws the primitive using the specified drawing parameters.
		/// </summary>
		/// <param name="drawInfo">Information about the graphics context, scale, and world-to-view
		/// transformations used to draw the primitive.</param>
		public override void Draw(DrawingInfo drawInfo)
		{
			// Only the first line is checked against the last scale; when it changed, every later
			// line is re-stacked below it.
			int stringIndex = 0;
			float newY;

			// Start out with original location
			PointF firstLocation = new PointF();

			// Keep track of whether we change scale 'chaoticly' such that we had to 
			// reposition our lines below.
			bool didChangeLocations = false;

			// All we do here is iterate through each of our pieces of text (one per
			// line), adjusting y position when we realize our scale has changed such 
			// up that our anchor point doesn't remain the same.
			foreach (ScalableTextString textString in TextStrings.OfType<ScalableTextString>())
			{
				// Do any repositioning of our lines that might be necessary because of
				// a change in world unit scale.
				if (stringIndex == 0 && textString.WorldUnitScale != lastWorldUnitScale)
				{
					// Save off our first location (it's changing underneath us now).
					firstLocation = textString.Location;

					// Make note of our last scale (preventing later changes).
					lastWorldUnitScale = textString.WorldUnitScale;

					// Since we have changed one of our 'child' rendering objects, we
					// must tell our parent (us) not to use the buffered data we have.
					this.convertedLines = null;
					// Cached converted geometry is discarded because the child lines move, and the
					// base draw would otherwise use stale positions.
					this.convertedPoints = null;

					// We didn't change scale (possibly) this time, but the point is that
					// our first entry HAS and it causes us now to have to relocate all
					// the pieces.
					didChangeLocations = true;
				}

				// As mentioned above, we only perform operations if our scale has changed
				if (stringIndex > 0 && didChangeLocations)
				{
					// Adjust y position for current line.
					newY = firstLocation.Y - textString.TextSize.Height * stringIndex;
					// Line n sits n text heights below the first, e.g. first at Y 10 with height 2
					// puts line 2 at Y 6; the height used is each line's own size.
					textString.AdjustLocation(new FPoint(0, newY - textString.Location.Y));
				}

				++stringIndex;
			}

			// Either way we rely on base class to do the correct rendering/offsetting from location.
			base.Draw(drawInfo);
		}

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns>Returns a copy of this instance.</returns>
		public override Primitive CreateCopy()
		{
			return new MultiLineScalableTextString(this);
		}

	}
}
