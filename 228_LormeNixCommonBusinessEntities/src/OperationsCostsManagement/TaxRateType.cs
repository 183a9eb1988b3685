/*
 * A tax rate type with a name, a taxing authority and purchase/sales options, kept inside a
 * configuration block, plus a history of dated rates. The dated entries live in a private
 * collection, and any change to it raises a CurrentEffectiveDate notification. Outside code reads
 * the entries through a read-only wrapper, while code in this assembly edits them through
 * GetEffectiveDates.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
	[Serializable]
	public class TaxRateType : CacheableEntity, ITaxRateType, IConfigurationBlockItem
	{
		private readonly EntityCollection<TaxRateTypeEffectiveDate> _effectiveDates;
		private string _name;
		private string _taxingAuthority;
		private Guid _blockId;
		private bool _isActive;
		private TaxRateOptions _taxRateOptions;
		[Associate("_blockId", isReadOnly: true)] private IConfigurationBlock _block;

		/// <summary>
		/// Every instance starts active, with all tax rate options and an empty dated-rate
		/// collection. The full constructor chains here first, so these defaults exist before its
		/// values overwrite them.
		/// </summary>
		public TaxRateType()
		{
			_isActive = true;
			_taxRateOptions = TaxRateOptions.All;
			_effectiveDates = new EntityCollection<TaxRateTypeEffectiveDate>();
			_effectiveDates.CollectionChanged += (c, e) => OnPropertyChanged("CurrentEffectiveDate");
		}

		public TaxRateType(Guid id, string name, bool isActive, string taxingAuthority, Guid blockId, SqlBinary timeStamp, TaxRateOptions taxRateOptions) 
			: this()
		{
			this._id = id;
			this._name = name;
			this._isActive = isActive;
			this._taxingAuthority = taxingAuthority;
			this._blockId = blockId;
			_taxRateOptions = taxRateOptions;
			TimeStamp = timeStamp;
		}

		public bool IsActive
		{
			get { return _isActive; }
			set { Set(ref _isActive, value, "IsActive"); }
		}

		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value, "Name"); }
		}

		public string TaxingAuthority
		{
			get { return _taxingAuthority; }
			set { Set(ref _taxingAuthority, value, "TaxingAuthority"); }
		}

		/// <summary>
		/// An Enum used to indicate if the TaxRate is valid for purchases, sales, or both
		/// </summary>
		public TaxRateOptions TaxRateOptions
		{
			get { return _taxRateOptions; }
			set
			{
				if (_taxRateOptions != value)
				{
					_taxRateOptions = value;
					OnPropertyChanged("TaxRateOptions");
				}
			}
		}

		/// <summary>
		/// Sorts entries by date and takes the latest one that is not after today. With entries 30
		/// days ago, 5 days ago and 10 days ahead, it returns the 5-days-ago entry. It returns null
		/// when the list is empty or every date is in the future. No notification fires when today
		/// passes a date or when an entry's date is edited.
		/// </summary>
		public TaxRateTypeEffectiveDate CurrentEffectiveDate 
			=> _effectiveDates.OrderBy(x => x.EffectiveDate).LastOrDefault(x => x.EffectiveDate <= DateTime.Today);
		ITaxRateTypeEffectiveDate ITaxRateType.CurrentEffectiveDate => CurrentEffectiveDate;
		public Guid ConfigurationBlockId
		{
			get { return _blockId; }
			set { Set(ref _blockId, value, "BlockId"); }
		}

		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _block; }
			internal set
			{
				_block = value;
				OnPropertyChangedWithNoChangeType("ConfigurationBlock");
			}
		}
		
		public ReadOnlyObservableCollection<TaxRateTypeEffectiveDate> EffectiveDates 
			=> new ReadOnlyObservableCollection<TaxRateTypeEffectiveDate>(_effectiveDates);


		internal EntityCollection<TaxRateTypeEffectiveDate> GetEffectiveDates()
		{
			return _effectiveDates;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
