/*
 * Wraps one length consumption scheme with an editable, change-notifying name, description and
 * obsolete flag, plus a rule collection that is created when first needed. Rollback restores the
 * values from the provider, or defaults when there is none. Commit writes a new or altered scheme
 * through the transaction and then commits its rules, all inside one sync change scope keyed by
 * the scheme id.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	///    Encapsulates access and management of a length consumption scheme, as defined by the active database.
	/// </summary>
	public sealed class LengthConsumptionSchemeHandle : HandleBase<ILengthConsumptionSchemeProvider>
	{
		public String Name
		{
			get { return _name; }
			set
			{
				// Null becomes empty and whitespace is trimmed, so "  Steel  " is stored as
				// "Steel"; a notification is raised only when the result differs from the current
				// name.
				value = (value ?? String.Empty).Trim();

				if (value == _name)
				{
					return;
				}

				_name = value;
				OnPropertyChanged("Name");
			}
		}
		private String _name;

		public String Description
		{
			get { return _description; }
			set
			{
				value = (value ?? String.Empty).Trim();

				if (value == _description)
				{
					return;
				}

				_description = value;
				OnPropertyChanged("Description");
			}
		}
		private String _description;

		public Boolean IsObsolete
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
		private Boolean _isObsolete;

		public LengthConsumptionRuleCollection LengthConsumptionRuleCollection
		{
			get
			{
				// The collection is created on first access from the current provider, so Rollback
				// and Commit skip the rules entirely when they were never touched.
				if (_consumptionRuleCollection == null)
				{
					_consumptionRuleCollection = new LengthConsumptionRuleCollection(Provider);
				}
				return _consumptionRuleCollection;
			}
		}
		private LengthConsumptionRuleCollection _consumptionRuleCollection;

		public LengthConsumptionSchemeHandle()
		{
			_name = String.Empty;
			_description = String.Empty;
			_isObsolete = false;
		}

		/// <summary>
		/// Fields are read straight from the provider's scheme and bypass the setters, so no
		/// notifications are raised and the values are not trimmed.
		/// </summary>
		internal LengthConsumptionSchemeHandle(ILengthConsumptionSchemeProvider provider)
			: base(provider)
		{
			LengthConsumptionScheme scheme = Provider.ConsumptionScheme;

			Id = scheme.Id;
			_name = scheme.Name;
			_description = scheme.Description;
			_isObsolete = scheme.IsObsolete;
		}
		/// <summary>
		/// Values are stored as given, untrimmed; Altered is left as HandleBase sets it.
		/// </summary>
		public LengthConsumptionSchemeHandle(Guid id, String name, String description, bool isObsolete)
		{
			Id = id;
			_name = name;
			_description = description;
			_isObsolete = isObsolete;
		}

		private void Initialize()
		{
			Name = String.Empty;
			Description = String.Empty;
			IsObsolete = false;
		}

		public void Set(LengthConsumptionScheme item)
		{
			Name = item.Name;
			Description = item.Description;
			IsObsolete = item.IsObsolete;
		}

		/// <summary>
		/// A handle without a provider falls back to empty values through Initialize.
		/// </summary>
		internal void Rollback()
		{
			if (Provider != null)
			{
				Set(Provider.ConsumptionScheme);
			}
			else
			{
				Initialize();
			}

			if (_consumptionRuleCollection != null)
			{
				_consumptionRuleCollection.Rollback();
			}
		}

		internal ILengthConsumptionSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			syncInfo.BeginChanges(DataTransfer.MaterialRoundingProviderId, Id.ToString());
			try
			{
				ILengthConsumptionSchemeProvider provider;

				// An unaltered, stored scheme is not rewritten; its existing provider is reused so
				// its rules can still commit under it.
				if (Altered || (Provider == null))
				{
					LengthConsumptionScheme definition = new LengthConsumptionScheme(Id, _name, _description, _isObsolete);

					provider = (Provider != null) ? Provider.Update(transaction.Provider, definition) : parentProvider.InsertLengthConsumptionScheme(transaction.Provider, definition);

					syncInfo.SetHasChanges();

					transaction.AddCallback(OnCommitComplete, provider);
				}
				else
				{
					provider = Provider;
				}

				// Rules commit after the scheme, so a newly inserted scheme's provider is already
				// available as their parent.
				if (_consumptionRuleCollection != null)
				{
					_consumptionRuleCollection.Commit(transaction, provider, syncInfo);
				}

				return provider;
			}
			finally
			{
				// Running in finally closes the change scope opened above even when an insert or
				// update throws.
				syncInfo.EndChanges();
			}
		}
	}
}
