/*
 * Creates, orders, loads and saves the transaction status details of a configuration block,
 * together with their required order properties. A new detail is either built fresh for a block or
 * cloned from a template and placed one step after it. UpdateAffectedByAddingNew then moves every
 * later status down one position. Loading fetches the details of a block and attaches each one's
 * required properties through OrderTransactionRequiredPropertyBC. Saving inserts the detail first
 * and then each required property under it, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.ApplicationConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for TransactionStatusBlockDetailBC
    /// </summary>
    public class TransactionStatusBlockDetailBC : RootEntityBC<TransactionStatusBlockDetail>
    {
        #region Methods

        /// <summary>
        /// Without a template, the detail is linked to the block and the version type, and
        /// configurationBlock must then be non-null. With a template, the detail is a clone with a
        /// new id and a StatusOrder one above the template's. For example, a template with order 3
        /// gives a new detail with order 4.
        /// </summary>
        public static TransactionStatusBlockDetail CreateNewTransactionStatus(TransactionStatusBlockDetail templateStatusBlockDetail,
                                                                        IConfigurationBlock configurationBlock,
                                                                        TransactionStatus associateTransactionStatus,
                                                                        string defaultName,
                                                                        LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem transactionVersionType )
        {
            TransactionStatusBlockDetail newStatusBlockDetail;
            if (templateStatusBlockDetail == null)
            {
                newStatusBlockDetail = new TransactionStatusBlockDetail();
                newStatusBlockDetail.ConfigurationBlock = configurationBlock;
                newStatusBlockDetail.ConfigurationBlockId = configurationBlock.Id;
                newStatusBlockDetail.TransactionVersionType = transactionVersionType;
            }
            else
            {
                newStatusBlockDetail = (TransactionStatusBlockDetail)templateStatusBlockDetail.Clone();
                // A fresh id is set so the copy is a separate entity from the template.
                newStatusBlockDetail.Id = Guid.NewGuid();
                newStatusBlockDetail.StatusOrder = templateStatusBlockDetail.StatusOrder + 1;
            }
            // When no existing status is given, a new one is created with defaultName and the
            // template status's image id. This path reads
            // templateStatusBlockDetail.TransactionStatus, so it needs a template.
            if (associateTransactionStatus == null)
            {
                newStatusBlockDetail.TransactionStatus = TransactionStatusBC.CreateNewTransactionStatus(defaultName, templateStatusBlockDetail.TransactionStatus.ImageId);
            }
            else
            {
                newStatusBlockDetail.TransactionStatus = associateTransactionStatus;
            }
            // All four flags are reset whether the detail was cloned or built new, so a copy never
            // keeps the template's values.
            newStatusBlockDetail.IsWinLoss = false;
            newStatusBlockDetail.IsActiveJob = false;
            newStatusBlockDetail.IsStopOnCreditLimit = false;
            newStatusBlockDetail.IsWarnOnCreditLimit = false;
            return newStatusBlockDetail;
        }

        /// <summary>
        /// Adds one to the order of every status after currentStatus in the list, making room for a
        /// status placed right after it. For example, with orders 1, 2, 3 and currentStatus at
        /// index 0, indexes 1 and 2 become 3 and 4. Nothing changes for a null or empty list, an
        /// exception status, or a status not found.
        /// </summary>
        public static void UpdateAffectedByAddingNew(List<TransactionStatusBlockDetail> mainStatuses, TransactionStatusBlockDetail currentStatus)
        {
            if (mainStatuses == null || mainStatuses.Count < 1 || currentStatus.IsException)
                return;

            // IndexOf compares items with the default equality of TransactionStatusBlockDetail.
            int startPos = mainStatuses.IndexOf(currentStatus);
            if (startPos >= 0)
            {
                for (int index = startPos + 1; index < mainStatuses.Count; index++)
                {
                    mainStatuses[index].StatusOrder = mainStatuses[index].StatusOrder + 1;
                }
            }
        }

        /// <summary>
        /// An empty block id, or a DAC of another type, returns an empty list and never null.
        /// </summary>
        internal List<TransactionStatusBlockDetail> GetTransactionStatusesByConfigurationBlock(Guid blockId)
        {
            List<TransactionStatusBlockDetail> resultList = new List<TransactionStatusBlockDetail>();
            TransactionStatusBlockDetailDAC txnStatusDetailDAC = DAC as TransactionStatusBlockDetailDAC;
            if (blockId != Guid.Empty && txnStatusDetailDAC != null)
            {
                Type blockType = typeof(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock);
                // Asks the DAC for all items under the ConfigurationBlock type and blockId.
                resultList.AddRange(txnStatusDetailDAC.GetAllItems(blockType, blockId).Cast<TransactionStatusBlockDetail>());
                // The required-property BC is found by type name through BCMapper. If it is not
                // found, the details are returned without their required fields.
                OrderTransactionRequiredPropertyBC reqPropsBC =
                BCMapper.Instance.GetBC(this.DataContext, typeof(OrderTransactionRequiredProperty).Name)
                as OrderTransactionRequiredPropertyBC;
                if (resultList != null && reqPropsBC != null)
                {
                    foreach (TransactionStatusBlockDetail item in resultList)
                    {
                        // The result of GetByParent, keyed by the detail's runtime type and id, is
                        // cast to an array and appended to the detail's required fields.
                        OrderTransactionRequiredProperty[] requiredPropList = (OrderTransactionRequiredProperty[])
                            reqPropsBC.GetByParent(item.GetType(), item.Id);
                        item.GetRequiredFields().AddRange(requiredPropList);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns null for a null status. Otherwise it returns the detail's insert result, or,
        /// once required properties are inserted, the result of the last property insert.
        /// </summary>
        internal List<BrokenRule> InsertForConfigurationBlock(TransactionStatusBlockDetail transactionStatus)
        {
            List<BrokenRule> brokenRules = null;
            if (transactionStatus != null)
            {
                brokenRules = this.Insert(transactionStatus);
                OrderTransactionRequiredPropertyBC reqPropsBC =
                    BCMapper.Instance.GetBC(this.DataContext, typeof(OrderTransactionRequiredProperty).Name)
                        as OrderTransactionRequiredPropertyBC;
                // Required fields are saved only after the detail itself is inserted with no
                // broken rules, because they are inserted under its type and id.
                if ((brokenRules == null || brokenRules.Count == 0) &&
                    transactionStatus.RequiredFields != null && transactionStatus.RequiredFields.Count > 0 && reqPropsBC != null)
                {
                    foreach (OrderTransactionRequiredProperty item in transactionStatus.RequiredFields)
                    {
                        // Each required property is given a new id right before its insert,
                        // replacing any id it had.
                        item.Id = Guid.NewGuid();
                        // The first required field that fails stops the loop, so its broken rules
                        // are returned.
                        brokenRules = reqPropsBC.Insert(item, transactionStatus.GetType(), transactionStatus.Id);
                        if (brokenRules != null && brokenRules.Count > 0)
                        {
                            break;
                        }
                    }
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Returns the first detail whose TransactionStatusId equals the status's Id. It returns
        /// null when the sequence is null or no detail matches.
        /// </summary>
        public static TransactionStatusBlockDetail GetTransactionStatusBlockDetail(TransactionStatus transactionStatus,
            IEnumerable<TransactionStatusBlockDetail> transactionStatusBlockDetails)
        {
            return transactionStatusBlockDetails == null
                ? null : transactionStatusBlockDetails.FirstOrDefault(
                    tsbd => tsbd.TransactionStatusId == transactionStatus.Id);
        }

        /// <summary>
        /// Looks up details by the project's database id through the DAC, which must be a
        /// TransactionStatusBlockDetailDAC.
        /// </summary>
        internal TransactionStatusBlockDetail[] GetTransactionStatusBlockDetailsByProject(long projectDbId)
        {
            return ((TransactionStatusBlockDetailDAC)this.DAC).GetTransactionStatusesByProject(projectDbId);
        }
       #endregion


        #region Custom Functions
        public enum CustomFunction { GetDaysToExpiry }

        /// <summary>
        ///  Calls the BC Custom Function.
        /// </summary>
        /// <param name="customFunction">The custom function to call</param>
        /// <param name="parameters">Function specific parameters</param>
        /// <returns>Function specific return type</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Verification runs before the cast to this class's CustomFunction.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            switch (customFunction)
            {
                case CustomFunction.GetDaysToExpiry:
                    // Expects one Guid, passed to the DAC as parameters[0].
                    VerifyParameters<Guid>(CustomFunction.GetDaysToExpiry, parameters);
                    return ((TransactionStatusBlockDetailDAC)this.DAC).GetDaysToExpiry((Guid)parameters[0]);
                default:
                    // Values with no case fall through to the return of null.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return null;

        }
        #endregion
    }
}
