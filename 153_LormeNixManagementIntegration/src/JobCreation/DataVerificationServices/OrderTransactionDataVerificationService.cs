/*
 * Validates the order transaction part of a job creation request through three independent
 * methods. VerifyOrderTransactionData checks required fields, facility ids, the characters in the
 * transaction reference and the subdivision name, and reports only the first problem found.
 * VerifyTransactionReference checks that the reference is unique through the numbering system
 * manager. VerifyTransactionPurchaseOrderNumber enforces purchase order numbers for the statuses
 * that demand them. Each method returns an error Result on failure and a new, empty Result on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.Integration;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class OrderTransactionDataVerificationService : IOrderTransactionDataVerificationService
    {
        #region Constructor

        public OrderTransactionDataVerificationService()
        {

        }

        #endregion

        #region ValidateData

        public Result VerifyOrderTransactionData(OrderTransactionData orderTransactionData, IEnumerable<Facility> activeAccessibleFacilities)
        {
            // At least one structure is required, and this is checked before any other field.
            if (orderTransactionData.Structures == null || !orderTransactionData.Structures.Any())
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_OrderTransactionStructureData, "CreateJob",
                                                "Structures"));
            }
            // The else-if chain records only the first missing field; Customer is tested before
            // its CompanyId, so that later dereference is guarded.
            string missingField = null;
            if (orderTransactionData.Customer == null)
                missingField = "Customer";
            else if (orderTransactionData.SalesPerson == null)
                missingField = "SalesPerson";
            else if (orderTransactionData.TransactionStatus == null)
                missingField = "TransactionStatus";
            else if (orderTransactionData.TransactionStatus.StatusId == Guid.Empty)
                missingField = "StatusId";
            else if (String.IsNullOrWhiteSpace(orderTransactionData.Customer.CompanyId))
                missingField = "CompanyId";
            if (missingField != null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob", missingField));
            }

            // errorId and errorValue feed one shared invalid-value message; the chain below stops
            // at the first failing check, so a bad design facility hides any later error.
            string errorId = null;
            string errorValue = null;
            // Guid.Empty means no facility was given and is skipped; otherwise the id must belong
            // to an active accessible facility whose ProductType flags include the matching type,
            // so a facility flagged Design and Manufacturing passes both of those checks.
            if (orderTransactionData.DesignFacilityId != Guid.Empty && !activeAccessibleFacilities.Any(f => f.Id == orderTransactionData.DesignFacilityId && f.ProductType.HasFlag(FacilityTypes.Design)))
            {
                errorId = "DesignFacilityId";
                errorValue = orderTransactionData.DesignFacilityId.ToString();
            }
            else if (orderTransactionData.ManufacturingFacilityId != Guid.Empty && !activeAccessibleFacilities.Any(f => f.Id == orderTransactionData.ManufacturingFacilityId && f.ProductType.HasFlag(FacilityTypes.Manufacturing)))
            {
                errorId = "ManufacturingFacilityId";
                errorValue = orderTransactionData.ManufacturingFacilityId.ToString();
            }
            else if (orderTransactionData.ShippingFacilityId != Guid.Empty && !activeAccessibleFacilities.Any(f => f.Id == orderTransactionData.ShippingFacilityId && f.ProductType.HasFlag(FacilityTypes.Shipping)))
            {
                errorId = "ShippingFacilityId";
                errorValue = orderTransactionData.ShippingFacilityId.ToString();
            }
            else
            {
                // The reference is rejected if it contains a caret or a backslash; this check only
                // runs once all three facility ids pass.
                if (!string.IsNullOrWhiteSpace(orderTransactionData.TransactionReference)
                    && (orderTransactionData.TransactionReference.Contains('^')
                        || orderTransactionData.TransactionReference.Contains('\\')))
                {
                    errorId = "TransactionReference";
                    errorValue = orderTransactionData.TransactionReference;
                }
                else if (!string.IsNullOrWhiteSpace(orderTransactionData.Subdivision))
                {
                    // Looks the subdivision up by name through the JobCreationBC custom function;
                    // a returned key of 0 is treated as not found.
                    if (TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<KeyValuePair<long, string>, JobCreationBC>(JobCreationBC.CustomFunction.GetSubdivisionByName, orderTransactionData.Subdivision).Key == 0)
                    {
                        errorId = "Subdivision";
                        errorValue = orderTransactionData.Subdivision;
                    }
                }
            }
            if (errorId != null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "OrderTransactionData", errorId, errorValue));
            }
            return new Result();
        }

        /// <summary>
        /// Skipped, returning success, when the order transaction, the block detail or the
        /// reference is missing. Otherwise IsReferenceUnique receives the block's numbering system
        /// and status plus the transaction's database, project and own ids, and a false result
        /// becomes a duplicate-value error.
        /// </summary>
        public Result VerifyTransactionReference(string otReference, OrderTransaction orderTransaction, 
            TransactionStatusBlockDetail blockDetail)
        {
            if (orderTransaction != null && blockDetail != null
                && !string.IsNullOrWhiteSpace(otReference))
            {
                if (!NumberingSystemManagerBC.IsReferenceUnique(blockDetail.NumberingSystem, otReference, orderTransaction.DatabaseId,
                    orderTransaction.ProjectId, orderTransaction.Id, null,
                    blockDetail.TransactionStatusId))
                {
                    return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_DuplicateValue, "CreateJob", "OrderTransactionData",
                                                    "TransactionReference", otReference));
                }
            }
            return new Result();
        }

        public Result VerifyTransactionPurchaseOrderNumber(OrderTransactionData orderTransactionData,
            CompanyProfileBlockDetails cpBlockDetails)
        {
            // A purchase order number is required only when cpBlockDetails is present and lists
            // the transaction's status among its required statuses; TransactionStatus must be
            // non-null here because it is read directly.
            if (cpBlockDetails != null && cpBlockDetails.RequiredPurchaseOrderStatuses.Any(s => s.Id == orderTransactionData.TransactionStatus.StatusId) && string.IsNullOrWhiteSpace(orderTransactionData.PurchaseOrderNumber))
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob",
                                                        "PurchaseOrderNumber"));
            }
            return new Result();
        }

        #endregion
    }
}
