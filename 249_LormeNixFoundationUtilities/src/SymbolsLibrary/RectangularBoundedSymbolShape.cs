/*
 * Base for shapes placed by a box: Width, Height and a Thickness margin whose Left and Top give
 * the position that ShapesHelper uses. Each value is rounded to two decimals on set. The margin is
 * held as a Thickness but serialized as a string attribute through the Thickness type converter.
 * Equality and hashing combine all three values with the SymbolShape base.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public abstract class RectangularBoundedSymbolShape : 
    SymbolShape,
    IEquatable<RectangularBoundedSymbolShape>
  {
    private Thickness _margin;
    private double _width;
    private double _height;
    private static readonly TypeConverter _marginConverter = TypeDescriptor.GetConverter(typeof (Thickness));
    private static readonly EqualityBuilder<RectangularBoundedSymbolShape> _equalityBuilder = new EqualityBuilder<RectangularBoundedSymbolShape>().With<double>((Expression<Func<RectangularBoundedSymbolShape, double>>) (c => c.Width)).With<double>((Expression<Func<RectangularBoundedSymbolShape, double>>) (c => c.Height)).With<Thickness>((Expression<Func<RectangularBoundedSymbolShape, Thickness>>) (c => c.Margin));

    [XmlAttribute]
    public double Width
    {
      get => this._width;
      set => this._width = Math.Round(value, 2);
    }

    [XmlAttribute]
    public double Height
    {
      get => this._height;
      set => this._height = Math.Round(value, 2);
    }

    [XmlAttribute("Margin")]
    public string MarginAsString
    {
      get => RectangularBoundedSymbolShape._marginConverter.ConvertToInvariantString((object) this.Margin);
      // An absent or empty attribute yields a zero Thickness. Otherwise the invariant converter
      // parses the text, and the result still passes through the rounding Margin setter.
      set => this.Margin = string.IsNullOrEmpty(value) ? new Thickness() : (Thickness) RectangularBoundedSymbolShape._marginConverter.ConvertFromInvariantString(value);
    }

    [XmlIgnore]
    public Thickness Margin
    {
      get => this._margin;
      // Thickness is a struct, so each side is rounded into a new value; for example, Left 3.14159
      // is stored as 3.14.
      set => this._margin = new Thickness(Math.Round(value.Left, 2), Math.Round(value.Top, 2), Math.Round(value.Right, 2), Math.Round(value.Bottom, 2));
    }

    public bool Equals(RectangularBoundedSymbolShape other)
    {
      return this.EqualsCombined(RectangularBoundedSymbolShape._equalityBuilder.Equals(this, other), base.Equals((SymbolShape) other));
    }

    public override bool Equals(object obj) => this.Equals(obj as RectangularBoundedSymbolShape);

    public override int GetHashCode()
    {
      return this.GetCombinedHashCode(base.GetHashCode(), RectangularBoundedSymbolShape._equalityBuilder.GetHashCode(this));
    }
  }
}
