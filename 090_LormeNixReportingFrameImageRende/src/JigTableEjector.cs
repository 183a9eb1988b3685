/*
 * Holds a jig table ejector's label and its horizontal position, scaled into internal units once
 * when it is built from the supplied ejector data.
 */
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// This class handles the logic for drawing and labelling jig ejectors.
  /// </summary>
  public class JigTableEjector
  {
    private double     _xPosition;
    private string     _label;

    public double XPosition
    {
      get
      {
        return _xPosition;
      }
    }

    public string Label 
    {
      get
      {
        return _label;
      }
    }

    public JigTableEjector(IJigTableEjector ejector, Vector2 scaleToInternalUnits)
    {
      // Only the X scale factor is used, so an ejector at X 10 with a scale X of 2.5 is stored at
      // 25.
      _xPosition = ejector.XPosition * scaleToInternalUnits.X;
      _label = ejector.Label;
    }
  }
}
