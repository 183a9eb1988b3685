/*
 * Marker shapes, with None, Auto and NotSet as the non-shape choices; internal to this assembly.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  internal enum MarkerTypeEnum {
    None,
    Square,
    Circle,
    Diamond,
    Triangle,
    Cross,
    Auto,
    NotSet
  }
}
