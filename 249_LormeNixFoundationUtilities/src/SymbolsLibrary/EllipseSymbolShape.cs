/*
 * Ellipse shape that adds nothing to its bounded base's width, height and margin.
 */
namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class EllipseSymbolShape : RectangularBoundedSymbolShape
  {
  }
}
