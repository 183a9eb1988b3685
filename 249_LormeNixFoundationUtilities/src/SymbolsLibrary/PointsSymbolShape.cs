/*
 * Base for shapes defined by a list of points, stored rounded to two decimals. XML carries the
 * points as one Points attribute, which the WPF PointCollection type converter formats and parses
 * with the invariant culture, while code works with the Points sequence. Equality and hashing
 * combine the point sequence with the SymbolShape base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public abstract class PointsSymbolShape : 
    SymbolShape,
    IEquatable<PointsSymbolShape>
  {
    private static readonly TypeConverter _pointsConverter = TypeDescriptor.GetConverter(typeof (PointCollection));
    private readonly List<Point> _points = new List<Point>();
    private static readonly EqualityBuilder<PointsSymbolShape> _equalityBuilder = new EqualityBuilder<PointsSymbolShape>().WithEnumerable<IEnumerable<Point>>((System.Linq.Expressions.Expression<Func<PointsSymbolShape, IEnumerable<Point>>>) (c => c.Points));

    [XmlAttribute("Points")]
    public string PointsAsString
    {
      get => PointsSymbolShape._pointsConverter.ConvertToInvariantString((object) new PointCollection((IEnumerable<Point>) this._points));
      // A null or empty attribute clears the list without calling the converter.
      set => this.Points = string.IsNullOrEmpty(value) ? (IEnumerable<Point>) null : (IEnumerable<Point>) PointsSymbolShape._pointsConverter.ConvertFromInvariantString(value);
    }

    [XmlIgnore]
    public IEnumerable<Point> Points
    {
      get => (IEnumerable<Point>) this._points;
      set
      {
        // Taking a ToList snapshot before Clear matters when value is this same list, as in
        // shape.Points = shape.Points; enumerating it after Clear would yield nothing.
        List<Point> points = (value ?? Enumerable.Empty<Point>()).ToList();
        this._points.Clear();
        foreach (Point point in points)
          this._points.Add(new Point(Math.Round(point.X, 2), Math.Round(point.Y, 2)));
      }
    }

    public bool Equals(PointsSymbolShape other)
    {
      return this.EqualsCombined(PointsSymbolShape._equalityBuilder.Equals(this, other), base.Equals((SymbolShape) other));
    }

    public override bool Equals(object obj) => this.Equals(obj as PointsSymbolShape);

    public override int GetHashCode()
    {
      return this.GetCombinedHashCode(base.GetHashCode(), PointsSymbolShape._equalityBuilder.GetHashCode(this));
    }
  }
}
