using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transaction manager's members for a new or changed transaction that the projects
    /// screens (part 182) call: the transaction made for a project, the defaults it takes from its
    /// facility and customer before it is first saved, a group taken off it, its refresh from the
    /// database and the record of its earlier statuses.
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// A new transaction of the project in the status given (none: the caller sets it), with its
        /// job site, delivery cost calculation, pricing, invoicing and pricing setting, and its
        /// facilities among those given (the order transaction controller's, part 180).
        /// </summary>
        public OrderTransaction CreateEntity(Project project, TransactionStatus transactionStatus, IEnumerable<Facility> availableFacilities)
        {
            return OrderTransactionBC.CreateEntity(project, transactionStatus, availableFacilities);
        }

        /// <summary>
        /// The defaults a new transaction takes before it is first saved: its project; the
        /// rounding and wastage schemes and the delivery cost defaults of the project's facility;
        /// the customer's defaults, rate groups and trading currency (from the customer's details in
        /// the facility, else the facility's own); the contact given as its primary assigned contact.
        /// </summary>
        public void SetPreSaveDefaultsForNewOrderTransaction(Project project, OrderTransaction orderTransaction, Contact contact = null)
        {
            if (project == null || orderTransaction == null)
            {
                return;
            }

            OrderTransactionBC.SetProjectInfoForOT(orderTransaction, project);

            Facility facility = project.Facility;
            if (facility != null)
            {
                orderTransaction.QuantityRoundingWastageSchemeId = orderTransaction.QuantityRoundingWastageSchemeId ?? facility.QuantityRoundingWastageSchemeId;
                orderTransaction.LengthRoundingWastageSchemeId = orderTransaction.LengthRoundingWastageSchemeId ?? facility.LengthRoundingWastageSchemeId;
                orderTransaction.CostWastageSchemeId = orderTransaction.CostWastageSchemeId ?? facility.CostWastageSchemeId;

                DeliveryCostCalculation deliveryCostCalculation = orderTransaction.DeliveryCostCalculation;
                if (deliveryCostCalculation != null)
                {
                    deliveryCostCalculation.DistributionLevel = facility.DistributionLevel;
                    deliveryCostCalculation.FixedCost = facility.DefaultFixedCost.GetValueOrDefault();
                }
            }

            CompanyProfileBlockRelation blockRelation = GetCustomerBlockRelation(orderTransaction, facility);
            SetDefaultsFromCompanyProfile(orderTransaction, blockRelation?.CompanyProfileBlockDetails, project.FacilityId);
            SetDefaultRateTypesAndGroupsForOT(orderTransaction, facility, blockRelation);
            SetDefaultTradingCurrency(facility, orderTransaction, blockRelation);

            if (contact != null)
            {
                AddAssignedContact(orderTransaction, contact);
            }
        }

        /// <summary>
        /// Copies the customer's defaults in the facility onto the transaction: its sales person,
        /// payment terms and method, sales area, whether its discount is buried and its delivery
        /// cost distribution and fixed cost. Nothing for no details.
        /// </summary>
        public void SetDefaultsFromCompanyProfile(OrderTransaction orderTransaction, CompanyProfileBlockDetails companyProfileBlockDetails, Guid facilityId)
        {
            if (orderTransaction == null || companyProfileBlockDetails == null)
            {
                return;
            }

            if (companyProfileBlockDetails.SalesPersonId.HasValue)
            {
                orderTransaction.SalesPersonId = companyProfileBlockDetails.SalesPersonId.Value;
            }

            orderTransaction.PaymentTermsId = companyProfileBlockDetails.PaymentTermId;
            orderTransaction.PaymentTermText = companyProfileBlockDetails.PaymentTermText;
            orderTransaction.PaymentMethodId = companyProfileBlockDetails.PaymentMethodId;
            orderTransaction.PaymentMethodText = companyProfileBlockDetails.ManualPaymentMethod;
            orderTransaction.SalesAreaId = companyProfileBlockDetails.SalesDeliveryAreaId;
            orderTransaction.IsDiscountBuried = companyProfileBlockDetails.BuryDiscount;

            DeliveryCostCalculation deliveryCostCalculation = orderTransaction.DeliveryCostCalculation;
            if (deliveryCostCalculation != null)
            {
                deliveryCostCalculation.DistributionLevel = companyProfileBlockDetails.DistributionLevel;
                deliveryCostCalculation.FixedCost = companyProfileBlockDetails.FixedCost;
                deliveryCostCalculation.IsTaxOnDelivery = companyProfileBlockDetails.HasTaxOnDelivery;
            }
        }

        /// <summary>
        /// The transaction's discount, markup and tax rate groups: the customer's in the facility
        /// where it has them, else the facility's. A tax exempt customer's transaction has no tax
        /// rate group.
        /// </summary>
        public void SetDefaultRateTypesAndGroupsForOT(OrderTransaction orderTransaction, Facility facility, CompanyProfileBlockRelation blockRelation)
        {
            if (orderTransaction == null)
            {
                return;
            }

            CompanyProfileBlockDetails details = blockRelation?.CompanyProfileBlockDetails;
            orderTransaction.DiscountRateGroupId = details?.DiscountGroupId ?? facility?.DiscountRateGroupId;
            orderTransaction.MarkupRateGroupId = details?.MarkupGroupId ?? facility?.MarkUpRateGroupId;
            orderTransaction.TaxRateGroupId = details != null && details.TaxExempt
                ? null
                : details?.TaxGroupId ?? facility?.TaxRateGroupId;
        }

        /// <summary>
        /// The transaction's trading currency: the country of the customer's details in the facility,
        /// else the facility's default country; its exchange rate is that country's. Nothing where
        /// neither names a country.
        /// </summary>
        public void SetDefaultTradingCurrency(Facility facility, OrderTransaction orderTransaction, CompanyProfileBlockRelation blockRelation)
        {
            if (orderTransaction == null)
            {
                return;
            }

            Guid? countryId = blockRelation?.CompanyProfileBlockDetails?.CountryId ?? facility?.DefaultCountry?.Id;
            if (!countryId.HasValue)
            {
                return;
            }

            Country country = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().Get(countryId.Value);
            if (country == null)
            {
                return;
            }

            orderTransaction.TradingCountry = country;
            orderTransaction.ExchangeRate = country.ExchangeRate;
        }

        /// <summary>
        /// Takes an invoice group or a supplier group (a recharging or non-product group) off the
        /// transaction; other groups are not held by the transaction.
        /// </summary>
        public static void RemoveGroup(OrderTransaction orderTransaction, Group group)
        {
            if (orderTransaction == null || group == null)
            {
                return;
            }

            switch (group)
            {
                case InvoiceGroup invoiceGroup:
                    orderTransaction.InvoiceGroupCollection.Remove(invoiceGroup);
                    break;
                case SupplierGroup supplierGroup:
                    orderTransaction.GetSupplierGroups().Remove(supplierGroup);
                    break;
            }
        }

        /// <summary>
        /// Compares the cached transaction with the database: archived, purged or gone, processing
        /// is blocked (the transaction as it is); changed since it was read (its time stamp differs),
        /// it is read again into the cache and the new one is returned as replaced; else it stands.
        /// </summary>
        public (bool WasTransactionReplaced, bool BlockProcessing, OrderTransaction Transaction) RefreshTransaction(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null || !orderTransaction.DatabaseId.HasValue)
            {
                return (false, false, orderTransaction);
            }

            if (Execute<bool>(OrderTransactionBC.CustomFunction.IsOTArchivedOrPurged, orderTransaction.DatabaseId.Value))
            {
                return (false, true, orderTransaction);
            }

            SqlBinary storedTimeStamp = OrderTransactionDAC.GetTransactionTimestamp(orderTransaction.Id);
            if (storedTimeStamp.IsNull)
            {
                return (false, true, orderTransaction);
            }

            if (!orderTransaction.TimeStamp.IsNull && (storedTimeStamp == orderTransaction.TimeStamp).IsTrue)
            {
                return (false, false, orderTransaction);
            }

            RemoveFromMap(orderTransaction);
            OrderTransaction refreshed = Get(orderTransaction.Id, orderTransaction.DatabaseId);
            if (refreshed == null)
            {
                return (false, true, orderTransaction);
            }

            return (true, false, refreshed);
        }

        /// <summary>
        /// Records the transaction's earlier reference, status and sequence number among its
        /// previous statuses when the edited transaction's status or reference differs from the
        /// one cached (as last saved), under the user's name and the project's facility. A
        /// transaction not yet saved has nothing to record.
        /// </summary>
        public void UpdatePreviousTable(OrderTransaction orderTransaction, User user)
        {
            if (orderTransaction == null || !orderTransaction.DatabaseId.HasValue)
            {
                return;
            }

            OrderTransaction saved = Lookup(orderTransaction.Id);
            if (saved == null || ReferenceEquals(saved, orderTransaction)
                || (saved.TransactionStatusesId == orderTransaction.TransactionStatusesId && saved.Reference == orderTransaction.Reference))
            {
                return;
            }

            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
            TransactionStatus savedStatus = new TransactionManager(DAC.DataContext).Get(typeof(TransactionStatus), saved.TransactionStatusesId) as TransactionStatus;
            PreviousOrderTransactionStatus previousStatus = PreviousOrderTransactionStatusBC.CreatePreviousOrderTransactionStatus(
                saved, project?.Facility, user?.UserName, savedStatus);
            if (previousStatus != null)
            {
                orderTransaction.GetPreviousOrderTransactionStatuses().Add(previousStatus);
            }
        }

        /// <summary>
        /// A version of the transaction, not yet saved: a copy of it and all it holds under new ids
        /// (in the same project), kept as a historic transaction of the one it was made from.
        /// <paramref name="mappedIds"/> gives each copied entity's new id by its old one.
        /// </summary>
        public OrderTransaction CreateTransactionVersion(OrderTransaction orderTransaction, out IDictionary<Guid, Guid> mappedIds)
        {
            mappedIds = new Dictionary<Guid, Guid>();
            if (orderTransaction == null)
            {
                return null;
            }

            mappedIds[orderTransaction.ProjectId] = orderTransaction.ProjectId;
            var version = (OrderTransaction)orderTransaction.GetCopy(mappedIds);
            version.ProjectDbId = orderTransaction.ProjectDbId;
            version.ParentTransactionId = orderTransaction.Id;
            version.ParentTransactionDbId = orderTransaction.DatabaseId;
            version.ParentTransactionType = ParentTransactionType.HistoricTransaction;
            return version;
        }

        private static CompanyProfileBlockRelation GetCustomerBlockRelation(OrderTransaction orderTransaction, Facility facility)
        {
            if (facility == null || orderTransaction.CustomerId == Guid.Empty)
            {
                return null;
            }

            CompanyProfile customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(orderTransaction.CustomerId);
            return customer == null
                ? null
                : ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>().GetCompanyProfileBlockRelation(customer, facility);
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        OrderTransaction CreateEntity(Project project, TransactionStatus transactionStatus, IEnumerable<Facility> availableFacilities);

        void SetPreSaveDefaultsForNewOrderTransaction(Project project, OrderTransaction orderTransaction, Contact contact = null);

        (bool WasTransactionReplaced, bool BlockProcessing, OrderTransaction Transaction) RefreshTransaction(OrderTransaction orderTransaction);

        void UpdatePreviousTable(OrderTransaction orderTransaction, User user);

        OrderTransaction CreateTransactionVersion(OrderTransaction orderTransaction, out IDictionary<Guid, Guid> mappedIds);

        List<BrokenRule> Update(OrderTransaction entity, IEnumerable<HistoryRecord> historyRecords);
    }
}
