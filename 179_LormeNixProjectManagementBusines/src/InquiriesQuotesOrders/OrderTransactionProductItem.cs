/*
 * Pairs a selection list item with a flag that marks it as the default choice. Each setter raises
 * OnPropertyChanged only when the value differs. It has no parent id and no ResolveDependencies
 * override, so copying involves no id remapping here.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public class OrderTransactionProductItem : BaseEntity
	{
		#region Fields
		bool _isDefault;		
		ApplicationSelectionListItem _product;
		#endregion

		#region Properties

		public bool IsDefault
		{
			get { return _isDefault; }
			set { 
				if(_isDefault != value)
				{
					_isDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}

		public ApplicationSelectionListItem Product
		{
			get { return _product; }
			set
			{
				if (_product != value)
				{
					_product = value;
					OnPropertyChanged("Product");
				}
			}
		}
		#endregion

		#region Constructors
		public OrderTransactionProductItem()
		{}
		public OrderTransactionProductItem(Guid id) : base(id)
		{ }
		/// <summary>
		/// Passes no id to the base class; only the flag and the product are stored.
		/// </summary>
		public OrderTransactionProductItem(bool isDefault, ApplicationSelectionListItem product)
		{
		    _isDefault = isDefault;
		    _product = product;
		}
		#endregion
	}
}
