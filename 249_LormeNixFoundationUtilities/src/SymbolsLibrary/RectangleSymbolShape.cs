/*
 * Rectangle symbol that adds corner radii RadiusX and RadiusY, rounded to two decimals, to the
 * bounded base. Equals requires matching radii and also the RectangularBoundedSymbolShape
 * comparison, which in turn checks size, margin and the SymbolShape base.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class RectangleSymbolShape : 
    RectangularBoundedSymbolShape,
    IEquatable<RectangleSymbolShape>
  {
    private double _radiusX;
    private double _radiusY;
    private static readonly EqualityBuilder<RectangleSymbolShape> _equalityBuilder = new EqualityBuilder<RectangleSymbolShape>().With<double>((Expression<Func<RectangleSymbolShape, double>>) (c => c.RadiusX)).With<double>((Expression<Func<RectangleSymbolShape, double>>) (c => c.RadiusY));

    [XmlAttribute]
    public double RadiusX
    {
      get => this._radiusX;
      set => this._radiusX = Math.Round(value, 2);
    }

    [XmlAttribute]
    public double RadiusY
    {
      get => this._radiusY;
      set => this._radiusY = Math.Round(value, 2);
    }

    public bool Equals(RectangleSymbolShape other)
    {
      // The cast to RectangularBoundedSymbolShape selects that class's Equals overload, so width,
      // height and margin are compared along with the radii.
      return this.EqualsCombined(RectangleSymbolShape._equalityBuilder.Equals(this, other), base.Equals((RectangularBoundedSymbolShape) other));
    }

    public override bool Equals(object obj) => this.Equals(obj as RectangleSymbolShape);

    public override int GetHashCode()
    {
      return this.GetCombinedHashCode(base.GetHashCode(), RectangleSymbolShape._equalityBuilder.GetHashCode(this));
    }
  }
}
