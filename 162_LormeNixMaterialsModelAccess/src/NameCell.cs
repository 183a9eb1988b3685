using System;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Simple class to associate text with an order key in a grid cell/entity.
  /// </summary>
  public sealed class NameCell : IComparable<NameCell>, IComparable
  {
    private int _order;

    private readonly string _name;

    /// <summary>
    /// The order within the group, used for sorting.
    /// </summary>
    public int Order
    {
      get { return _order; }
      set { _order = value; }
    }

    /// <summary>
    /// Return the text/name for this particular cell.
    /// </summary>
    public string Text
    {
      get { return _name; }
    }

    /// <summary>
    /// Instantiate a NameCell.
    /// </summary>
    /// <param name="name">The name for this particular cell.</param>
    public NameCell(string name)
    {
      _order = 0;
      _name = name;
    }

    /// <summary>
    /// Instantiate a NameCell.
    /// </summary>
    /// <param name="order">The order to sort this cell in the table.</param>
    /// <param name="name">The name for this particular cell.</param>
    public NameCell(int order, string name)
    {
      _order = order;
      _name = name;
    }

    /// <summary>
    /// The name of the cell.
    /// </summary>
    /// <returns>The text for the cell.</returns>
    public override string ToString()
    {
      return _name;
    }

    /// <summary>
    /// A name cell is equal to another when their names are equal.
    /// </summary>
    /// <param name="obj">The object being tested for equality.</param>
    /// <returns>True if <see cref="NameCell.Text"/> is equal.</returns>
    public override bool Equals(Object obj)
    {
      // Any object whose ToString matches the text counts as equal, a plain string included, and
      // Order is ignored.
      return obj != null && _name.Equals(obj.ToString());
    }

    /// <summary>
    /// Hash code for the cell
    /// </summary>
    public override int GetHashCode()
    {
      // The hash uses only the text, matching Equals, so Order can change while a cell sits in a
      // hash set.
      return _name.GetHashCode();
    }

    /// <summary>
    /// Compares two name cells together comparing their orders, and then their
    /// text.
    /// </summary>
    /// <param name="other">The cell to test for.</param>
    /// <returns>Negative if less, zero when equal, positive if greater.</returns>
    public int CompareTo(NameCell other)
    {
      // Order decides first: orders 2 and 5 give -1. Only equal orders fall back to a
      // culture-sensitive text compare.
      return _order == other._order
        ? String.Compare(_name, other._name)
        : Math.Sign(_order - other._order);
    }

    /// <summary>
    /// Check for equality of two cells.
    /// </summary>
    public static bool operator ==(NameCell a, NameCell b)
    {
      if (Object.ReferenceEquals(a, b))
      {
        return true;
      }
      // The casts to object keep these null checks from calling this operator again.
      if ((object)a == null || (object)b == null)
      {
        return false;
      }
      return a.Equals(b);
    }

    public static bool operator !=(NameCell a, NameCell b)
    {
      return !(a == b);
    }

    public int CompareTo(object obj)
    {
      // Any object that is not a NameCell throws InvalidCastException here.
      return CompareTo((NameCell)obj);
    }
  }
}
