using System;

using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
  /// <summary>
  /// Provides a unique identifier for a material symbol.
  /// </summary>
  public class MaterialSymbolKey
  {
    #region Private Fields

    private readonly MaterialKey _materialKey;
    private readonly Guid _blockId;
    private readonly byte _displayIndex;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets a key that represents a structural member.
    /// </summary>
    public MaterialKey MaterialKey
    {
      get
      {
        return _materialKey;
      }
    }

    /// <summary>
    /// Gets a unique ID that identifies the symbol.
    /// </summary>
    public Guid BlockId
    {
      get
      {
        return _blockId;
      }
    }
    
    /// <summary>
    /// Gets the index that represents the display setting.
    /// </summary>
    public byte DisplayIndex
    {
      get
      {
        return _displayIndex;
      }
    }
    
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MaterialSymbolKey"/> class.
    /// </summary>
    /// <param name="materialKey">The <see cref="MaterialKey"/> that represents a structural member.</param>
    /// <param name="blockId">a unique identifier for this key.</param>
    /// <param name="displayIndex">index.</param>
    public MaterialSymbolKey(MaterialKey materialKey, Guid blockId, byte displayIndex)
    {
      _materialKey = materialKey;
      _blockId = blockId;
      _displayIndex = displayIndex;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether this <see cref="MaterialSymbolKey"/> instance is equal to the specified <see cref="MaterialSymbolKey"/>.
    /// </summary>
    /// <param name="key">The <see cref="MaterialSymbolKey"/> to compare this instance with.</param>
    /// <returns>True if the instances are equal, otherwise false.</returns>
    public bool Equals(MaterialSymbolKey key)
    {
      // Delegates to the == operator so null handling and the compared fields are defined in one
      // place. A null argument yields false.
      return this == key;
    }

    #endregion

    #region Overrides of Object

    /// <summary>
    /// Determines whether this <see cref="MaterialSymbolKey"/> instance is equal to the specified <see cref="object"/>.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> The <see cref="object"/> to compare against.</param>
    /// <returns>True if the instances are equal, otherwise false.</returns>
    public override bool Equals(object obj)
    {
      // Anything that is not a MaterialSymbolKey becomes null through the cast and so compares
      // unequal.
      return Equals(obj as MaterialSymbolKey);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
    public override int GetHashCode()
    {
      // Combines the three parts by XOR. A byte hashes to its own value, so display index 3 flips
      // the two lowest bits. Because equality looks only at the member key's EntityID, hashed
      // lookups need MaterialKey hash codes that agree whenever EntityID agrees.
      return _materialKey.GetHashCode() ^ _blockId.GetHashCode() ^ _displayIndex.GetHashCode();
    }

    #endregion

    #region Operators

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="x">This <see cref="MaterialSymbolKey"/>.</param>
    /// <param name="y">The <see cref="MaterialSymbolKey"/> to compare against.</param>
    /// <returns>True if the two instances are equal, otherwise false.</returns>
    public static bool operator ==(MaterialSymbolKey x, MaterialSymbolKey y)
    {
      // ReferenceEquals is used instead of == so this operator does not call itself. It also makes
      // two null keys equal.
      if(ReferenceEquals(x, y))
      {
        return true;
      }

      // Exactly one side is null at this point.
      if(ReferenceEquals(x, null) || ReferenceEquals(y, null))
      {
        return false;
      }

      // Only the EntityID of the member keys is compared, so two distinct MaterialKey objects with
      // the same EntityID match.
      return x._materialKey.EntityID == y._materialKey.EntityID &&
             x._blockId == y._blockId && 
             x._displayIndex == y._displayIndex;
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="x">This <see cref="MaterialSymbolKey"/>.</param>
    /// <param name="y">The <see cref="MaterialSymbolKey"/> to compare against.</param>
    /// <returns>True if the two instances are not equal, otherwise false.</returns>
    public static bool operator !=(MaterialSymbolKey x, MaterialSymbolKey y)
    {
      // Defined through == so the two operators cannot disagree.
      return !(x == y);
    }
    #endregion
  }
}
