/*
 * Internal 3D drawing style choice: cylinder or cube shapes.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  internal enum ThreeDPropertiesDrawingStyleEnum
  {
    Cylinder,
    Cube
  }
}
