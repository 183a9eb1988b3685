/*
 * XmlInclude lets XmlSerializer handle the five concrete types through this base type. Subclasses
 * use the protected helpers to merge their own equality and hash with the base ones.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  [XmlInclude(typeof (EllipseSymbolShape))]
  [XmlInclude(typeof (RectangleSymbolShape))]
  [XmlInclude(typeof (LineSymbolShape))]
  [XmlInclude(typeof (PolylineSymbolShape))]
  [XmlInclude(typeof (PolygonSymbolShape))]
  public abstract class SymbolShape : IEquatable<SymbolShape>
  {
    private static readonly EqualityBuilder<SymbolShape> _equalityBuilder = new EqualityBuilder<SymbolShape>();

    public bool Equals(SymbolShape other) => SymbolShape._equalityBuilder.Equals(this, other);

    public override bool Equals(object obj) => this.Equals(obj as SymbolShape);

    public override int GetHashCode() => SymbolShape._equalityBuilder.GetHashCode(this);

    protected bool EqualsCombined(bool equals1, bool equals2) => equals1 && equals2;

    protected int GetCombinedHashCode(int hashcode1, int hashcode2)
    {
      // Addition binds tighter than XOR, so this computes (hashcode1 * 33) ^ hashcode2; for 1 and
      // 2 it gives 33 ^ 2 = 35, and overflow wraps in an unchecked context.
      return (hashcode1 << 5) + hashcode1 ^ hashcode2;
    }
  }
}
