/*
 * Holds the component rules of a material cost scheme as editable handles and writes them back in
 * one transaction. The collection loads the rules from the scheme provider and selects the first
 * one. On Commit it commits each active handle, then deletes every originally loaded rule whose Id
 * is no longer active. Each rule handle keeps a product type, a cost category id and an obsolete
 * flag, and raises change notifications only for real changes. Rollback restores a handle from its
 * provider or to defaults, and Commit updates or inserts a snapshot only when the handle is
 * altered or not yet stored.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialCostComponentRuleCollection : SelectableHandleCollection<MaterialCostComponentRuleHandle, IMaterialCostComponentRuleProvider>
	{
		public MaterialCostComponentRuleCollection(IMaterialCostSchemeProvider parentProvider)
		{
			// With a null scheme provider no rules are loaded; otherwise the callback selects the
			// first active rule, or null when there are none.
			if (parentProvider != null)
				InitializeProviders(parentProvider.GetMaterialCostComponentRules(), () => Selected = ActiveList.FirstOrDefault());
		}

		internal void Commit(Transaction transaction, IMaterialCostSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Keyed by rule Id; any entry left after the handle loop is deleted from the store.
			Dictionary<Guid, IMaterialCostComponentRuleProvider> changedProviders = new Dictionary<Guid, IMaterialCostComponentRuleProvider>();
			List<IMaterialCostComponentRuleProvider> newProviders = new List<IMaterialCostComponentRuleProvider>();

			MaterialCostComponentRuleHandle[] activeList;
			lock (Lock)
			{
				foreach (IMaterialCostComponentRuleProvider provider in OriginalProviders)
					changedProviders.Add(provider.MaterialCostComponentRule.Id, provider);

				activeList = ActiveList.ToArray();
			}

			// Handles are committed outside the lock, from the snapshot taken above.
			foreach (MaterialCostComponentRuleHandle handle in activeList)
			{
				newProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				changedProviders.Remove(handle.Id);
			}

			foreach (IMaterialCostComponentRuleProvider provider in changedProviders.Values)
			{
				// Each deletion flags syncInfo as changed.
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}

			transaction.AddCallback<IMaterialCostComponentRuleProvider[]>(OnCommitComplete, newProviders.ToArray());
		}

		protected override MaterialCostComponentRuleHandle CreateItem(IMaterialCostComponentRuleProvider provider)
		{
			return new MaterialCostComponentRuleHandle(provider);
		}
	}

	public sealed class MaterialCostComponentRuleHandle : HandleBase<IMaterialCostComponentRuleProvider>
	{
		private CostConsumptionProductType _productType;
		public CostConsumptionProductType ProductType
		{
			get
			{
				return _productType;
			}
			set
			{
				if (value == _productType)
					return;

				_productType = value;

				OnPropertyChanged("ProductType");
			}
		}

		private Guid _materialCostCategoryId;
		public Guid MaterialCostCategoryId
		{
			get
			{
				return _materialCostCategoryId;
			}
			set
			{
				if (value == _materialCostCategoryId)
					return;

				_materialCostCategoryId = value;

				OnPropertyChanged("MaterialCostCategoryId");
			}
		}

		private bool _isObsolete;
		public bool IsObsolete
		{
			get
			{
				return _isObsolete;
			}
			set
			{
				if (value == _isObsolete)
					return;

				_isObsolete = value;

				OnPropertyChanged("IsObsolete");
			}
		}

		/// <summary>
		/// Altered is cleared after Initialize, so a fresh handle starts unaltered; Commit still
		/// inserts it because it has no provider.
		/// </summary>
		public MaterialCostComponentRuleHandle()
		{
			Initialize();

			Altered = false;
		}

		/// <summary>
		/// Copies the three rule values of another handle directly into fields, so no change
		/// notification is raised.
		/// </summary>
		public MaterialCostComponentRuleHandle(MaterialCostComponentRuleHandle rule)
		{
			_productType = rule.ProductType;
			_materialCostCategoryId = rule.MaterialCostCategoryId;
			_isObsolete = rule.IsObsolete;
		}

		/// <summary>
		/// Loads the Id and values from the stored rule without setting Altered here.
		/// </summary>
		internal MaterialCostComponentRuleHandle(IMaterialCostComponentRuleProvider provider)
			: base(provider)
		{
			MaterialCostComponentRule rule = Provider.MaterialCostComponentRule;
			Id = rule.Id;
			_productType = rule.ProductType;
			_materialCostCategoryId = rule.MaterialCostCategoryId;
			_isObsolete = rule.IsObsolete;
		}

		/// <summary>
		/// Marked altered so that Commit writes it with the caller-chosen Id.
		/// </summary>
		public MaterialCostComponentRuleHandle(Guid id, CostConsumptionProductType productType, Guid materialCostCategoryId, bool isObsolete)
		{
			Id = id;
			_productType = productType;
			_materialCostCategoryId = materialCostCategoryId;
			_isObsolete = isObsolete;

			Altered = true;
		}

		private void Initialize()
		{
			ProductType = CostConsumptionProductType.None;
			MaterialCostCategoryId = Guid.Empty;
			IsObsolete = false;
		}

		/// <summary>
		/// Goes through the setters, so listeners hear only about values that differ; the Id is
		/// kept.
		/// </summary>
		public void Set(MaterialCostComponentRule value)
		{
			MaterialCostCategoryId = value.MaterialCostCategoryId;
			ProductType = value.ProductType;
			IsObsolete = value.IsObsolete;
		}

		internal void Rollback()
		{
			if (Provider != null)
				Set(Provider.MaterialCostComponentRule);
			else
				Initialize();
		}

		/// <summary>
		/// Updates through its own provider, or inserts through the scheme provider when new, flags
		/// syncInfo and registers OnCommitComplete; an unaltered stored rule returns its provider
		/// without a write.
		/// </summary>
		internal IMaterialCostComponentRuleProvider Commit(Transaction transaction, IMaterialCostSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			IMaterialCostComponentRuleProvider returnSchemeRuleProvider;

			if (Altered || Provider == null)
			{
				MaterialCostComponentRule current = new MaterialCostComponentRule(Id, ProductType, MaterialCostCategoryId, IsObsolete);
				returnSchemeRuleProvider = Provider != null ? Provider.Update(transaction.Provider, current) : parentProvider.Insert(transaction.Provider, current);
				syncInfo.SetHasChanges();

				transaction.AddCallback<IMaterialCostComponentRuleProvider>(OnCommitComplete, returnSchemeRuleProvider);
			}
			else
			{
				returnSchemeRuleProvider = Provider;
			}

			return returnSchemeRuleProvider;
		}
	}
}
