/*
 * Holds the material category rules of a material cost scheme and writes them back in one
 * transaction, in the same way as the component rule collection. Commit commits each active handle
 * outside the lock and deletes every originally loaded rule whose Id no longer appears among the
 * active handles.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialCostMaterialCategoryRuleCollection : SelectableHandleCollection<MaterialCostMaterialCategoryRuleHandle, IMaterialCostMaterialCategoryRuleProvider>
	{
		public MaterialCostMaterialCategoryRuleCollection(IMaterialCostSchemeProvider parentProvider)
		{
			// Nothing is loaded for a null scheme provider; otherwise the callback selects the
			// first active rule, or null when there are none.
			if (parentProvider != null)
				InitializeProviders(parentProvider.GetMaterialCostMaterialCategoryRules(), () => Selected = ActiveList.FirstOrDefault());
		}

		internal void Commit(Transaction transaction, IMaterialCostSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, IMaterialCostMaterialCategoryRuleProvider> changedProviders = new Dictionary<Guid, IMaterialCostMaterialCategoryRuleProvider>();
			List<IMaterialCostMaterialCategoryRuleProvider> newProviders = new List<IMaterialCostMaterialCategoryRuleProvider>();

			MaterialCostMaterialCategoryRuleHandle[] activeList;
			lock (Lock)
			{
				// Keyed by rule Id, so duplicate original Ids would make Add throw; entries left
				// after the handle loop are deleted and flag syncInfo.
				foreach (IMaterialCostMaterialCategoryRuleProvider provider in OriginalProviders)
					changedProviders.Add(provider.MaterialCostMaterialCategoryRule.Id, provider);

				activeList = ActiveList.ToArray();
			}

			foreach (MaterialCostMaterialCategoryRuleHandle handle in activeList)
			{
				newProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				changedProviders.Remove(handle.Id);
			}

			foreach (IMaterialCostMaterialCategoryRuleProvider provider in changedProviders.Values)
			{
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}

			// The array of committed providers, one per active handle, is handed to
			// OnCommitComplete through the transaction's callback.
			transaction.AddCallback<IMaterialCostMaterialCategoryRuleProvider[]>(OnCommitComplete, newProviders.ToArray());
		}

		protected override MaterialCostMaterialCategoryRuleHandle CreateItem(IMaterialCostMaterialCategoryRuleProvider provider)
		{
			return new MaterialCostMaterialCategoryRuleHandle(provider);
		}
	}
}
