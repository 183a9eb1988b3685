/*
 * Plain record of one board's end distance, X and Y spacing, thickness, stiffness, column count
 * and splice angle.
 */
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal struct BoardInfo
  {
    public Double EndDistance;
    public Double DistanceX;
    public Double DistanceY;
    public Double Thickness;
    public Double Stiffness;
    public Int32 NumberOfColumns;
    public Double SpliceAngle;
  }
}
