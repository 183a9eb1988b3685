/*
 * Named positions 0 to 7 for the points of a boundary. The first four are tick corners and the
 * last four are text corners, each group listed in its own order. LastBoundaryPoint, 8, equals how
 * many points there are.
 */
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal static class PointPolygon
  {
    public const Int32 TickTopLeft = 0;
    public const Int32 TickBottomLeft = 1;
    public const Int32 TickBottomRight = 2;
    public const Int32 TickTopRight = 3;
    public const Int32 TextBottomRight = 4;
    public const Int32 TextTopRight = 5;
    public const Int32 TextTopLeft = 6;
    public const Int32 TextBottomLeft = 7;
    public const Int32 LastBoundaryPoint = 8;
  }
}
