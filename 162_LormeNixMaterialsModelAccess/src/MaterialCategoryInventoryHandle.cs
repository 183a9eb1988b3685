using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// The material category inventory handle class.
  /// </summary>
  public sealed class MaterialCategoryInventoryHandle : HandleBase<IMaterialCategoryInventoryProvider>
  {
    #region Fields

    /// <summary>
    /// Always non-null after either constructor; every setter copies into a fresh set rather than
    /// keeping the caller's collection.
    /// </summary>
    private HashSet<Guid> _materialIds = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for the MaterialCategoryInventoryHandle class.
    /// </summary>
    /// <param name="matCatId">The material category id.</param>
    public MaterialCategoryInventoryHandle(Guid matCatId)
    {
      Id = matCatId;

      _materialIds = new HashSet<Guid>();
    }

    /// <summary>
    /// Constructor for the MaterialCategoryInventoryHandle class.
    /// </summary>
    /// <param name="provider">The material category inventory provider.</param>
    public MaterialCategoryInventoryHandle(IMaterialCategoryInventoryProvider provider)
      : base(provider)
    {
      // The handle takes the category id as its own Id, overriding the random Guid from the base
      // class.
      Id = Provider.MaterialCategoryInventory.MaterialCategoryId;
      _materialIds = new HashSet<Guid>(Provider.MaterialCategoryInventory.MaterialIds);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// List of the material Ids in the category's inventory.
    /// </summary>
    public IEnumerable<Guid> MaterialIDs
    {
      get { return _materialIds; }
      set
      {
        // This is a reference comparison, so passing an equal but distinct set still replaces the
        // set and raises the change event.
        if (value != _materialIds)
        {
          // A copy is stored so later edits to the caller's collection cannot change this
          // inventory.
          _materialIds = new HashSet<Guid>(value);
          OnPropertyChanged(nameof(MaterialIDs));
        }
      }
    }

    /// <summary>
    /// The material in inventory flag.
    /// </summary>
    /// <param name="materialId">The material Id.</param>
    /// <returns>True if the material is in inventory.</returns>
    public bool this[Guid materialId]
    {
      get { return _materialIds.Contains(materialId); }
      set
      {
        // Setting a flag to its current value does nothing and raises no event.
        if (value != this[materialId])
        {
          if (value)
          {
            _materialIds.Add(materialId);
          }
          else
          {
            _materialIds.Remove(materialId);
          }

          // The event name is the literal "InInventory", not MaterialIDs, so listeners for
          // MaterialIDs are not told about single-item edits.
          OnPropertyChanged("InInventory");
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Material inventory changed event handler.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event args.</param>
    public void OnInventoryPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only InInventory changes are mirrored; every other property name on the sender is ignored.
      if (e.PropertyName == nameof(InventoryHandle.InInventory))
      {
        var inventoryHandle = sender as InventoryHandle;

        if (inventoryHandle == null)
        {
          var errorText = "Expecting sender to be of type InventoryHandle" +
                          " instead sender is of type " + sender.GetType().ToString();
          // A sender of the wrong type is treated as a wiring error and throws instead of being
          // ignored.
          throw new ArgumentOutOfRangeException(nameof(sender), errorText);
        }

        if (inventoryHandle.InInventory)
        {
          _materialIds.Add(inventoryHandle.MaterialId);
        }
        else
        {
          _materialIds.Remove(inventoryHandle.MaterialId);
        }

        OnPropertyChanged(nameof(MaterialIDs));
      }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Rollback changes.
    /// </summary>
    internal void Rollback()
    {
      // Without a provider there is no stored state, so rollback empties the inventory.
      if (Provider != null)
      {
        MaterialIDs = new HashSet<Guid>(Provider.MaterialCategoryInventory.MaterialIds);
      }
      else
      {
        MaterialIDs = new HashSet<Guid>();
      }
    }

    /// <summary>
    /// Commit changes to the model layer.
    /// </summary>
    /// <param name="transaction">The transaction to commit to.</param>
    /// <param name="parentProvider">The material category inventory's parent component</param>
    /// <returns>The model collection of material category inventories.</returns>
    internal IMaterialCategoryInventoryProvider Commit(Transaction transaction,
                                                       IBlockProvider parentProvider)
    {
      IMaterialCategoryInventoryProvider ret;

      // A handle with no provider has never been stored, so it is inserted even when nothing is
      // marked altered.
      if (Altered || (Provider == null))
      {
        MaterialCategoryInventory mci = new MaterialCategoryInventory(Id, _materialIds);

        ret = (Provider != null) ? Provider.Update(transaction.Provider, mci, parentProvider.Block.Id) :
                                    parentProvider.InsertMaterialCategoryInventory(transaction.Provider, mci);

        // The callback stores the returned provider and clears Altered only once the transaction
        // completes.
        transaction.AddCallback<IMaterialCategoryInventoryProvider>(OnCommitComplete, ret);
      }
      else
      {
        ret = Provider;
      }

      return ret;
    }

    /// <summary>
    /// Gets any changes to the inventory.
    /// </summary>
    /// <returns>A tuple of Guid collections where entry 0 is the added materials and entry 1 is
    /// the removed materials.</returns>
    internal (IEnumerable<Guid> addedMaterialIds, IEnumerable<Guid> removedMaterialIds) GetChanges()
    {
      IEnumerable<Guid> added = null;
      IEnumerable<Guid> removed = null;

      // Both results stay null when unchanged or never stored; callers must handle null, not just
      // empty.
      if (Altered && (Provider != null))
      {
        // Except is lazy, so these sequences are evaluated against the set as it is when
        // enumerated, not when returned.
        added = _materialIds.Except(Provider.MaterialCategoryInventory.MaterialIds);
        removed = Provider.MaterialCategoryInventory.MaterialIds.Except(_materialIds);
      }

      return (added, removed);
    }

    /// <summary>
    /// Applies any changes to underlying inventory provider.
    /// </summary>
    /// <param name="addedMaterials">The materials addeded.</param>
    /// <param name="removedMaterials">The materials removed.</param>
    internal void ApplyChanges(IEnumerable<Guid> addedMaterials, IEnumerable<Guid> removedMaterials)
    {
      if ((addedMaterials != null) && (addedMaterials.Any()))
      {
        foreach (Guid id in addedMaterials)
        {
          if (!_materialIds.Contains(id))
          {
            _materialIds.Add(id);
          }
        }

        // Altered is set whenever the added list is non-empty, even if every id was already
        // present.
        Altered = true;
      }

      if ((removedMaterials != null) && (removedMaterials.Any()))
      {
        foreach (Guid id in removedMaterials)
        {
          if (_materialIds.Contains(id))
          {
            _materialIds.Remove(id);
          }
        }

        // As above, a non-empty removed list marks the handle altered even when none of its ids
        // were present.
        Altered = true;
      }
    }

    #endregion
  }
}
