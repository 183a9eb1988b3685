/*
 * Internal 3D shading level: none, simple or real.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  internal enum ThreeDPropertiesShadingEnum
  {
    None,
    Simple,
    Real
  }
}
