/*
 * Wraps one substitution order as an editable handle: Id and rule are fixed, while Order and
 * IsActive change with property-change notices. A handle loaded from a provider rolls back to that
 * provider's values and commits edits through Update. The provider that Update returns is adopted
 * only when the transaction callback runs, which also clears Altered. A handle built from raw
 * values has no provider, so Rollback resets it and Commit throws.
 */
using System;

using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SubstitutionOrderHandle : HandleBase
	{
		private ISubstitutionOrderProvider _provider;

		private readonly Guid _id;
		private readonly SubstitutionRule _rule;
		private byte _order;
		private bool _isActive;

		public Guid Id => _id;

		public SubstitutionRule Rule => _rule;

		public byte Order => _order;

		/// <summary>
		/// Internal setter used by the collection's reordering; it skips equal values and raises
		/// notices for both OrderInternal and Order, since both read the same field.
		/// </summary>
		internal byte OrderInternal
		{
			get
			{
				return _order;
			}
			set
			{
				if (value == _order)
				{
					return;
				}
				_order = value;
				OnPropertyChanged("OrderInternal");
				OnPropertyChanged("Order");
			}
		}


		public bool IsActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				if (value == _isActive)
				{
					return;
				}
				_isActive = value;
				OnPropertyChanged("IsActive");
			}
		}

		internal SubstitutionOrderHandle(ISubstitutionOrderProvider provider)
		{
			_provider = provider;

			SubstitutionOrder substitutionOrder = _provider.SubstitutionOrder;

			_id = substitutionOrder.Id;
			_rule = substitutionOrder.SubstitutionRule;
			_order = substitutionOrder.Order;
			_isActive = substitutionOrder.IsActive;
		}

		/// <summary>
		/// No provider exists yet, so the handle starts marked Altered.
		/// </summary>
		public SubstitutionOrderHandle(Guid id, SubstitutionRule rule, byte order, bool isActive)
		{
			_provider = null;
			_id = id;
			_rule = rule;
			_order = order;
			_isActive = isActive;

			this.Altered = true;
		}

		private void Initialize()
		{
			this.OrderInternal = 0;
			this.IsActive = false;
		}

		public void Set(SubstitutionOrder substitutionOrder)
		{
			this.OrderInternal = substitutionOrder.Order;
			this.IsActive = substitutionOrder.IsActive;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.SubstitutionOrder);
			}
			else
			{
				Initialize();
			}
		}

		/// <summary>
		/// An unaltered handle returns its current provider without calling Update, so the
		/// collection still receives a provider for this handle.
		/// </summary>
		internal ISubstitutionOrderProvider Commit(Transaction transaction, ISubstitutionGroupProvider parentProvider, DataSyncInfo syncInfo)
		{
			if (_provider == null)
			{
				throw new ApplicationException("Program Error: cannot create a new substitution order object.");
			}

			ISubstitutionOrderProvider providerAfterSave;

			if (this.Altered)
			{
				SubstitutionOrder substitutionOrder = new SubstitutionOrder(_id, _rule, _order, _isActive);
				providerAfterSave = _provider.Update(transaction.Provider, substitutionOrder);
				syncInfo.SetHasChanges();

				transaction.AddCallback(OnCommitComplete, providerAfterSave);
			}
			else
			{
				providerAfterSave = _provider;
			}

			return providerAfterSave;
		}

		private void OnCommitComplete(ISubstitutionOrderProvider arg)
		{
			_provider = arg;
			Altered = false;
		}


		/// <summary>
		/// Equality and hash use only Id, so two handles for the same order match whatever their
		/// Order or IsActive.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is SubstitutionOrderHandle handle)
			{
				return this.Id.Equals(handle.Id);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return _rule.Name;
		}
	}
}
