using System;
using System.Data.SqlTypes;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Invoices
{
	/// <summary>
	/// A payment term of a configuration block: its description and the days allowed for payment.
	/// </summary>
	[Serializable]
	public class PaymentTerm : CacheableEntity, IConfigurationBlockItem
	{
		private string _description;
		private short? _daysForPayment;
		private Guid _configurationBlockId;
		private IConfigurationBlock _configurationBlock;
		private bool _isActive;
		private bool _isDefault;

		public PaymentTerm()
		{
		}

		/// <summary>A new payment term of the given block, as the payment term business controller (part 137) makes one.</summary>
		public PaymentTerm(IConfigurationBlock block)
		{
			_configurationBlock = block;
			_configurationBlockId = block.Id;
		}

		public PaymentTerm(Guid id, string description, short? daysForPayment, Guid configurationBlockId, bool isActive,
			bool isDefault, SqlBinary timestamp)
			: base(id)
		{
			_description = description;
			_daysForPayment = daysForPayment;
			_configurationBlockId = configurationBlockId;
			_isActive = isActive;
			_isDefault = isDefault;
			TimeStamp = timestamp;
		}

		public string Description
		{
			get { return _description; }
			set { Set(ref _description, value); }
		}

		public short? DaysForPayment
		{
			get { return _daysForPayment; }
			set { Set(ref _daysForPayment, value); }
		}

		public Guid ConfigurationBlockId
		{
			get { return _configurationBlockId; }
			set { Set(ref _configurationBlockId, value); }
		}

		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _configurationBlock; }
			set { Set(ref _configurationBlock, value); }
		}

		public bool IsActive
		{
			get { return _isActive; }
			set { Set(ref _isActive, value); }
		}

		public bool IsDefault
		{
			get { return _isDefault; }
			set { Set(ref _isDefault, value); }
		}
	}
}
