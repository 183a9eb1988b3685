/*
 * Models one side of a bearing's bounding rectangle as a contact edge. Corner indices 0 to 3
 * resolve to that rectangle's corners. Bearings always count as clockwise when the base class
 * derives the outward normal. ToString names the side from the pair of corners it joins.
 */
using LormeNix.Reporting.FrameImageHelper.Trusses;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Linq;
using System.Text;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class BearingContactEdge : ContactEdge
  {
    public override bool IsSourceClockwise => true;

    public BearingContactEdge(ContactPolygon parent, int startPtIndex, double startParam, int endPtIndex, double endParam)
      : base(parent, ContactEdgeType.Bearing, startPtIndex, startParam, endPtIndex, endParam)
    { }

    /// <summary>
    /// Index 0 is Origin, 1 is YExtremeX, 2 is Extreme and 3 is XExtremeY; any other index throws
    /// IndexOutOfRangeException, so bearing edges must use corners 0 to 3.
    /// </summary>
    public static Vector2 GetBearingPoint(Bearing bearing, int index)
    {
      switch (index)
      {
        case 0: return bearing.BoundingRectangle.Origin;
        case 1: return bearing.BoundingRectangle.YExtremeX;
        case 2: return bearing.BoundingRectangle.Extreme;
        case 3: return bearing.BoundingRectangle.XExtremeY;
        default:
          throw new IndexOutOfRangeException();
      }
    }

    /// <summary>
    /// Parent.Source must be a Bearing, or the cast throws InvalidCastException.
    /// </summary>
    protected override Vector2 GetIndexedPoint(int index) => GetBearingPoint((Bearing)Parent.Source, index);

    public override string ToString()
    {
      // Each in-range end corner sets its own bit. For example, start 0 and end 1 give 0b0011,
      // labelled "Top Edge". Out-of-range indices, equal indices or non-adjacent corners fall to
      // "Invalid Edge".
      uint sideFlags = 0;
      for (int flagIndex = 0; flagIndex < 2; ++flagIndex)
      {
        int ptIndex = (flagIndex == 1) ? StartPointIndex : EndPointIndex;
        if (ptIndex >= 0 && ptIndex < 4)
        {
          sideFlags |= 1U << ptIndex;
        }
      }

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Bearing[{0}] ", ((Bearing)Parent.Source).RefId);

      switch (sideFlags)
      {
        case 0b0011: sb.Append("Top Edge"); break;
        case 0b0110: sb.Append("Right Edge"); break;
        case 0b1100: sb.Append("Bottom Edge"); break;
        case 0b1001: sb.Append("Left Edge"); break;
        default: sb.AppendFormat("Invalid Edge"); break;
      }

      sb.AppendFormat(" ({0:F3}->{1:F3})", StartParameter, EndParameter);

      if (SharedEdge != null)
      {
        sb.AppendFormat(" contacts {0}", SharedEdge.Parent);
      }

      return sb.ToString();
    }
  }
}
