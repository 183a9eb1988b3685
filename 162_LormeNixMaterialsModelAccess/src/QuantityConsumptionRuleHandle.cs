/*
 * Wraps one quantity consumption rule, which links an application, a material category and a
 * material to a wastage type and value. Each setter raises a notification only on a real change.
 * Constructors load from a provider, copy another handle or take explicit values. Rollback
 * restores from the provider or resets to defaults, and Commit either inserts a new rule under the
 * scheme provider or updates an altered one.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	///     Encapsulates access and management of the attributes of a rounding consumption rule, as defined by the active database.
	/// </summary>
	public sealed class QuantityConsumptionRuleHandle : HandleBase<IQuantityConsumptionRuleProvider>
	{
		public Guid ApplicationID
		{
			get { return _applicationId; }
			set
			{
				if (value == _applicationId)
				{
					return;
				}

				_applicationId = value;
				OnPropertyChanged("ApplicationID");
			}
		}
		private Guid _applicationId;

		public WastageTypeEnum WastageType
		{
			get { return _wastageType; }
			set
			{
				if (value == _wastageType)
				{
					return;
				}

				_wastageType = value;
				OnPropertyChanged("WastageType");
			}
		}
		private WastageTypeEnum _wastageType;

		public float WastageValue
		{
			get
			{
				return _wastageValue;
			}
			set
			{
				// This is an exact float comparison, so any difference, however small, counts as a
				// change and raises a notification.
				if (value == _wastageValue)
				{
					return;
				}
				_wastageValue = value;
				OnPropertyChanged("WastageValue");
			}
		}
		private float _wastageValue;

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
		private bool _isObsolete;

		public Guid MaterialCategoryID
		{
			get { return _materialCategoryId; }
			set
			{
				if (value == _materialCategoryId)
				{
					return;
				}

				_materialCategoryId = value;
				OnPropertyChanged("MaterialCategoryID");
			}
		}
		private Guid _materialCategoryId;

		public Guid MaterialID
		{
			get { return _materialId; }
			set
			{
				if (value == _materialId)
				{
					return;
				}

				_materialId = value;
				OnPropertyChanged("MaterialID");
			}
		}
		private Guid _materialId;

		/// <summary>
		/// The defaults go through the setters, so Altered is cleared afterwards and the fresh
		/// handle starts unaltered.
		/// </summary>
		public QuantityConsumptionRuleHandle()
		{
			Initialize();
			Altered = false;
		}

		/// <summary>
		/// Only the rule values are copied; Id and Provider are left as the base default
		/// constructor sets them.
		/// </summary>
		public QuantityConsumptionRuleHandle(QuantityConsumptionRuleHandle source)
		{
			_applicationId = source.ApplicationID;
			_wastageType = source.WastageType;
			_wastageValue = source.WastageValue;
			_isObsolete = source.IsObsolete;
			_materialCategoryId = source.MaterialCategoryID;
			_materialId = source.MaterialID;
		}

		internal QuantityConsumptionRuleHandle(IQuantityConsumptionRuleProvider provider)
			: base(provider)
		{
			QuantityConsumptionRule rule = Provider.ConsumptionRule;

			Id = rule.Id;
			_applicationId = rule.ApplicationId;
			_materialCategoryId = rule.MaterialCategoryId;
			_materialId = rule.MaterialId;
			_wastageType = rule.WastageType;
			_wastageValue = rule.WastageValue;
			_isObsolete = rule.IsObsolete;
		}
		/// <summary>
		/// Altered is set so that Commit takes its write path for these values.
		/// </summary>
		public QuantityConsumptionRuleHandle(Guid id, Guid idApplication, WastageTypeEnum wastageType, float wastageValue, bool isObsolete, Guid idMaterialCategory, Guid materialId)
		{
			Id = id;
			_applicationId = idApplication;
			_wastageType = wastageType;
			_wastageValue = wastageValue;
			_isObsolete = isObsolete;
			_materialCategoryId = idMaterialCategory;
			_materialId = materialId;
			Altered = true;
		}

		/// <summary>
		/// Resets to a non-obsolete Percent rule with zero wastage and empty ids; the setters
		/// notify only for values that actually change.
		/// </summary>
		private void Initialize()
		{
			ApplicationID = Guid.Empty;
			WastageType = WastageTypeEnum.Percent;
			WastageValue = 0;
			IsObsolete = false;
			MaterialCategoryID = Guid.Empty;
			MaterialID = Guid.Empty;
		}

		public void Set(QuantityConsumptionRule value)
		{
			ApplicationID = value.ApplicationId;
			WastageType = value.WastageType;
			WastageValue = value.WastageValue;
			IsObsolete = value.IsObsolete;
			MaterialCategoryID = value.MaterialCategoryId;
			MaterialID = value.MaterialId;
		}

		/// <summary>
		/// A handle with a provider returns to the stored rule; one without a provider resets to
		/// the defaults.
		/// </summary>
		internal void Rollback()
		{
			if (Provider != null)
			{
				Set(Provider.ConsumptionRule);
			}
			else
			{
				Initialize();
			}
		}

		/// <summary>
		/// No sync change scope is opened here. When this is reached through a scheme handle's
		/// Commit, the rule's changes fall inside that scheme's scope.
		/// </summary>
		internal IQuantityConsumptionRuleProvider Commit(Transaction transaction, IQuantityConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			IQuantityConsumptionRuleProvider provider;

			if (Altered || (Provider == null))
			{
				QuantityConsumptionRule definition = new QuantityConsumptionRule(Id, _applicationId, _wastageType, _wastageValue, _isObsolete, _materialCategoryId, _materialId);

				// An existing provider is updated in place, while a new rule is inserted under the
				// parent scheme provider; either result is registered for OnCommitComplete.
				provider = (Provider != null) ? Provider.Update(transaction.Provider, definition) : parentProvider.Insert(transaction.Provider, definition);
				syncInfo.SetHasChanges();

				transaction.AddCallback(OnCommitComplete, provider);
			}
			else
			{
				provider = Provider;
			}
			return provider;
		}
	}
}
