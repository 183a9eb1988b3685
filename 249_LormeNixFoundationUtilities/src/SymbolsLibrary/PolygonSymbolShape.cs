/*
 * Point-list shape that ShapesXMLConverter.ToShape turns into a WPF Polygon.
 */
namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class PolygonSymbolShape : PointsSymbolShape
  {
  }
}
