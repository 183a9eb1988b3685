/*
 * Holds an editable facility costing: a facility id, a cost category key, a default flag and an
 * optional effective date. It can wrap a stored costing or stand alone. Commit updates through the
 * existing provider or inserts through the parent. Rollback either restores the stored values or
 * resets every field to empty.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class FacilityCostingHandle : HandleBase<IFacilityCostingProvider>
	{
		private Guid _idFacility;
		private CostCategoryKey _costCategoryKey;
		private bool _isDefault;
		private DateTime? _effectiveDate;

		public Guid FacilityID
		{
			get { return _idFacility; }

			set
			{
				if (value == _idFacility)
				{
					return;
				}

				_idFacility = value;
				OnPropertyChanged(nameof(FacilityID));
			}
		}

		public CostCategoryKey CostCategoryKey
		{
			get { return _costCategoryKey; }

			set
			{
				if (value == _costCategoryKey)
				{
					return;
				}

				_costCategoryKey = value;
				OnPropertyChanged(nameof(CostCategoryKey));
			}
		}

		public bool IsDefault
		{
			get { return _isDefault; }

			set
			{
				if (value == _isDefault)
				{
					return;
				}

				_isDefault = value;
				OnPropertyChanged(nameof(IsDefault));
			}
		}

		public DateTime? EffectiveDate
		{
			get { return _effectiveDate; }

			set
			{
				if (value == _effectiveDate)
				{
					return;
				}
				_effectiveDate = value;
				OnPropertyChanged(nameof(EffectiveDate));
			}
		}

		/// <summary>
		/// Builds a blank handle with no provider; the fields are written directly, so no change
		/// notifications fire.
		/// </summary>
		public FacilityCostingHandle()
		{
			_idFacility = Guid.Empty;
			_costCategoryKey = CostCategoryKey.Empty;
			_isDefault = false;
			_effectiveDate = default(DateTime?);
		}

		#region Construction

		internal FacilityCostingHandle(IFacilityCostingProvider provider) : base(provider)
		{
			FacilityCosting facilityCosting = Provider.FacilityCosting;
			this.Id = facilityCosting.Id;
			this._idFacility = facilityCosting.FacilityId;
			this._costCategoryKey = facilityCosting.CostCategoryKey;
			this._isDefault = facilityCosting.IsDefault;
			this._effectiveDate = facilityCosting.EffectiveDate;
		}

		/// <summary>
		/// Marked altered at once so the first Commit writes it; with no provider, that write is an
		/// insert.
		/// </summary>
		public FacilityCostingHandle(Guid id, Guid idFacility, CostCategoryKey costCategoryKey, bool isDefault, DateTime? effectiveDate)
		{
			this.Id = id;
			this._idFacility = idFacility;
			this._costCategoryKey = costCategoryKey;
			this._isDefault = isDefault;
			this._effectiveDate = effectiveDate;
			this.Altered = true;
		}

		#endregion Construction

		private void Initialize()
		{
			// Goes through the setters, so each field that actually changes raises its
			// notification.
			FacilityID = Guid.Empty;
			CostCategoryKey = CostCategoryKey.Empty;
			IsDefault = false;
			EffectiveDate = default(DateTime?);
		}

		public void Set(FacilityCosting facilityCosting)
		{
			FacilityID = facilityCosting.FacilityId;
			CostCategoryKey = facilityCosting.CostCategoryKey;
			IsDefault = facilityCosting.IsDefault;
			EffectiveDate = facilityCosting.EffectiveDate;
		}

		#region Work on main provider

		/// <summary>
		/// Get a copy of the original model so all current changes can be discarded
		/// </summary>
		internal void Rollback()
		{
			if (Provider != null)
			{
				Set(Provider.FacilityCosting);
			}
			else
			{
				Initialize();
			}
		}

		internal IFacilityCostingProvider Commit(Transaction transaction, IDataProvider parentProvider)
		{
			IFacilityCostingProvider newProvider;
			// A missing provider forces a write even when Altered is false, so a blank handle is
			// still inserted. The cost category key is split into its block key and entity id for
			// the stored model.
			if (Altered || Provider == null)
			{
				FacilityCosting newModel = new FacilityCosting(Id, _idFacility, _costCategoryKey.BlockKey, _costCategoryKey.EntityID, _isDefault, _effectiveDate);
				newProvider = Provider != null ?
					Provider.Update(transaction.Provider, newModel) :
					parentProvider.InsertFacilityCosting(transaction.Provider, newModel);

				// Insert and update results alike are registered for OnCommitComplete; an
				// unchanged handle returns its current provider and registers nothing.
				transaction.AddCallback<IFacilityCostingProvider>(OnCommitComplete, newProvider);
			}
			else
			{
				newProvider = Provider;
			}
			return newProvider;
		}
		#endregion Work on main provider
	}
}
