/*
 * Wraps one quantity consumption scheme: an editable name, description and obsolete flag, a set of
 * disabled application ids, and a rule collection built on demand. Setters normalize their input
 * and notify only on a change. Rollback restores from the provider or resets to defaults. Commit
 * runs inside a sync change scope keyed by the scheme id: it writes the scheme when it is altered
 * or new, then commits its rules under the resulting provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	///    Encapsulates access and management of a material consumption scheme's attributes, as defined by the active database.
	/// </summary>
	public sealed class QuantityConsumptionSchemeHandle : HandleBase<IQuantityConsumptionSchemeProvider>
	{
		private String _name = String.Empty;

		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "String.Trim(System.Char[])")]
		public String Name
		{
			get { return _name; }
			set
			{
				// Null becomes empty and whitespace is trimmed, for example "  Bulk  " becomes
				// "Bulk", before the comparison decides whether to notify.
				value = (value ?? String.Empty).Trim();

				if (value == _name)
				{
					return;
				}

				_name = value;
				OnPropertyChanged("Name");
			}
		}

		private String _description = String.Empty;

		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "String.Trim(System.Char[])")]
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

		private Boolean _isObsolete;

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

		/// <summary>
		/// The field starts as an empty array, and the setter and constructors keep it from ever
		/// being null.
		/// </summary>
		private Guid[] _disabledApplications = new Guid[0];

		public System.Collections.Generic.IEnumerable<Guid> DisabledApplications
		{
			get { return _disabledApplications; }
			set
			{
				// This is a reference comparison only, so an equal but different sequence still
				// replaces the array and raises a notification.
				if (value == _disabledApplications)
				{
					return;
				}

				// The sequence is copied into a new array, so later changes to the caller's
				// collection do not affect the handle; null becomes empty.
				_disabledApplications = (value == null) ? new Guid[0] : value.ToArray();
				OnPropertyChanged("DisabledApplications");
			}
		}

		public QuantityConsumptionRuleCollection QuantityConsumptionRuleCollection
		{
			get
			{
				if (_consumptionRuleCollection == null)
				{
					// The collection is built lazily from the current provider; with no provider
					// the rule collection starts empty.
					_consumptionRuleCollection = new QuantityConsumptionRuleCollection(Provider);
				}
				return _consumptionRuleCollection;
			}
		}

		private QuantityConsumptionRuleCollection _consumptionRuleCollection;

		public QuantityConsumptionSchemeHandle()
		{
		}

		internal QuantityConsumptionSchemeHandle(IQuantityConsumptionSchemeProvider provider)
			: base(provider)
		{
			QuantityConsumptionScheme scheme = Provider.ConsumptionScheme;

			Id = scheme.Id;
			_name = scheme.Name;
			_description = scheme.Description;
			_isObsolete = scheme.IsObsolete;
			_disabledApplications = scheme.DisabledApplications.ToArray();
		}
		/// <summary>
		/// A null disabledApplications makes ToArray throw; the name and description are stored
		/// untrimmed.
		/// </summary>
		public QuantityConsumptionSchemeHandle(Guid id, String name, String description, bool isObsolete, System.Collections.Generic.IEnumerable<Guid> disabledApplications)
		{
			Id = id;
			_name = name;
			_description = description;
			_isObsolete = isObsolete;

			_disabledApplications = disabledApplications.ToArray();
		}

		private void Initialize()
		{
			// The setters turn null into empty strings and an empty array.
			Name = null;
			Description = null;
			IsObsolete = false;
			DisabledApplications = null;
		}

		public void Set(QuantityConsumptionScheme scheme)
		{
			Name = scheme.Name;
			Description = scheme.Description;
			IsObsolete = scheme.IsObsolete;
			DisabledApplications = scheme.DisabledApplications;
		}

		/// <summary>
		/// The scheme values and any already created rules are both returned to their stored or
		/// default state.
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

		internal IQuantityConsumptionSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			syncInfo.BeginChanges(DataTransfer.MaterialRoundingProviderId, Id.ToString());
			try
			{
				IQuantityConsumptionSchemeProvider provider;

				if (Altered || (Provider == null))
				{
					// Another copy of the id array goes into the definition, so the stored scheme
					// does not share the handle's array.
					QuantityConsumptionScheme definition = new QuantityConsumptionScheme(Id, _name, _description, _isObsolete, _disabledApplications.ToArray());

					provider = (Provider != null) ? Provider.Update(transaction.Provider, definition) : parentProvider.InsertQuantityConsumptionScheme(transaction.Provider, definition);
					syncInfo.SetHasChanges();

					transaction.AddCallback(OnCommitComplete, provider);
				}
				else
				{
					provider = Provider;
				}

				// Rules commit under the provider that was just inserted, updated or reused,
				// inside the same sync scope.
				if (_consumptionRuleCollection != null)
				{
					_consumptionRuleCollection.Commit(transaction, provider, syncInfo);
				}

				return provider;
			}
			finally
			{
				syncInfo.EndChanges();
			}
		}

		/// <summary>
		/// Returns the name alone, which is empty for a handle made with the default constructor.
		/// </summary>
		public override String ToString()
		{
			return _name;
		}
	}
}
