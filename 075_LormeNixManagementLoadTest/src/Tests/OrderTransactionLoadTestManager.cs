/*
 * Builds one order transaction for a given project and saves it, without going through the UI.
 * After the entity is created, private helpers fill in the product scheme, customer, sales person,
 * status and reference. The company configuration block of the operating company is read once and
 * passed to both the customer step and the sales person step. The helper order matters: later
 * steps read ids set by earlier ones, and `SetPreSaveDefaultsForNewOrderTransaction` then `Insert`
 * run only on the filled-in entity.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.LoadTest.Tests
{
    public class OrderTransactionLoadTestManager
    {
        /// <summary>
        /// Both managers are resolved from `ManagerBCMapper` when the instance is constructed;
        /// `_employeeManagerBC` serves the sales person lookup and the reference generation.
        /// </summary>
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC =
            ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private readonly EmployeeManagerBC _employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();

        public OrderTransaction CreateOrderTransaction(Project project)
        {
            // The entity starts with a null status and the project's facility as its only
            // facility; the status is filled in later by `SetOTTransactionStatusId`.
            var ot = OrderTransactionBC.CreateEntity(project, (TransactionStatus)null, new[] { project.Facility });

            // This block is the key for the customer list and for the customer-to-block relation
            // used when choosing a sales person.
            var block = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(ApplicationModel.OperatingCompany.Id);

            // Keep this order: `SetOTEmployeesId` reads the `CustomerId` set just before it, and
            // `SetReferenceNumber` reads the status, customer and sales person ids set above it.
            SetOTProductScheme(project, ot);
            SetOTCustomerId(ot, block);
            SetOTEmployeesId(project, ot, block);
            SetOTTransactionStatusId(project, ot);
            SetReferenceNumber(project, ot);

            _orderTransactionManagerBC.SetPreSaveDefaultsForNewOrderTransaction(project, ot, null);
            // insert
            _orderTransactionManagerBC.Insert(ot);

            return ot;
        }


        private void SetReferenceNumber(Project project, OrderTransaction ot)
        {
            var tsmbc = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();
            // Uses the status id set by `SetOTTransactionStatusId`, so this must run after that
            // helper.
            TransactionStatus ts = tsmbc.Get(ot.TransactionStatusesId);
            TransactionStatusBlockDetail blockDetail = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                .GetTransactionStatusBlockDetail(ts, project.Facility.Id);

            // Both values start null and are filled through `ref` by `GenerateReferenceForOT`;
            // only `reference` is kept on the entity.
            string reference = null;
            string numberingSystemClassificationId = null;
            var customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(ot.CustomerId);
            var salesPerson = _employeeManagerBC.Get(ot.SalesPersonId);
            ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().GenerateReferenceForOT(blockDetail, project.Facility, customer, salesPerson, project.Id, ot.Id, project.Reference, null, ref numberingSystemClassificationId, ref reference, ot.CreatedDate);
            ot.Reference = reference;
        }

        private void SetOTTransactionStatusId(Project project, OrderTransaction ot)
        {
            var transactionStatusBlockDetails = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                .GetTransactionStatusBlockDetails(project.FacilityId);
            // Takes the first status detail in the order returned; `First()` throws
            // `InvalidOperationException` if the facility has none.
            ot.TransactionStatusesId = transactionStatusBlockDetails.First().TransactionStatusId;
        }

        private void SetOTEmployeesId(Project project, OrderTransaction ot, IConfigurationBlock block)
        {
            SalesDeliveryArea salesDeliveryArea = null;

            var relation = ManagerBCMapper.Instance
                .GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            var cpr = relation.GetCompanyProfileBlockRelation(ot.CustomerId, block);
            // If there is no relation or it has no details, `salesDeliveryArea` stays null and is
            // passed as null to the service.
            var cpd = cpr?.CompanyProfileBlockDetails;
            if (cpd != null)
            {
                salesDeliveryArea = cpd.SalesDeliveryArea;
            }
            var idValuePairs = new SkilledEmployeeService(_employeeManagerBC).GetSalesPersonIdValuePairsByFacility(project.Facility, salesDeliveryArea);
            // Sorting by `Value` picks the alphabetically lowest entry, so values "Adams" and
            // "Baker" give Adams's id; with no entries `SalesPersonId` is left as it was.
            var orderedList = idValuePairs.OrderBy(idValuePair => idValuePair.Value);
            if (orderedList.Any())
            {
                ot.SalesPersonId = orderedList.First().Id;
            }
        }

        private void SetOTCustomerId(OrderTransaction ot, IConfigurationBlock block)
        {
            // The `as` cast yields null when the result is not a `List<CompanyProfile>`, and
            // `CustomerId` then stays unset.
            var customerProfileList = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                CompanyProfileBC.CustomFunction.GetCompanyProfilesByBlockId, typeof (CompanyProfile),
                block.Id) as List<CompanyProfile>;
            if (customerProfileList != null)
            {
                // Only active profiles count, and the first one in list order becomes the
                // customer.
                var activeProfileList = customerProfileList.Where(cp => cp.IsActive).ToList();
                if (activeProfileList.Any())
                {
                    ot.CustomerId = activeProfileList.First().Id;
                }
            }
        }

        private void SetOTProductScheme(Project project, OrderTransaction ot)
        {
            var facilitySchemeList = new List<LormeNix.Administration.BusinessEntities.Integration.FacilityScheme>();
            var fSchemeBC = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.Integration.FacilitySchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.FacilityScheme>();
            fSchemeBC.GetByParent(project.Facility, facilitySchemeList);

            // Every default facility scheme is checked, and each match overwrites `ProductScheme`,
            // so the last matching default wins.
            foreach (var facilityScheme in facilitySchemeList.Where(fs => fs.IsDefault))
            {
                var mgmtScheme = project.Facility.MgmtSchemes.FirstOrDefault(ms =>
                    ms.SchemeType == LormeNix.Administration.BusinessEntities.Integration.SchemeType.RequestedProducts &&
                    ms.Id == facilityScheme.MgmtSchemesId);
                if (mgmtScheme != null)
                {
                    // A new scheme is built from the facility scheme's name, XML and type, with
                    // its owner type set to `OrderTransaction`; the facility's own scheme object
                    // is not attached.
                    ot.ProductScheme = new LormeNix.Administration.BusinessEntities.Integration.MgmtScheme
                    {
                        Name = mgmtScheme.Name,
                        XML = mgmtScheme.XML,
                        SchemeType = mgmtScheme.SchemeType,
                        OwnerType = LormeNix.Administration.BusinessEntities.Integration.SchemeOwnerType.OrderTransaction
                    };
                }
            }
        }
    }
}
