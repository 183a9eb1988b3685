using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Editable aliases keyed by alias text, compared case-insensitively in the current culture, so
	/// "Oak" and "oak" collide.
	/// </summary>
	public sealed class MaterialAliasCollection
	{
		private LormeNix.Materials.Model.IMaterialAliasProvider[] _originalProviders;
		private readonly Dictionary<string, MaterialAliasHandle> _active;

		public int Count { get { return _active.Count; } }

		internal MaterialAliasCollection(LormeNix.Materials.Model.IDataProvider parentProvider)
		{
			if (parentProvider == null)
			{
				_originalProviders = new LormeNix.Materials.Model.IMaterialAliasProvider[0];
				_active = new Dictionary<string, MaterialAliasHandle>(System.StringComparer.CurrentCultureIgnoreCase);
			}
			else
			{
				var providers = parentProvider.GetMaterialAliases(null);
				_active = providers.Select(provider => new MaterialAliasHandle(provider)).ToDictionary(m => m.Alias, m => m, System.StringComparer.CurrentCultureIgnoreCase);
				_originalProviders = providers.ToArray();
			}
		}


		internal void Commit(Transaction transaction, LormeNix.Materials.Model.IDataProvider parentProvider, DataSyncInfo syncInfo)
		{
			//
			// Prepare a collection of original providers.  When the commit is performed the operation will remove the element from it.  When the operation is done, anything left in the collection must be explicitly deleted
			//
			var origProviders = new Dictionary<Guid, LormeNix.Materials.Model.IMaterialAliasProvider>();
			foreach (var provider in _originalProviders)
			{
				// The snapshot is keyed by material id, while _active is keyed by alias text.
				origProviders.Add(provider.Alias.MaterialId, provider);
			}

			//
			// Commit the elements that have changed.  Collect the anything that is tagged for defult deletion.  This will form the provider
			// mutate list for the default provider
			//
			var commitResults = new List<LormeNix.Materials.Model.IMaterialAliasProvider>();
			var providerAliases = new List<LormeNix.Materials.Model.MaterialAlias>();
			foreach (MaterialAliasHandle materialAlias in _active.Values)
			{
				LormeNix.Materials.Model.MaterialAlias defProviderAlias;
				// Changed aliases are gathered into one batch instead of written one by one.
				commitResults.Add(materialAlias.GetCommitData(transaction, parentProvider, out defProviderAlias));
				if (defProviderAlias != null)
				{
					providerAliases.Add(defProviderAlias);
				}

				origProviders.Remove(materialAlias.MaterialId);
			}

			//
			// Delete anything left in the original list
			//
			foreach (LormeNix.Materials.Model.IMaterialAliasProvider provider in origProviders.Values)
			{
				// A removed alias is sent as an empty alias for its material; that is how deletion
				// reaches the store.
				var defProviderAlias = new LormeNix.Materials.Model.MaterialAlias(provider.Alias.MaterialId, string.Empty);
				providerAliases.Add(defProviderAlias);
			}

			//
			// Commit the single transaction that makes changes to the DefaultProvider
			//
			if (providerAliases.Any())
			{
				// Sync is flagged only when something changed, but the update call below always
				// runs, even with an empty list.
				syncInfo.AddValue(DataTransfer.MaterialAliasesProviderId, "All");
			}
			parentProvider.UpdateMaterialAliases(transaction.Provider, providerAliases);

			//
			// Add call back to finish the Material Aliases process
			//
			transaction.AddCallback<LormeNix.Materials.Model.IMaterialAliasProvider[]>(new System.Action<LormeNix.Materials.Model.IMaterialAliasProvider[]>(this.OnCommitComplete), commitResults.ToArray());
		}

		private void OnCommitComplete(LormeNix.Materials.Model.IMaterialAliasProvider[] arg)
		{
			_originalProviders = arg;
		}

		internal void Rollback()
		{
			_active.Clear();
			foreach (LormeNix.Materials.Model.IMaterialAliasProvider provider in _originalProviders)
			{
				var newItem = new MaterialAliasHandle(provider);
				_active.Add(newItem.Alias, newItem);
			}
		}


		/// <summary>
		/// Ignored when another material already owns the alias; otherwise any old alias of this
		/// material is replaced, and an empty alias clears it.
		/// </summary>
		public void UpdateMaterialAlias(Guid materialId, string newAlias)
		{
			if (DoesAliasExist(materialId, newAlias))
			{
				return;
			}

			var entry = _active.FirstOrDefault(kvp => kvp.Value.MaterialId == materialId);
			// A default KeyValuePair has a null key, which means no alias was found for this
			// material.
			if (entry.Key != null)
			{
				_active.Remove(entry.Key);
			}

			if (!string.IsNullOrEmpty(newAlias))
			{
				_active.Add(newAlias, new MaterialAliasHandle(materialId, newAlias));
			}
		}


		/// <summary>
		/// True only when the alias belongs to a different material; an alias held by this same
		/// material, or an empty one, is not a conflict.
		/// </summary>
		public bool DoesAliasExist(Guid materialId, string alias)
		{
			if (string.IsNullOrEmpty(alias))
			{
				return false;
			}

			MaterialAliasHandle materialAliasHandle;
			return _active.TryGetValue(alias, out materialAliasHandle) && materialAliasHandle.MaterialId != materialId;
		}
	}
}
