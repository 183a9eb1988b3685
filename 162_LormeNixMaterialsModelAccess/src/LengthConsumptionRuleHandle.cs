using System;

using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Provides a handle based object for <see cref="ILengthConsumptionRuleProvider"/>
	/// </summary>
	public sealed class LengthConsumptionRuleHandle : HandleBase<ILengthConsumptionRuleProvider>
	{
		/// <summary>
		/// Constructors write these fields directly so loading raises no change notifications.
		/// </summary>
		private Guid _applicationId;
		private WastageTypeEnum _wastageType;
		private float _wastageValue;
		private bool _isObsolete;
		private Guid _entityTypeSubGroupId;
		private short _entityTypeMember;
		private Guid _materialCategoryId;
		private float _maxLength;
		private StockTypeEnum _stockType;
		private float _stockValue;
		private CostTypeEnum _costType;


		/// <summary>
		/// Gets or sets the area if application in which this scheme is valid.
		/// </summary>
		public Guid ApplicationID
		{
			get { return _applicationId; }
			set
			{
				// Every setter ignores an equal value, so reassigning one raises no notification
				// and leaves Altered as it was.
				if (value == _applicationId)
				{
					return;
				}

				_applicationId = value;
				OnPropertyChanged("ApplicationID");
			}
		}

		/// <summary>
		/// Gets or sets the wastage type
		/// </summary>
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

		/// <summary>
		/// Gets or sets the wastage value
		/// </summary>
		public float WastageValue
		{
			get { return _wastageValue; }
			// Floats are compared exactly, so 0.1f and a value computed to almost 0.1 count as
			// different.
			set
			{
				if (value == _wastageValue)
				{
					return;
				}

				_wastageValue = value;
				OnPropertyChanged("WastageValue");
			}
		}

		/// <summary>
		/// Gets or sets the flag to indicate is the entity is marked as obsolete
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
		/// Gets or sets the entity type sub group ID
		/// </summary>
		public Guid EntityTypeSubGroupID
		{
			get { return _entityTypeSubGroupId; }
			set
			{
				if (value == _entityTypeSubGroupId)
				{
					return;
				}

				_entityTypeSubGroupId = value;
				OnPropertyChanged("EntityTypeSubGroupID");
			}
		}

		/// <summary>
		/// Gets or sets the entity type sub group member type
		/// </summary>
		public short EntityTypeMember
		{
			get { return _entityTypeMember; }
			set
			{
				if (value == _entityTypeMember)
				{
					return;
				}

				_entityTypeMember = value;
				OnPropertyChanged("EntityTypeMember");
			}
		}

		/// <summary>
		/// Gets or sets the material category ID
		/// </summary>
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

		/// <summary>
		/// Gets or sets the max length of the stock in this grouping
		/// </summary>
		public float MaxLength
		{
			get { return _maxLength; }
			set
			{
				if (value == _maxLength)
				{
					return;
				}

				_maxLength = value;
				OnPropertyChanged("MaxLength");
			}
		}

		/// <summary>
		/// Gets or sets the stock type
		/// </summary>
		public StockTypeEnum StockType
		{
			get { return _stockType; }
			set
			{
				if (value == _stockType)
				{
					return;
				}

				_stockType = value;
				OnPropertyChanged("StockType");
			}
		}

		/// <summary>
		/// Gets or sets the stock value
		/// </summary>
		public float StockValue
		{
			get { return _stockValue; }
			set
			{
				if (value == _stockValue)
				{
					return;
				}

				_stockValue = value;
				OnPropertyChanged("StockValue");
			}
		}

		/// <summary>
		/// Gets or sets the cost type
		/// </summary>
		public CostTypeEnum CostType
		{
			get { return _costType; }
			set
			{
				if (value == _costType)
				{
					return;
				}

				_costType = value;
				OnPropertyChanged("CostType");
			}
		}

		/// <summary>
		/// Create an instance of the <see cref="LengthConsumptionRuleHandle"/> class.
		/// </summary>
		public LengthConsumptionRuleHandle()
		{
			Initialize();
			// Initialize uses the setters, which may mark the handle altered; resetting keeps a
			// new default rule unaltered.
			Altered = false;
		}

		/// <summary>
		/// Create an instance of the <see cref="LengthConsumptionRuleHandle"/> class.
		/// </summary>
		/// <param name="rule">Length consumption rule to copy</param>
		public LengthConsumptionRuleHandle(LengthConsumptionRuleHandle rule)
		{
			// Copies values only; without identifier or provider the copy is inserted as a new
			// rule on commit.
			_applicationId = rule.ApplicationID;
			_wastageType = rule.WastageType;
			_wastageValue = rule.WastageValue;
			_isObsolete = rule.IsObsolete;
			_entityTypeSubGroupId = rule.EntityTypeSubGroupID;
			_entityTypeMember = rule.EntityTypeMember;
			_materialCategoryId = rule.MaterialCategoryID;
			_maxLength = rule.MaxLength;
			_stockType = rule.StockType;
			_stockValue = rule.StockValue;
			_costType = rule.CostType;
		}

		internal LengthConsumptionRuleHandle(ILengthConsumptionRuleProvider provider)
			: base(provider)
		{
			// Loads straight from the stored rule, so the handle starts unaltered.
			LengthConsumptionRule rule = Provider.ConsumptionRule;

			Id = rule.Id;
			_applicationId = rule.ApplicationId;
			_wastageType = rule.WastageType;
			_wastageValue = rule.WastageValue;
			_isObsolete = rule.IsObsolete;
			_entityTypeSubGroupId = rule.EntityTypeSubGroupId;
			_entityTypeMember = rule.EntityTypeMember;
			_materialCategoryId = rule.MaterialCategoryId;
			_maxLength = rule.MaxLength;
			_stockType = rule.StockType;
			_stockValue = rule.StockValue;
			_costType = rule.CostType;
		}

		/// <summary>
        /// Creates a new <see cref="LengthConsumptionRuleHandle"/> instance
		/// </summary>
		public LengthConsumptionRuleHandle(Guid id, Guid applicationId, WastageTypeEnum wastageType, float wastageValue,
			bool isObsolete, Guid entityTypeSubGroupId, short entityTypeMember, Guid materialCategoryId, float maxLength,
			StockTypeEnum stockType, float stockValue, CostTypeEnum costType)
		{
			Id = id;
			_applicationId = applicationId;
			_wastageType = wastageType;
			_wastageValue = wastageValue;
			_isObsolete = isObsolete;
			_entityTypeSubGroupId = entityTypeSubGroupId;
			_entityTypeMember = entityTypeMember;
			_materialCategoryId = materialCategoryId;
			_maxLength = maxLength;
			_stockType = stockType;
			_stockValue = stockValue;
			_costType = costType;
			// Always marked altered so that a rule built from explicit values is written on
			// commit.
			Altered = true;
		}

		private void Initialize()
		{
			ApplicationID = Guid.Empty;
			// Defaults: wastage and stock both Percentage with value 0, max length 0, cost type
			// MaterialLength, empty identifiers.
			WastageType = WastageTypeEnum.Percent;
			WastageValue = 0;
			IsObsolete = false;
			EntityTypeSubGroupID = Guid.Empty;
			EntityTypeMember = 0;
			MaterialCategoryID = Guid.Empty;
			MaxLength = 0;
			StockType = StockTypeEnum.Percentage;
			StockValue = 0;
			CostType = CostTypeEnum.MaterialLength;
		}

		/// <summary>
		/// Sets the rule based on provided value
		/// </summary>
		/// <param name="value">Rule to set</param>
		public void Set(LengthConsumptionRule value)
		{
			// Each property goes through its setter, so only fields that differ raise a
			// notification.
			ApplicationID = value.ApplicationId;
			WastageType = value.WastageType;
			WastageValue = value.WastageValue;
			IsObsolete = value.IsObsolete;
			EntityTypeSubGroupID = value.EntityTypeSubGroupId;
			EntityTypeMember = value.EntityTypeMember;
			MaterialCategoryID = value.MaterialCategoryId;
			MaxLength = value.MaxLength;
			StockType = value.StockType;
			StockValue = value.StockValue;
			CostType = value.CostType;
		}

		internal void Rollback()
		{
			if (Provider != null)
			{
				// Restores the stored values; without a provider the rule falls back to its
				// defaults.
				Set(Provider.ConsumptionRule);
			}
			else
			{
				Initialize();
			}
		}

		internal ILengthConsumptionRuleProvider Commit(Transaction transaction, ILengthConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			ILengthConsumptionRuleProvider providerReference;
			// A rule without a provider is always inserted; a stored rule is updated only when
			// altered.
			if (Altered || Provider == null)
			{
				// The argument order must match the rule constructor exactly; several neighbouring
				// parameters share a type, so a swap would still compile.
				LengthConsumptionRule toSave = new LengthConsumptionRule(Id, _applicationId, _wastageType, _wastageValue, _isObsolete,
					_entityTypeSubGroupId, _entityTypeMember, _materialCategoryId, _maxLength, _stockType, _stockValue, _costType);
				if (Provider != null)
				{
					providerReference = Provider.Update(transaction.Provider, toSave);
				}
				else
				{
					providerReference = parentProvider.Insert(transaction.Provider, toSave);
				}
				syncInfo.SetHasChanges();
				// The new provider is adopted only once the transaction completes.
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
