using System;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Provides a handle based object for <see cref="ICostConsumptionSchemeProvider"/>
	/// </summary>
	public sealed class CostConsumptionSchemeHandle : HandleBase<ICostConsumptionSchemeProvider>
	{
		private string _name;
		private string _description;
		private bool _isObsolete;
		private CostConsumptionRuleCollection _costConsumptionRuleCollection;

		/// <summary>
		/// Gets or sets the name of the scheme
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Null becomes empty and whitespace is trimmed before comparing, so "  A " and "A"
				// count as the same name.
				value = (value == null ? string.Empty : value.Trim());
				if (value == _name)
				{
					return;
				}

				_name = value;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Gets or sets the description of the scheme
		/// </summary>
		public string Description
		{
			get
			{
				return _description;
			}

			set
			{
				value = (value == null ? string.Empty : value.Trim());
				if (value == _description)
				{
					return;
				}

				_description = value;
				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// Gets or sets the flag to indicate is the entity is marked as obsolete
		/// </summary>
		public bool IsObsolete
		{
			get
			{
				return _isObsolete;
			}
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
		/// Gets the collection of cost consumption rules.
		/// </summary>
		public CostConsumptionRuleCollection CostConsumptionRuleCollection
		{
			get
			{
				if (_costConsumptionRuleCollection == null)
				{
					// Created lazily; with no provider the collection starts empty. Until this is
					// first read, rollback and commit skip the rules entirely.
					_costConsumptionRuleCollection = new CostConsumptionRuleCollection(Provider);
				}
				return _costConsumptionRuleCollection;
			}
		}

		/// <summary>
		/// Create an instance of the <see cref="CostConsumptionSchemeHandle"/> class.
		/// </summary>
		public CostConsumptionSchemeHandle()
		{
			Initialize();
			// Initialize runs through the setters; clearing the flag keeps a new empty scheme from
			// counting as edited.
			Altered = false;
		}

		internal CostConsumptionSchemeHandle(ICostConsumptionSchemeProvider provider)
			: base(provider)
		{
			var rule = Provider.ConsumptionScheme;

			Id = rule.Id;
			_name = rule.Name;
			_description = rule.Description;
			_isObsolete = rule.IsObsolete;
		}

        /// <summary>
        /// Creates a new <see cref="CostConsumptionSchemeHandle"/> instance
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="name">Name</param>
        /// <param name="description">Description</param>
        /// <param name="isObsolete">Is the scheme obsolete</param>
		public CostConsumptionSchemeHandle(Guid id, string name, string description, bool isObsolete)
		{
			Id = id;
			// Unlike the setters, these values are stored without trimming or null replacement.
			_name = name;
			_description = description;
			_isObsolete = isObsolete;
		}

		private void Initialize()
		{
			Name = string.Empty;
			Description = string.Empty;
			IsObsolete = false;
		}

		/// <summary>
		/// Sets the value of the handle
		/// </summary>
		/// <param name="item">Cost Consumption scheme to set</param>
		public void Set(CostConsumptionScheme item)
		{
			Name = item.Name;
			Description = item.Description;
			IsObsolete = item.IsObsolete;
		}

		internal void Rollback()
		{
			if (Provider != null)
			{
				// Restores the stored values; rules are rolled back separately below.
				Set(Provider.ConsumptionScheme);
			}
			else
			{
				Initialize();
			}

			// Rules roll back only if they were loaded; untouched rules need no rollback.
			_costConsumptionRuleCollection?.Rollback();
		}

		internal ICostConsumptionSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Every change made during this commit, including rule changes, is grouped under this
			// scheme's identifier until EndChanges.
			syncInfo.BeginChanges(DataTransfer.MaterialRoundingProviderId, this.Id.ToString());
			try
			{
				ICostConsumptionSchemeProvider providerReference;
				if (Altered || Provider == null)
				{
					CostConsumptionScheme toSave = new CostConsumptionScheme(Id, _name, _description, _isObsolete);
					if (Provider != null)
					{
						providerReference = Provider.Update(transaction.Provider, toSave);
					}
					else
					{
						// A scheme without a provider is inserted into the parent block.
						providerReference = parentProvider.InsertCostConsumptionScheme(transaction.Provider, toSave);
					}
					syncInfo.SetHasChanges();
					transaction.AddCallback(OnCommitComplete, providerReference);
				}
				else
				{
					providerReference = Provider;
				}

				// Rules are committed against the scheme's new or existing provider, so a newly
				// inserted scheme is its rules' parent.
				_costConsumptionRuleCollection?.Commit(transaction, providerReference, syncInfo);
				return providerReference;
			}
			finally
			{
				// Runs even if saving throws, so the sync grouping is always closed.
				syncInfo.EndChanges();
			}
		}
	}
}
