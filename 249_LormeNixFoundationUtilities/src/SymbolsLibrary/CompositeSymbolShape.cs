/*
 * Holds an ordered array of symbol shapes that serializes as a Shapes root, with each child
 * element named by its shape type. Equality and the hash code come from a shared EqualityBuilder
 * that registers Shapes as an enumerable member. Clone copies the composite by writing it to XML
 * text and reading it back, so the copy holds only what the XML carries.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  [XmlRoot("Shapes")]
  public sealed class CompositeSymbolShape : IEquatable<CompositeSymbolShape>
  {
    private SymbolShape[] _shapes = new SymbolShape[0];
    private static readonly EqualityBuilder<CompositeSymbolShape> _equalityBuilder = new EqualityBuilder<CompositeSymbolShape>().WithEnumerable<SymbolShape[]>((System.Linq.Expressions.Expression<Func<CompositeSymbolShape, SymbolShape[]>>) (c => c.Shapes));

    [XmlElement("Ellipse", typeof (EllipseSymbolShape))]
    [XmlElement("Rectangle", typeof (RectangleSymbolShape))]
    [XmlElement("Line", typeof (LineSymbolShape))]
    [XmlElement("Polyline", typeof (PolylineSymbolShape))]
    [XmlElement("Polygon", typeof (PolygonSymbolShape))]
    public SymbolShape[] Shapes
    {
      get => this._shapes;
      // Null becomes an empty array, so Shapes is never null and callers can enumerate it without
      // a check.
      set => this._shapes = value ?? new SymbolShape[0];
    }

    public bool Equals(CompositeSymbolShape other)
    {
      return CompositeSymbolShape._equalityBuilder.Equals(this, other);
    }

    public override bool Equals(object obj) => this.Equals(obj as CompositeSymbolShape);

    public override int GetHashCode() => CompositeSymbolShape._equalityBuilder.GetHashCode(this);

    public CompositeSymbolShape Clone()
    {
      return ShapesXMLConverter.ToCompositeSymbolShape(ShapesXMLConverter.ToXml(this));
    }
  }
}
