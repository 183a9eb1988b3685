/*
 * Shared 0.001 tolerances for comparing world-space vectors, segments and distances against each
 * other.
 */
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
  public static class DrawingConstants
  {
    public const Double WorldVectorEqualityTolerance = 0.001; // 1 micron
    public const Double WorldSegmentEqualityTolerance = 0.001; // 1 micron
    public const Double WorldDistanceTolerance = 0.001; // 1 micron
  }
}
