/*
 * Pairs a fixed identity, a user-defined flag and a composite shape with a mutable sort order, and
 * compares all four through a static EqualityBuilder. The static Width and Height are shared by
 * every symbol and are not compared.
 */
using System;
using System.Linq.Expressions;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public sealed class Symbol
  {
    public static readonly float Width = 30f;
    public static readonly float Height = 30f;
    private static readonly EqualityBuilder<Symbol> _equalityBuilder = new EqualityBuilder<Symbol>().With<Guid>((Expression<Func<Symbol, Guid>>) (c => c.Id)).With<bool>((Expression<Func<Symbol, bool>>) (c => c.IsUserDefined)).With<int>((Expression<Func<Symbol, int>>) (c => c.SortOrder)).With<CompositeSymbolShape>((Expression<Func<Symbol, CompositeSymbolShape>>) (c => c.Composite));
    private readonly Guid _id;
    private readonly bool _isUserDefined;
    private int _sortOrder;
    private readonly CompositeSymbolShape _composite;

    public Guid Id => this._id;

    public bool IsUserDefined => this._isUserDefined;

    public int SortOrder
    {
      get => this._sortOrder;
      // SortOrder is part of equality and the hash code, so changing it while the symbol is a key
      // in a hash-based collection leaves it in the wrong bucket.
      set => this._sortOrder = value;
    }

    public CompositeSymbolShape Composite => this._composite;

    public Symbol(
      Guid id,
      bool isUserDefined,
      int sortOrder,
      CompositeSymbolShape composite)
    {
      this._id = id;
      this._isUserDefined = isUserDefined;
      this._sortOrder = sortOrder;
      // A null composite throws ArgumentNullException, so Composite is never null.
      this._composite = composite ?? throw new ArgumentNullException(nameof (composite));
    }

    public override bool Equals(object obj) => Symbol._equalityBuilder.Equals(this, obj as Symbol);

    public override int GetHashCode() => Symbol._equalityBuilder.GetHashCode(this);
  }
}
