/*
 * Represents one effective date and its product costs. It is either backed by a persisted provider
 * or new, with no provider. Commit inserts through the parent or updates through the provider when
 * needed, then commits the product costs against the resulting provider. A transaction callback
 * then stores that provider and clears Altered. GetChanges and ApplyChanges move date and cost
 * edits to a handle in another collection, and equality and hashing use only the id.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using LormeNix.Materials.Common;
	using LormeNix.Materials.Common.Sync;
	using LormeNix.Materials.Model;
	using LormeNix.Materials.Model.BusinessInterface;

	/// <summary>
	/// A handle to a effective date that can be accessed in an MVVM fashion.
	/// </summary>
	public sealed class EffectiveDateHandle : HandleBase
	{
		#region Constants and Enums

		#endregion Constants and Enums

		#region Fields

		private readonly Guid _id;
		/// <summary>
		/// Null until the first commit completes; Commit and GetChanges use the null to tell a new
		/// handle from a persisted one.
		/// </summary>
		private IEffectiveDateProvider _provider;
		private readonly EffectiveDateKey _key;
		private DateTime _dateTime;
		private ProductCostCollection _productCostCollection;

		#endregion Fields

		#region Properties

		public Guid Id
		{
			get
			{
				return _id;
			}
		}

		public EffectiveDateKey Key
		{
			get
			{
				return _key;
			}
		}

		public DateTime DateTime
		{
			get
			{
				return _dateTime;
			}

			set
			{
				if (value != _dateTime)
				{
					_dateTime = value;
					OnPropertyChanged("DateTime");
				}
			}
		}

		public ProductCostCollection ProductCostCollection
		{
			get
			{
				if (_productCostCollection == null)
				{
					// Created on first access; a handle without a provider gets a collection built
					// from null.
					_productCostCollection = new ProductCostCollection(_provider);
				}

				return _productCostCollection;
			}
		}

		#endregion Properties

		#region Constructors and Destructors

		/// <summary>
		/// A new handle has a fresh id and the current time. Commit inserts it because it has no
		/// provider, even though Altered is not set.
		/// </summary>
		public EffectiveDateHandle(CostCategoryKey costCategoryKey)
		{
			_id = Guid.NewGuid();
			_key = new EffectiveDateKey(costCategoryKey, _id);
			_dateTime = DateTime.Now;
		}

		/// <summary>
		/// Copies the source's product cost items into this new handle for the given block and
		/// material categories, under a fresh id.
		/// </summary>
		public EffectiveDateHandle(CostCategoryKey costCategoryKey, EffectiveDateHandle sourceEffectiveDate, BlockHandle block, DateTime dateTime, IEnumerable<MaterialCategoryHandle> matCats)
		{
            _id = Guid.NewGuid();
			_key = new EffectiveDateKey(costCategoryKey, _id);
			_dateTime = dateTime;

			// Transfer the material data as a "new" item.
            var materialCategories = CostCategoryHandle.GetProductCostItems(sourceEffectiveDate, block, matCats);
            CostCategoryHandle.PutProductCostItems(materialCategories, this, block, matCats);
		}

		internal EffectiveDateHandle(IEffectiveDateProvider provider)
		{
			_provider = provider;
			var effectiveDate = _provider.EffectiveDate;

			_id = effectiveDate.Id;
			_key = effectiveDate.Key;
			_dateTime = effectiveDate.DateTime;
		}

		public EffectiveDateHandle(EffectiveDateKey key, DateTime dateTime)
		{
			_id = key.EntityID;
			_key = key;
			_dateTime = dateTime;
			// Marked altered so Commit writes it.
			Altered = true;
		}
		#endregion Constructors and Destructors

		#region Methods

		private void Initialize()
		{
			DateTime = DateTime.Now;
		}

		public void Set(EffectiveDate effectiveDate)
		{
			DateTime = effectiveDate.DateTime;
		}

		/// <summary>
		/// A persisted handle goes back to its stored date, and a new handle resets to the current
		/// time. Product costs are rolled back only if the collection was ever created.
		/// </summary>
		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.EffectiveDate);
			}
			else
			{
				Initialize();
			}
			_productCostCollection?.Rollback();
		}

		internal IEffectiveDateProvider Commit(Transaction transaction, ICostCategoryProvider parentProvider, DataSyncInfo syncInfo)
		{
			IEffectiveDateProvider localProvider;
			// An altered handle with a provider is updated, and a handle without one is inserted
			// through the parent. An unaltered persisted handle reuses its provider. Costs are
			// then committed against whichever provider results, so a new date's costs attach to
			// the inserted record.
			if (Altered || _provider == null)
			{
                var effectiveDate = new EffectiveDate(Id, _key.CostCategoryKey, _dateTime);

                localProvider = _provider != null ? _provider.Update(transaction.Provider, effectiveDate) : parentProvider.Insert(transaction.Provider, effectiveDate);
				syncInfo.SetHasChanges();


				transaction.AddCallback(OnCommitComplete, localProvider);
			}
			else
			{
				localProvider = _provider;
			}

			_productCostCollection?.Commit(transaction, localProvider, syncInfo);

			return localProvider;
		}

		internal void GetChanges(out EffectiveDateHandle dateHandle, out DateTime? when, out EffectiveDate effectiveDate, out Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>> lookupChangedCosts)
		{
			// Only new handles return themselves. Persisted ones return their stored date as the
			// match key, together with the current values and the changed costs.
			dateHandle = _provider == null ? this : null;
			when = null;
			effectiveDate = null;
			lookupChangedCosts = null;
			if (_provider != null)
			{
				when = new DateTime?(_provider.EffectiveDate.DateTime);
				effectiveDate = new EffectiveDate(Id, _key.CostCategoryKey, _dateTime);

				// Reading the property creates the cost collection if needed, so changed costs are
				// gathered even when it was never opened.
				ProductCostCollection.GetChanges(out lookupChangedCosts);
			}
		}

        internal void ApplyChanges(EffectiveDate effectiveDate, Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>> lookupChangedCosts)
        {
			// Sets the field directly, so no DateTime change notification is raised. Altered makes
			// the next Commit update the record.
			_dateTime = effectiveDate.DateTime;
			ProductCostCollection.ApplyChanges(lookupChangedCosts);
            Altered = true;
		}

		private void OnCommitComplete(IEffectiveDateProvider arg)
		{
			// Stores the committed provider, so later commits update rather than insert.
			_provider = arg;
			Altered = false;
		}

		/// <summary>
		/// Ensures the cost collection exists, then loads every cost group from the provider; a new
		/// handle gets only the empty collection.
		/// </summary>
		public void BatchLoad()
		{
			if (_productCostCollection == null)
			{
				_productCostCollection = new ProductCostCollection(_provider);
			}

			if (_provider != null)
			{
				var matCats = _provider.LoadAllCosts();

				foreach (var mc in matCats)
				{
					_productCostCollection.BatchLoad(mc);
				}
			}
		}
		#endregion Methods

		#region Object Overrides
		/// <summary>
		/// Checks if two handles are the equal.
		/// </summary>
		/// <param name="obj">The other handle</param>
		/// <returns>True if their id's are equal.</returns>
		public override bool Equals(object obj)
		{
			// Handles are equal when their ids match, whatever their dates.
			var effectiveDate = obj as EffectiveDateHandle;
			if (effectiveDate != null)
			{
				return _id.Equals(effectiveDate.Id);
			}

			return false;
        }

	    public override int GetHashCode()
	    {
	        return _id.GetHashCode();
	    }

	    public override string ToString()
		{
			return _dateTime.ToLongDateString();
		}
		#endregion
	}
}
