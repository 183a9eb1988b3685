/*
 * Wraps one transaction multi-quote for display next to its order transaction. The constructor
 * resolves the order transaction from the entity cache, reloading it through its manager when the
 * cached entry is only shallow loaded. It then puts the facility, configuration blocks and
 * transaction data into an associates request and takes the customer name from the CompanyProfile
 * result. Selection and primary flags are read from and written to the wrapped entity, while the
 * reference and customer name are fixed once built.
 */
namespace LormeNix.Projects.UI.MultiQuote
{
	using LormeNix.Administration.BusinessEntities;
	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Administration.ConfigurationBlocks.Elements;
	using LormeNix.Common;
	using LormeNix.Common.BusinessEntities.SystemConfiguration;
	using LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
	using LormeNix.Common.ConfigurationBlockComponent.Logic;
	using LormeNix.Foundation.Utilities;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.ManagerBC;
	using LormeNix.Management.ApplicationFramework.AssociateParameters;
	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class TransactionMultiQuoteWrapper : ObservableObject
	{
		private string _customerName;
		private OrderTransaction _orderTransaction;
		private TransactionMultiQuote _multiQuote;

		public TransactionMultiQuoteWrapper(TransactionMultiQuote multiQuote)
		{
			_multiQuote = multiQuote;

			var cache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
			// Maps the multi-quote's TransactionId, as a child entity, to the key of its owning
			// order transaction, which is then used as the cache key.
			var orderTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(multiQuote.TransactionId, BusinessObjectType.ChildEntity.ToString()).Value.Key;
			var cachedValue = cache.GetValue(orderTransactionId);

			_orderTransaction = (OrderTransaction)cachedValue.Clone();
			// A shallow-loaded entry is evicted from the cache and the order transaction is
			// fetched again by Id and DatabaseId, so the fields read below come from a full load.
			if (_orderTransaction.ShallowLoaded)
			{
				cache.Remove(_orderTransaction.Id);
				_orderTransaction = (OrderTransaction)ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(_orderTransaction.Id, _orderTransaction.DatabaseId).Clone();
			}

			Facility facility = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(_orderTransaction.ProjectId, _orderTransaction.ProjectDbId).Facility;
			var typeIds = new Type[] { typeof(CompanyProfile) };
			Guid configurationBlockId = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(facility, ConfigurationBlockTypeIds.Companies).Id;
			IList<Guid> systemSelectionListIds = new Guid[] { SystemSelectionListItemIds.SalesArea, SystemSelectionListItemIds.BothArea };
			IConfigurationBlock OTStatusConfigurationBlock = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facility.Id);
			// The request carries the salesperson, the customer with its assigned contacts, the
			// vendor companies, the status and the business level context; a missing SalesAreaId
			// is passed as null.
			OrderTransactionAssociatesParameter parameter = new OrderTransactionAssociatesParameter()
			{
				EmployeeId = _orderTransaction.SalesPersonId,
				CustomerParameter = new CustomerParameter(_orderTransaction.CustomerId, _orderTransaction.AssignedContacts.Select(a => a.ContactsId).ToArray()),
				VendorIds = _orderTransaction.TransactionCompanies.Select(o => o.CompanyProfilesId).ToArray(),
				OrderTransactionStatusId = _orderTransaction.TransactionStatusesId,
				BusinessLevelParameter = new BusinessLevelAssociatesParameter()
				{
					FacilityId = facility.Id,
					CompaniesBlocksId = configurationBlockId,
					SystemSelectionListIds = systemSelectionListIds,
					TransactionStatusConfigBlockId = OTStatusConfigurationBlock.Id,
					BusinessObjectdbId = _orderTransaction.DatabaseId.Value
				},
				SalesDeliveryAreaId = _orderTransaction.SalesAreaId == null ? null : (Guid?)_orderTransaction.SalesAreaId.Value
			};

			IDictionary<Type, object> associatesResult = AssociatesProvider.GetAssociates(typeIds, parameter);

			// Only the CompanyProfile entry is used, and its first element becomes the customer
			// name; if the result has no such entry, CustomerName stays null.
			foreach (var item in associatesResult)
			{
				if (item.Key == typeof(CompanyProfile))
				{
					var associateInfo = item.Value as object[];
					_customerName = associateInfo[0].ToString();
				}
			}
		}

		public bool IsSelected
		{
			get
			{
				return _multiQuote.IsSelected;
			}

			set
			{
				// Selecting also makes the entry primary, and deselecting clears primary. For
				// example, setting IsSelected from false to true sets IsPrimary to true and raises
				// change for both; setting the current value does nothing.
				if (value != _multiQuote.IsSelected)
				{
					_multiQuote.IsSelected = value;
					this.OnPropertyChanged(() => this.IsSelected);

					_multiQuote.IsPrimary = value;
					this.OnPropertyChanged(() => this.IsPrimary);
				}
			}
		}

		public bool IsPrimary
		{
			get
			{
				return _multiQuote.IsPrimary;
			}

			set
			{
				// IsPrimary can also be set on its own, without touching IsSelected.
				if (value != _multiQuote.IsPrimary)
				{
					_multiQuote.IsPrimary = value;
					this.OnPropertyChanged(() => this.IsPrimary);
				}
			}
		}

		public string OtReference
		{
			get
			{
				return _orderTransaction.Reference;
			}
		}

		public string CustomerName
		{
			get
			{
				return _customerName;
			}
		}
	}
}
