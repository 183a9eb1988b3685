using System;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Class for holding material block data.
  /// </summary>
  public class MaterialBlockData
  {
    #region Fields

    /// <summary>
    /// The block's collections are captured once at construction, so later lookups always read
    /// these same handles.
    /// </summary>
    private readonly MaterialCategoryInventoryHandle _inventory;
    private readonly ColorListHandle _colors;
    private readonly MaterialSymbolListHandle _primarySymbols;
    private readonly MaterialSymbolListHandle _secondarySymbols;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for the MaterialBlockData class.
    /// </summary>
    /// <param name="block">Block handle.</param>
    /// <param name="matCat">Material category handle.</param>
    public MaterialBlockData(BlockHandle block, MaterialCategoryHandle matCat)
    {
      // The inventory is picked by the category's Id, so each instance answers stock questions for
      // one category only.
      _inventory = block.InventoryCollection[matCat.Id];
      // Only the first colour list of the block is used; a block with no colour lists fails here
      // rather than at lookup.
      _colors = block.ColorListCollection[0];
      _primarySymbols = block.PrimaryMaterialSymbolList;
      _secondarySymbols = block.SecondaryMaterialSymbolList;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Material in inventory function.
    /// </summary>
    /// <param name="materialId">Material Id.</param>
    /// <returns>True if material is in inventory.</returns>
    public bool InInventory(Guid materialId)
    {
      return _inventory[materialId];
    }

    /// <summary>
    /// Returns the color string for the given material.
    /// </summary>
    /// <param name="materialId">The material id.</param>
    /// <returns>The color string.</returns>
    public string ColorString(Guid materialId)
    {
      return _colors[materialId];
    }

    /// <summary>
    /// Returns the primary symbol for the given material.
    /// </summary>
    /// <param name="materialId">The material id.</param>
    /// <returns>The primary material symbol.</returns>
    public MaterialSymbolHandle PrimarySymbol(Guid materialId)
    {
      // Find returns the handle whose Id matches, or null when the material has no symbol in this
      // list.
      return _primarySymbols.MaterialSymbolCollection.Find(materialId);
    }

    /// <summary>
    /// Returns the secondary symbol for the given material.
    /// </summary>
    /// <param name="materialId">The material id.</param>
    /// <returns>The secondary material symbol.</returns>
    public MaterialSymbolHandle SecondarySymbol(Guid materialId)
    {
      return _secondarySymbols.MaterialSymbolCollection.Find(materialId);
    }

    #endregion
  }
}
