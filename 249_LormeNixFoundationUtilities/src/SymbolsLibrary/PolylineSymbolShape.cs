/*
 * Point-list shape that ShapesXMLConverter.ToShape turns into a WPF Polyline.
 */
namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class PolylineSymbolShape : PointsSymbolShape
  {
  }
}
