/*
 * Thumb that returns no layout clip when ClipToBounds is false, and otherwise the base clip.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LormeNix.Reporting.Controls
{
  public class ClipToBoundsFriendlyThumb : Thumb
  {
    protected override Geometry GetLayoutClip (Size layoutSlotSize)
    {
      if (!ClipToBounds)
        return null;

      return base.GetLayoutClip (layoutSlotSize);
    }
  }
}
