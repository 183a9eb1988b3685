/*
 * Rejects a transaction status name that another row of the order transaction status list already
 * uses. DoValidate reads the row from DataItem and checks only rows whose TransactionStatus is in
 * the view model's ChangedTransactionStatuses. It compares the row's StatusName with every row in
 * TransactionStatusBlockDetails except the one with the same Id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// OTStatusUniqueRule
    /// </summary>
    public class OTStatusUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = ValidationResult.ValidResult;

            var viewModel = Context.DataSource as OrderTransactionStatusListViewModel;
            if (viewModel != null)
            {
                var statusDetail = DataItem as TransactionStatusBlockDetail;

                // Rows not marked as changed pass without comparison, so a duplicate between two
                // unchanged rows is not reported by this rule.
                if (statusDetail == null || !viewModel.ChangedTransactionStatuses.Contains(statusDetail.TransactionStatus))
                {
                    return validationResult;
                }

                if (statusDetail != null && !IsTransactionStatusUnique(statusDetail, viewModel.TransactionStatusBlockDetails))
                {
                    validationResult = new ValidationResult(false, Message);
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Returns true when no other row shares the status name; an empty list counts as unique.
        /// </summary>
        private bool IsTransactionStatusUnique(TransactionStatusBlockDetail statusDetail, IEnumerable<TransactionStatusBlockDetail> transactionStatusBlockDetails)
        {
            foreach (var detail in transactionStatusBlockDetails)
            {
                // Rows are told apart by Id rather than by reference, so the row's own entry in
                // the list is skipped. StatusName values are compared with ==.
                if (statusDetail.Id != detail.Id &&
                    statusDetail.TransactionStatus.StatusName == detail.TransactionStatus.StatusName)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
