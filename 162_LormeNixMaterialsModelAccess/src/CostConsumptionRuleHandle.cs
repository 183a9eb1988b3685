using System;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Provides a handle based object for <see cref="ICostConsumptionRuleProvider"/>
	/// </summary>
	public sealed class CostConsumptionRuleHandle : HandleBase<ICostConsumptionRuleProvider>
	{
		/// <summary>
		/// Fields are written directly by constructors to avoid raising change notifications.
		/// </summary>
		private Guid _materialCategoryId;
		private CostConsumptionProductType _productType;
		private Single _costValue;
		private bool _isObsolete;

		/// <summary>
		/// Gets or sets the material category identifier
		/// </summary>
		public Guid MaterialCategoryId
		{
			get
			{
				return _materialCategoryId;
			}
			set
			{
				// Setting an equal value does nothing, so it never raises a notification or marks
				// the handle altered.
				if (value == _materialCategoryId)
				{
					return;
				}

				_materialCategoryId = value;
				OnPropertyChanged("MaterialCategoryId");
			}
		}

		/// <summary>
		/// Gets or sets the product type
		/// </summary>
		public CostConsumptionProductType ProductType
		{
			get { return _productType; }
			set
			{
				if (value == _productType)
				{
					return;
				}

				_productType = value;
				OnPropertyChanged("ProductType");
			}
		}

		/// <summary>
		/// Gets or sets the cost value
		/// </summary>
		public float CostValue
		{
			get { return _costValue; }
			set
			{
				// Exact float comparison; any difference, however small, counts as a change.
				if (value == _costValue)
				{
					return;
				}

				_costValue = value;
				OnPropertyChanged("CostValue");
			}
		}

		/// <summary>
		/// Gets or sets the is obsolete
		/// </summary>
		public bool IsObsolete
		{
			get { return _isObsolete; }
			set
			{
				if (value == _isObsolete)
				{
					return;
				}

				_isObsolete = value;
				OnPropertyChanged("IsObsolete");
			}
		}

		/// <summary>
		/// Create an instance of the <see cref="CostConsumptionRuleHandle"/> class.
		/// </summary>
		public CostConsumptionRuleHandle()
		{
			Initialize();
			// Initialize goes through the setters, which may mark the handle altered; this resets
			// the flag so a fresh default rule starts clean.
			Altered = false;
		}

		/// <summary>
		/// Create an instance of the <see cref="CostConsumptionRuleHandle"/> class.
		/// </summary>
		/// <param name="rule">Cost consumption rule handle to copy</param>
		public CostConsumptionRuleHandle(CostConsumptionRuleHandle rule)
		{
			// The copy takes values but neither the identifier nor the provider, so committing it
			// inserts a new rule.
			_materialCategoryId = rule.MaterialCategoryId;
			_productType = rule.ProductType;
			_costValue = rule.CostValue;
			_isObsolete = rule.IsObsolete;
		}

		/// <summary>
		/// Loads values from the stored rule without notifications, so a loaded handle starts
		/// unaltered.
		/// </summary>
		internal CostConsumptionRuleHandle(ICostConsumptionRuleProvider provider)
			: base(provider)
		{
			var rule = Provider.ConsumptionRule;

			Id = rule.Id;
			_materialCategoryId = rule.MaterialCategoryId;
			_productType = rule.ProductType;
			_costValue = rule.CostValue;
			_isObsolete = rule.IsObsolete;
		}


        /// <summary>
        /// Creates a new <see cref="CostConsumptionRuleHandle"/> instance
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="materialCategoryId">Material category identifier</param>
        /// <param name="productType">Product type</param>
        /// <param name="costValue">Cost value</param>
        /// <param name="isObsolete">Is the rule obsolete</param>
		public CostConsumptionRuleHandle(Guid id, Guid materialCategoryId, CostConsumptionProductType productType, Single costValue, bool isObsolete)
		{
			Id = id;
			_materialCategoryId = materialCategoryId;
			_productType = productType;
			_costValue = costValue;
			_isObsolete = isObsolete;
			// Marked altered so that a handle built from explicit values is always written on
			// commit.
			Altered = true;
		}

		private void Initialize()
		{
			// Default rule: empty category, product type Other, cost 0, not obsolete.
			MaterialCategoryId = Guid.Empty;
			ProductType = CostConsumptionProductType.Other;
			CostValue = 0;
			IsObsolete = false;
		}

		/// <summary>
		/// Sets the value of the rule from a value
		/// </summary>
		/// <param name="value">Rule to set</param>
		public void Set(CostConsumptionRule value)
		{
			// Goes through the setters so each changed field raises its own notification.
			MaterialCategoryId = value.MaterialCategoryId;
			ProductType = value.ProductType;
			CostValue = value.CostValue;
			IsObsolete = value.IsObsolete;
		}

		internal void Rollback()
		{
			if (Provider != null)
			{
				// Restores the stored values; with no provider the handle falls back to defaults
				// instead.
				Set(Provider.ConsumptionRule);
			}
			else
			{
				Initialize();
			}
		}

		internal ICostConsumptionRuleProvider Commit(Transaction transaction, ICostConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			ICostConsumptionRuleProvider providerReference;
			// New handles are always inserted; existing ones are written only when altered.
			if (Altered || Provider == null)
			{
				// The rule is saved under the handle's current identifier, which the collection
				// then uses to match stored providers.
				CostConsumptionRule toSave = new CostConsumptionRule(Id, _materialCategoryId, _productType, _costValue, _isObsolete);
				if (Provider != null)
				{
					providerReference = Provider.Update(transaction.Provider, toSave);
				}
				else
				{
					providerReference = parentProvider.Insert(transaction.Provider, toSave);
				}
				syncInfo.SetHasChanges();
				// The provider reference is adopted once the transaction completes.
				transaction.AddCallback(OnCommitComplete, providerReference);
			}
			else
			{
				providerReference = Provider;
			}

			return providerReference;
		}
	}
}
