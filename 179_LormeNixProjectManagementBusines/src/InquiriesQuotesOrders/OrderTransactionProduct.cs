/*
 * Represents one selectable product line in an order transaction, linked to a selection list item
 * and to its parent order transaction. Most setters compare the new value and call
 * OnPropertyChanged only when it differs. OrderTransactionsId instead goes through the base Set
 * helper. When the entity is copied, ResolveDependencies points the copy's parent id at the mapped
 * new order transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Common;
using LormeNix.Materials.Common.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public class OrderTransactionProduct : BaseEntity, IParentId
	{
		#region Fields
		bool _isSelected;
		string _productName;
		int _itemOrder;

		Guid _systemSelectionListItemId;

		/// <summary>
		/// The Associate attribute names _systemSelectionListItemId as the field tied to this
		/// product object. The Product setter does not update that id, so the two can disagree
		/// unless both are set.
		/// </summary>
		[Associate("_systemSelectionListItemId")]
		ApplicationSelectionListItem _product;

		Guid _orderTransactionsId;
		#endregion

		#region Properties

		public Guid SystemSelectionListItemId
		{
			get { return _systemSelectionListItemId; }
			set
			{
				if (_systemSelectionListItemId != value)
				{
					_systemSelectionListItemId = value;
					OnPropertyChanged("SystemSelectionListItemId");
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

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		public string ProductName
		{
			get { return _productName; }
			set
			{
				if (_productName != value)
				{
					_productName = value;
					OnPropertyChanged("ProductName");
				}
			}
		}

		public int ItemOrder
		{
			get { return _itemOrder; }
			set
			{
				if (_itemOrder != value)
				{
					_itemOrder = value;
					OnPropertyChanged("ItemOrder");
				}
			}
		}

		public Guid OrderTransactionsId
		{
			get { return _orderTransactionsId; }
			set
			{
				Set(ref _orderTransactionsId, value, "OrderTransactionsId");
			}
		}
		#endregion

		#region Constructors
		public OrderTransactionProduct()
		{ }

		public OrderTransactionProduct(Guid id) : base(id)
		{}

		public OrderTransactionProduct(Guid id,
			bool isSelected,
			string productName,
			int itemOrder,
			Guid systemSelectionListItemId,
			Guid orderTransactionsId,
			SqlBinary timeStamp) : base(id)
		{
			_isSelected = isSelected;
			_productName = productName;
			_itemOrder = itemOrder;
			_systemSelectionListItemId = systemSelectionListItemId;
			_orderTransactionsId = orderTransactionsId;
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// Builds a line from a selection list item, taking its Id and ItemOrder. ProductName is
		/// not filled from the item. A null product leaves every field at its default: Guid.Empty,
		/// 0, false or null.
		/// </summary>
		public OrderTransactionProduct(ApplicationSelectionListItem product)
		{
			if (product != null)
			{
				_systemSelectionListItemId = product.Id;
				_product = product;
				_itemOrder = product.ItemOrder;
			}
		}
		#endregion

        #region Interface Implementations

        /// <summary>
        /// Read-only here and always equal to OrderTransactionsId, so the parent can only be
        /// changed through that property.
        /// </summary>
        public Guid ParentId
        {
            get { return _orderTransactionsId; }
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var typedCopy = (OrderTransactionProduct)copy;

            // Throws KeyNotFoundException if the source's order transaction id is not in the map.
            // This entity holds no parent database id, so there is nothing to reset after
            // remapping.
            typedCopy.OrderTransactionsId = idDictionary[_orderTransactionsId];
        }
		#endregion

    }
}
