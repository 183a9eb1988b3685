/*
 * Straight segment between (X1, Y1) and (X2, Y2), with each coordinate rounded to two decimals on
 * set and written as an XML attribute. Equals requires both the coordinate comparison from a
 * static EqualityBuilder and the SymbolShape base comparison. The hash code mixes the base hash
 * with the coordinate hash.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class LineSymbolShape : SymbolShape, IEquatable<LineSymbolShape>
  {
    private double _x1;
    private double _y1;
    private double _x2;
    private double _y2;
    private static readonly EqualityBuilder<LineSymbolShape> _equalityBuilder = new EqualityBuilder<LineSymbolShape>().With<double>((Expression<Func<LineSymbolShape, double>>) (c => c.X1)).With<double>((Expression<Func<LineSymbolShape, double>>) (c => c.Y1)).With<double>((Expression<Func<LineSymbolShape, double>>) (c => c.X2)).With<double>((Expression<Func<LineSymbolShape, double>>) (c => c.Y2));

    [XmlAttribute]
    public double X1
    {
      get => this._x1;
      // Rounding on set stores 1.236 as 1.24, so values compare and serialize alike after a round
      // trip; Math.Round uses banker's rounding at exact midpoints.
      set => this._x1 = Math.Round(value, 2);
    }

    [XmlAttribute]
    public double Y1
    {
      get => this._y1;
      set => this._y1 = Math.Round(value, 2);
    }

    [XmlAttribute]
    public double X2
    {
      get => this._x2;
      set => this._x2 = Math.Round(value, 2);
    }

    [XmlAttribute]
    public double Y2
    {
      get => this._y2;
      set => this._y2 = Math.Round(value, 2);
    }

    public bool Equals(LineSymbolShape other)
    {
      return this.EqualsCombined(LineSymbolShape._equalityBuilder.Equals(this, other), base.Equals((SymbolShape) other));
    }

    public override bool Equals(object obj) => this.Equals(obj as LineSymbolShape);

    public override int GetHashCode()
    {
      return this.GetCombinedHashCode(base.GetHashCode(), LineSymbolShape._equalityBuilder.GetHashCode(this));
    }
  }
}
