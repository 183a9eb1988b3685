/*
 * Internal 3D projection choice: perspective or orthographic.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  internal enum ThreeDPropertiesProjectionModeEnum
  {
    Perspective,
    Orthographic
  }
}
