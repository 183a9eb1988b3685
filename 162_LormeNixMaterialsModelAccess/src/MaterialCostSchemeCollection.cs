/*
 * Keeps the list of cost schemes under a block and writes it back on commit. Loading pulls the
 * schemes from the block provider and selects the first active one. Commit writes each active
 * non-proxy scheme, then deletes any original non-proxy scheme missing from the active list, and
 * registers one callback with all resulting providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{

  #region MaterialCostSchemeCollection

  public sealed class MaterialCostSchemeCollection : SelectableHandleCollection<MaterialCostSchemeHandle, IMaterialCostSchemeProvider>
  {
    #region Constructors

    internal MaterialCostSchemeCollection(IBlockProvider parentProvider)
    {
      if (parentProvider != null)
      {
        // The selection callback picks the first active handle, or null when the list is empty.
        InitializeProviders (parentProvider.GetMaterialCostSchemes (null), () => { Selected = ActiveList.FirstOrDefault(); });
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Commits the collection's items to the Data Server.
    /// </summary>

    internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
    {
      var deleteSchemes = new Dictionary<Guid, IMaterialCostSchemeProvider>();
      var resultProviders = new List<IMaterialCostSchemeProvider>();
      MaterialCostSchemeHandle[] committedItems;

      // The original providers and the active list are both snapshotted under Lock; the writes
      // then run outside the lock on the copies.
      lock (Lock)
      {
        // Proxy-type schemes are excluded from the deletion candidates, as proxy handles are
        // excluded from committing, so they are neither written nor removed here. Add throws if
        // two original providers share an Id.
        foreach (IMaterialCostSchemeProvider provider in OriginalProviders.Where(p => p.MaterialCostScheme.Type != SchemeType.ProxyCostCategory))
        {
          deleteSchemes.Add(provider.MaterialCostScheme.Id, provider);
        }

        committedItems = ActiveList.Where(mcs => !mcs.IsProxy).ToArray();
      }

      foreach (var item in committedItems)
      {
        resultProviders.Add(item.Commit(transaction, parentProvider, syncInfo));
        // Example: originals A, B, C and active A, C, D commit A, C and D and leave only B to be
        // deleted; removing D's Id is a no-op.
        deleteSchemes.Remove(item.Id);
      }

      //Delete any schemes we weren't passed
      foreach (IMaterialCostSchemeProvider isp in deleteSchemes.Values)
      {
        // The deleted scheme's Id is recorded in syncInfo before the delete is issued.
        syncInfo.AddValue(DataTransfer.MaterialCostSchemesProviderId, isp.MaterialCostScheme.Id.ToString());
        isp.Delete(transaction.Provider, isp);
      }

      transaction.AddCallback<IMaterialCostSchemeProvider[]>(OnCommitComplete, resultProviders.ToArray());
    }

    protected override MaterialCostSchemeHandle CreateItem(IMaterialCostSchemeProvider provider)
    {
      return new MaterialCostSchemeHandle(provider);
    }
    #endregion
  }

  #endregion
}
