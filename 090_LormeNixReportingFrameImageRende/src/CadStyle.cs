using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// Pen pattern, weight, scale and colours for CAD drawing, with null pen and brush when no line
  /// or fill is set.
  /// </summary>
  internal class CadStyle : ILoggable
  {
    PenType _lineStyle;
    int _lineWeight;
    double _lineScale;
    Colour _lineColour;
    Colour _fillColour;

    public PenType LineStyle => _lineStyle;
    public int LineWeight => _lineWeight;
    public double LineScale => _lineScale;
    public Colour LineColour => _lineColour;
    public Colour FillColour => _fillColour;


    public bool HasPen
    {
      get { return _lineStyle != PenType.None; }
    }

    public bool HasFill
    {
      // A fully transparent fill colour means no brush is selected at all.
      get { return _fillColour.Alpha != 0; }
    }

    public CadStyle()
    {
      _lineColour = Colour.Black;
      _fillColour = Colour.Transparent;
    }

    internal void InitialiseData(PenType lineStyle, int lineWeight, double lineScale, string lineColour, string fillColour, ColourParser colourParser)
    {
      _lineStyle = lineStyle;
      _lineWeight = lineWeight;
      _lineScale = lineScale;
      InitialiseColours(lineColour, fillColour, colourParser);
    }

    internal void CalculatePenDetails(OutputContext output, out double weight, out double[] dashes)
    {
      // We want gaps and dots padded out so they are wide enough to "look like" decent gaps/dots
      // The base values are pulled straight out of the working truss code, and may not be optimum
      // in all situations no doubt, but that's not in the scope of a prototype.
      double gap = 40 * output.EffectiveWorldUnitsScale;  // Circle diameter.
      // All three base lengths grow with the output's world unit scale, so patterns keep their
      // look at any zoom.
      double stroke = 150 * output.EffectiveWorldUnitsScale; // Square size.
      double unit = 45 * output.EffectiveWorldUnitsScale; // Distance between circles and spacing between squashed circles.

      // We want the line weight in world units (10th of an inch) - 
      weight = _lineWeight * unit / 12.0;

      // We attempt to replicate line scaling and rounding from working truss code here, though the calculation is markedly different
      // We use a 96/72 scaling on weights on the basis that WPF is designed for a nominal ppi of 96 rather than 72 (as it's primarily for screen use).
      // After we've scaled things down to suit the user defined weights and scale, we then "reinflate" the padded ones back up to 96/72 scale.
      // In addition, the extra space that we add on for the padded elements is 1 unit... so a weight of 1 would be entirely absorbed by this small
      // incremental increase... but because we're discarding it, the final weight given to the pen will be identical to the non-padded version.
      double cappedScale = Math.Max(_lineScale, 0.1);
      // Line scale is held at 0.1 or more, so a zero or negative scale cannot collapse the
      // pattern. Example: weight 2 and scale 1 give a ratio 1/(2*96/72) = 0.375. A zero line
      // weight keeps a zero pen weight and sizes the pattern for the 0.75 point pen that
      // SelectPen draws a zero weight with.
      double patternWeight = weight != 0 ? weight : 0.75;
      double ourRatioToWeight = cappedScale / (patternWeight * 96.0 / 72.0);
      gap *= ourRatioToWeight;
      stroke *= ourRatioToWeight;
      unit *= ourRatioToWeight;

      switch (_lineStyle)
      {
        // I am struggling to find anywhere that documents specifically how the working truss
        // output works in terms of pen styles, widths, and their padded/rounded calculations.
        // The below calculations have been derived experimentally - using the "current" FrameImager
        // output as the absolute source of authority. Unfortunately this means that some dash patterns
        // that would yield a sensible pen style in a pen style test simply aren't available because
        // the algorithm means that some combinations will simply result in a pen width of zero.
        default:
          // Solid and any unlisted pen type use no dash array.
          dashes = null;
          break;

        case PenType.Dashed:
          dashes = new double[] { stroke, gap }; // A 1 unit gap between long dashes - looks dashed
          break;

        case PenType.Dotted:
          // The literal 1 entries are unscaled, unlike stroke, unit and gap, so dot length stays
          // fixed while the gaps scale.
          dashes = new double[] { 1, unit }; // Short "dashes" with a padded gap - looks dotted
          break;

        case PenType.Center:
          dashes = new double[] { stroke, unit, 1, unit }; // A fairly normal CTR line
          break;

        case PenType.Divided:
          dashes = new double[] { stroke, unit, 1, unit, 1, unit }; // A fairly normal DVDR line
          break;

        case PenType.Border:
          dashes = new double[] { stroke, stroke }; // This one is a mystery - its behaviour doesn't match what should theoretically
          break;                                    // be the closest thing in GDI, which is PS_ALTERNATE (i.e. { 1, 1 }).
      }
    }

    internal void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
    {
      Colour lineColour;
      // Only properties present in the override change; missing or unparsable ones keep the
      // current colour.
      if (styleOverride.TryGetColourProperty("LineColour", colours, out lineColour))
      {
        _lineColour = lineColour;
      }

      Colour fillColour;
      if (styleOverride.TryGetColourProperty("BoxColour", colours, out fillColour))
      {
        _fillColour = fillColour;
      }
    }

    internal void ConfigureOutput(OutputContext output)
    {
      if (HasPen)
      {
        double penWidth;
        double[] penDashes;
        CalculatePenDetails(output, out penWidth, out penDashes);
        output.SelectPen( PenList.Main, LineColour, LineStyle, penWidth, penDashes);
      }
      else
      {
        output.SelectStockObject(StockObject.NullPen);
      }

      if (HasFill)
      {
        output.CurrentBrush = new SolidBrush(FillColour);
      }
      else
      {
        output.SelectStockObject(StockObject.NullBrush);
      }
    }

    internal static Vector2 FindExtremity(ExtremityType extremityType, Vector2Collection points)
    {
      // The first point seeds the choice; an empty collection returns the origin.
      bool isInitial = true;
      Vector2 bestChoice = Vector2.Origin;
      foreach (Vector2 p in points)
      {
        if (isInitial)
        {
          isInitial = false;
          switch (extremityType)
          {
            case ExtremityType.Leftmost:
            case ExtremityType.Topmost:
            case ExtremityType.Rightmost:
            case ExtremityType.Bottommost:
              bestChoice = p;
              continue;

            default:
              bestChoice = Vector2.Origin;
              continue;
          }
        }
        switch (extremityType)
        {
          case ExtremityType.Leftmost:

            // X values within 0.1 count as a tie, broken toward the smaller Y, which is the upper
            // point here.
            var nearValues = Tolerance.IsNearEqual(p.X, bestChoice.X, 0.1);

            if (p.X < bestChoice.X)
            {
              bestChoice = p;
              continue;
            }
            else if (nearValues && p.Y < bestChoice.Y)
            {
              bestChoice = p;
            }

            break;

          case ExtremityType.Topmost:
            // Smaller Y is treated as higher, so Topmost takes the minimum Y and Bottommost the
            // maximum.
            if (p.Y < bestChoice.Y)
            {
              bestChoice = p;
              continue;
            }
            break;

          case ExtremityType.Rightmost:
           
            nearValues = Tolerance.IsNearEqual(p.X, bestChoice.X, 0.1);
            if (p.X > bestChoice.X)
            {
              bestChoice = p;
              continue;
            }
            else if (nearValues && p.Y < bestChoice.Y)
            {
              bestChoice = p;
            }

            break;

          case ExtremityType.Bottommost:
            if (p.Y > bestChoice.Y)
            {
              bestChoice = p;
              continue;
            }
            break;

          default:
            bestChoice = Vector2.Origin;
            break;
        }
      }

      return bestChoice;
    }

    private void InitialiseColours(string lineColour, string fillColour, ColourParser colourParser)
    {
      Colour validatedColour;
      // Empty or unparsable colour text keeps the default black line or transparent fill.
      if (!String.IsNullOrEmpty(lineColour) && colourParser.TryParseColour(lineColour, out validatedColour))
      {
        _lineColour = validatedColour;
      }

      if (!String.IsNullOrEmpty(fillColour) && colourParser.TryParseColour(fillColour, out validatedColour))
      {
        _fillColour = validatedColour;
      }
    }

    /// <summary>
    /// A short identification label for logging, e.g. "#47"
    /// </summary>
    public string LogId => string.Format(System.Globalization.CultureInfo.InvariantCulture, "#{0:D2}", 0);

    /// <summary>
    /// An indication of the type of loggable object, e.g. "BearingLocation"
    /// </summary>
    public string ObjectType => "CadStyle";

    /// <summary>
    /// Writes non-default properties of the object to the stream.
    /// </summary>
    /// <param name="output">The output stream to write to.</param>
    public void DumpState(Log output)
    {
      output.WriteEnumField("Pen Style", _lineStyle);
      output.WriteIntField("Line Weight", _lineWeight);
      output.WriteRealField("Line Scale", _lineScale);
      output.WriteColourField("Line Colour", _lineColour);
      output.WriteColourField("Fill Colour", _fillColour);
    }
  }
}
