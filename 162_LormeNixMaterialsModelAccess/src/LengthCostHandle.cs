/*
 * Holds an editable cost record for one stock length of a product, either wrapping an
 * ILengthCostProvider loaded from storage or standing alone when created in memory. Setters raise
 * a property change only when the new value differs. Rollback restores the values from the
 * provider's record, or resets them to defaults when there is no provider. Commit writes a
 * LengthCost snapshot through the provider's Update, or through the parent's InsertLengthCost when
 * no provider exists yet, and registers OnCommitComplete on the transaction. The stock length is
 * fixed at construction and, together with the usage, decides whether two handles describe the
 * same length.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class LengthCostHandle : HandleBase<ILengthCostProvider>, ICostHandle
	{
		/// <summary>
		/// Sentinel stock lengths: a handle whose stock length equals RandomLengthFlag counts as
		/// random length, one equal to OverLengthFlag counts as over length, and any other value
		/// counts as a stocked length.
		/// </summary>
		public static float RandomLengthFlag { get { return 0.0f; } }
		public static float OverLengthFlag { get { return 999999.0f; } }

		private Timestamp _timestamp;

		private readonly float _stockLength;
		public Timestamp Timestamp { get { return _timestamp; } }
		public float StockLength { get { return _stockLength; } }

		public OverLengthOptions LengthInfo { get { return _lengthInfo; } }
		private readonly OverLengthOptions _lengthInfo;

		/// <summary>
		/// These are exact float comparisons against the sentinels, so a length such as 0.0001
		/// counts as stocked, not random.
		/// </summary>
		public bool IsStockedLength { get { return !IsRandomLength && !IsOverLength; } }
		public bool IsRandomLength { get { return _stockLength == RandomLengthFlag; } }
		public bool IsOverLength { get { return _stockLength == OverLengthFlag; } }

		/// <summary>
		/// Kept apart from _lengthInfo; Commit merges it back into the CycleToNextMaterial bit of
		/// the stored options.
		/// </summary>
		private bool _isCycleToNextMaterial;
		public bool IsCycleToNextMaterial
		{
			get
			{
				return _isCycleToNextMaterial;
			}
			set
			{
				if (value == _isCycleToNextMaterial)
					return;

				_isCycleToNextMaterial = value;

				OnPropertyChanged("IsCycleToNextMaterial");
			}
		}

		private float _cost;
		public float Cost
		{
			get
			{
				return _cost;
			}
			set
			{
				if (value == _cost)
					return;

				_cost = value;

				OnPropertyChanged("Cost");
			}
		}

		private float _price;
		public float Price
		{
			get
			{
				return _price;
			}
			set
			{
				if (value == _price)
					return;

				_price = value;

				OnPropertyChanged("Price");
			}
		}

		private CostingUnitBaseType _unitBaseType;
		public CostingUnitBaseType UnitBaseType
		{
			get
			{
				return _unitBaseType;
			}
			set
			{
				if (value == _unitBaseType)
					return;

				_unitBaseType = value;

				OnPropertyChanged("UnitBaseType");
			}
		}

		/// <summary>
		/// The value Initialize restores UnitBaseType to.
		/// </summary>
		private CostingUnitBaseType _defaultUnitBaseType;

		private bool _isUsedForCosting;
		public bool IsUsedForCosting
		{
			get
			{
				return _isUsedForCosting;
			}
			set
			{
				if (value == _isUsedForCosting)
					return;

				_isUsedForCosting = value;

				OnPropertyChanged("IsUsedForCosting");
			}
		}

		private bool _isStocked;
		public bool IsStocked
		{
			get
			{
				return _isStocked;
			}
			set
			{
				if (value == _isStocked)
					return;

				_isStocked = value;

				OnPropertyChanged("IsStocked");
			}
		}

		private StockLengthUsageTypes _usage;
		public StockLengthUsageTypes Usage
		{
			get
			{
				return _usage;
			}
			set
			{
				if (value == _usage)
					return;

				_usage = value;

				OnPropertyChanged("Usage");
			}
		}

		/// <summary>
		/// Creates a handle with no provider, assigns no Id here, sets length info to None and
		/// clears Altered.
		/// </summary>
		public LengthCostHandle(float stockLength, CostingUnitBaseType defaultUnitBaseType)
		{
			_timestamp = Timestamp.Empty;
			_stockLength = stockLength;
			_isCycleToNextMaterial = false;
			_lengthInfo = OverLengthOptions.None;
			_cost = 0.0f;
			_price = 0.0f;
			_defaultUnitBaseType = defaultUnitBaseType;
			_unitBaseType = _defaultUnitBaseType;
			_isUsedForCosting = false;
			_isStocked = false;
			_usage = StockLengthUsageTypes.PrecutRegular;

			Altered = false;
		}

		/// <summary>
		/// Gives the new handle a fresh Guid and defers to the Id-taking constructor; isAltered
		/// defaults to true.
		/// </summary>
		public LengthCostHandle(float stockLength, StockLengthUsageTypes usage, CostingUnitBaseType defaultUnitBaseType, bool isAltered = true)
			: this(Guid.NewGuid(), stockLength, usage, defaultUnitBaseType, isAltered)
		{
		}

		public LengthCostHandle(Guid id, float stockLength, StockLengthUsageTypes usage, CostingUnitBaseType defaultUnitBaseType, bool isAltered = true)
		{
			Id = id;

			_timestamp = Timestamp.Empty;
			_stockLength = stockLength;
			_isCycleToNextMaterial = false;
			// Derives the length kind from the sentinels: a stock length of RandomLengthFlag gives
			// Random, OverLengthFlag gives OverLength, and a length such as 2400 gives
			// StandardLength.
			if (IsRandomLength)
				_lengthInfo = OverLengthOptions.Random;
			else if (IsOverLength)
				_lengthInfo = OverLengthOptions.OverLength;
			else
				_lengthInfo = OverLengthOptions.StandardLength;
			_cost = 0.0f;
			_price = 0.0f;
			_defaultUnitBaseType = defaultUnitBaseType;
			_unitBaseType = _defaultUnitBaseType;
			_isUsedForCosting = false;
			_isStocked = false;
			_usage = usage;

			Altered = isAltered;
		}

		public LengthCostHandle(float length, StockLengthUsageTypes usage, CostingUnitBaseType unitBaseType, float cost, float price, bool isUsedForCosting, bool isStocked, bool isCustom = true)
		{
			_timestamp = Timestamp.Empty;
			_stockLength = length;
			_isCycleToNextMaterial = false;
			// Same sentinel test as the Id constructor, except that a standard length with
			// isCustom false gets None instead of StandardLength.
			if (IsRandomLength)
				_lengthInfo = OverLengthOptions.Random;
			else if (IsOverLength)
				_lengthInfo = OverLengthOptions.OverLength;
			else
				_lengthInfo = isCustom ? OverLengthOptions.StandardLength : OverLengthOptions.None;
			_cost = cost;
			_price = price;
			// The given unit base type serves both as the current value and as the value
			// Initialize later restores.
			_defaultUnitBaseType = unitBaseType;
			_unitBaseType = unitBaseType;
			_isUsedForCosting = isUsedForCosting;
			_isStocked = isStocked;
			_usage = usage;

			Altered = true;
		}

		/// <summary>
		/// Copies the field values of another handle directly into fields, so no change
		/// notifications are raised, and marks the copy altered.
		/// </summary>
		public LengthCostHandle(LengthCostHandle lengthCost)
		{
			_timestamp = lengthCost.Timestamp;
			_stockLength = lengthCost._stockLength;
			_lengthInfo = lengthCost._lengthInfo;
			_isCycleToNextMaterial = lengthCost._isCycleToNextMaterial;
			_cost = lengthCost._cost;
			_price = lengthCost._price;
			_unitBaseType = lengthCost._unitBaseType;
			_isUsedForCosting = lengthCost._isUsedForCosting;
			_isStocked = lengthCost._isStocked;
			_usage = lengthCost._usage;

			Altered = true;
		}

		internal LengthCostHandle(ILengthCostProvider provider)
			: base(provider)
		{
			LengthCost lengthProvider = Provider.LengthCost;
			Id = lengthProvider.Id;
			_timestamp = lengthProvider.Timestamp;
			_stockLength = lengthProvider.StockLength;
			_lengthInfo = lengthProvider.LengthInfo;
			// The cycle flag is unpacked from the stored options; the options keep the bit as
			// well, and Commit sets or clears it again from this field.
			_isCycleToNextMaterial = _lengthInfo.HasFlag(OverLengthOptions.CycleToNextMaterial);
			_cost = lengthProvider.Cost;
			_price = lengthProvider.Price;
			_unitBaseType = lengthProvider.UnitBaseType;
			_isUsedForCosting = lengthProvider.IsUsedForCosting;
			_isStocked = lengthProvider.IsStocked;
			_usage = lengthProvider.Usage;
		}

		/// <summary>
		/// Resets through the property setters, so listeners see each value that actually changes;
		/// stock length and length info are readonly and stay as they are.
		/// </summary>
		private void Initialize()
		{
			_timestamp = Timestamp.Empty;
			Cost = 0.0f;
			Price = 0.0f;
			UnitBaseType = _defaultUnitBaseType;
			IsUsedForCosting = false;
			IsStocked = false;
			Usage = StockLengthUsageTypes.PrecutRegular;
			IsCycleToNextMaterial = false;
		}

		/// <summary>
		/// Uses the setters so notifications fire only for values that differ; Id, stock length and
		/// length info are not taken from the record.
		/// </summary>
		public void Set(LengthCost lengthCost)
		{
			_timestamp = lengthCost.Timestamp;
			Cost = lengthCost.Cost;
			Price = lengthCost.Price;
			UnitBaseType = lengthCost.UnitBaseType;
			IsUsedForCosting = lengthCost.IsUsedForCosting;
			IsStocked = lengthCost.IsStocked;
			Usage = lengthCost.Usage;
			IsCycleToNextMaterial = lengthCost.LengthInfo.HasFlag(OverLengthOptions.CycleToNextMaterial);
		}

		/// <summary>
		/// Two handles match on exact stock length and usage only; for example, 2400 with
		/// PrecutRegular matches another 2400 with PrecutRegular even if cost and price differ.
		/// </summary>
		public bool IsSameLength(LengthCostHandle cost)
		{
			return _stockLength == cost._stockLength && _usage == cost._usage;
		}

		/// <summary>
		/// Undoes edits: it reloads from the provider's record if there is one, and otherwise
		/// returns to the defaults.
		/// </summary>
		internal void Rollback()
		{
			if (Provider != null)
				Set(Provider.LengthCost);
			else
				Initialize();
		}

		/// <summary>
		/// Writes only when the handle is altered or not yet stored; otherwise it returns the
		/// existing provider and does not flag syncInfo.
		/// </summary>
		internal ILengthCostProvider Commit(Transaction transaction, IProductCostProvider parentProvider, DataSyncInfo syncInfo)
		{
			ILengthCostProvider returnLengthProvider;

			if (Altered || Provider == null)
			{
				// Rebuilds the options from the readonly length info plus the current cycle flag;
				// for example, StandardLength with the flag set is stored as StandardLength |
				// CycleToNextMaterial, and clearing the flag removes that bit even if the loaded
				// options had it.
				OverLengthOptions pOptions = _lengthInfo;
				if (_isCycleToNextMaterial)
				{
					pOptions |= OverLengthOptions.CycleToNextMaterial;
				}
				else
				{
					pOptions &= ~OverLengthOptions.CycleToNextMaterial;
				}

				LengthCost current = new LengthCost(Id, _stockLength, pOptions, _usage, _cost, _price, _unitBaseType, _isUsedForCosting, _isStocked);
				// Existing records are updated through their own provider; new ones are inserted
				// under the parent product cost provider.
				returnLengthProvider = Provider != null ? Provider.Update(transaction.Provider, current) : parentProvider.InsertLengthCost(transaction.Provider, current);
				syncInfo.SetHasChanges();

				transaction.AddCallback<ILengthCostProvider>(OnCommitComplete, returnLengthProvider);
			}
			else
			{
				returnLengthProvider = Provider;
			}

			return returnLengthProvider;
		}
	}
}
