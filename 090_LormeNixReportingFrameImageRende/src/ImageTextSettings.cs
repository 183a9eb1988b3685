/*
 * Plain value holder for one text placement: its angle, flag value, location and text size.
 */
using System;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal struct ImageTextSettings
  {
    public Double Angle;
    public UInt32 Flag;
    public Vector2 Location;
    public Double TextSize;
  }
}
