/*
 * Validates the selected reference tokens of a numbering system against its own scheme and against
 * the schemes of numbering systems on later transaction statuses. DoValidate first rejects an
 * empty list unless the NumberingMethod is Prefix, then looks for the ID character and sequence
 * number tokens. When NumberingSystemBC.IsUseNewReference holds, ReloadDependentNumberingSystems
 * walks TransactionStatusesView past the current item to find later statuses that keep the
 * sequence number or change only the ID character. This list must then hold the tokens those later
 * schemes need.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemRequiredSelectedReferenceTokenRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // The bound value is expected to be the ListCollectionView of selected items; any
            // other value type skips every check and passes.
            var selectedReferenceItemList = value as ListCollectionView;
            var detailVM = Context.DataSource as NumberingSystemWindowViewModel;

            if (detailVM != null && selectedReferenceItemList != null)
            {
                // Count comes from the view, while the token checks below read its
                // SourceCollection, so a filter on the view would affect only this emptiness test.
                if (detailVM.NumberingSystem.NumberingMethod != NumberingMethod.Prefix && selectedReferenceItemList.Count == 0)
                {
                    return new ValidationResult(false, Message);
                }

                // The ID character token and the sequence number token (the reference value kept).
                var selectedReferenceItems = selectedReferenceItemList.SourceCollection as IEnumerable<SelectedReferenceItem>;
                // Both sides are cast to int, so the match is on the numeric value of the enum
                // members rather than on the enum type.
                var isIdCharacterInSelectedReferenceItems = selectedReferenceItems.Any(selectedReferenceItem => 
                    (int)selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == (int)ApplicationSelectionListItemType.IdCharacter);
                
                var isReferenceValueInSelectedReferenceItems = selectedReferenceItems.Any(selectedReferenceItem => 
                    (int)selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == (int)ApplicationSelectionListItemType.SequenceNumber);

                // KeepSequence needs the sequence number token in its own list.
                if (detailVM.NumberingSystem.SchemeType == NumberingScheme.KeepSequenceNumberOnly && !isReferenceValueInSelectedReferenceItems)
                {
                    return new ValidationResult(false, Message);
                }

                // Only a numbering system that uses a new reference looks ahead to later statuses;
                // otherwise the scheme check above is the last one.
                var isUseNewReferenceForCurrentNumberingSystem = NumberingSystemBC.IsUseNewReference(detailVM.NumberingSystem);
                if (isUseNewReferenceForCurrentNumberingSystem)
                {
                    NumberingSystem nextNumberingSystemWithKeepSequenceNumberOnlyScheme;
                    NumberingSystem nextNumberingSystemWithChangeIDCharOnlyScheme;
                    // Both out values start null and stay null when no matching later status is
                    // found, which lets the check below pass.
                    ReloadDependentNumberingSystems(detailVM.TransactionStatusesView,out nextNumberingSystemWithKeepSequenceNumberOnlyScheme, out nextNumberingSystemWithChangeIDCharOnlyScheme);

                    // && binds before ||: a following ChangeIDCharOnly needs the ID character, a
                    // following KeepSequence the sequence number.
                    if (nextNumberingSystemWithChangeIDCharOnlyScheme != null && !isIdCharacterInSelectedReferenceItems || 
                        nextNumberingSystemWithKeepSequenceNumberOnlyScheme != null && !isReferenceValueInSelectedReferenceItems)
                    {
                        // Example: this status uses a new reference and the first later status
                        // after any NewSequenceNumber ones is ChangeIDCharOnly. A list holding
                        // only the sequence number token fails for lack of the ID character.
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Scans the statuses after the current one, in order. NewSequenceNumber statuses are
        /// skipped, and the first ChangeIDCharOnly is recorded. The first KeepSequenceNumberOnly is
        /// recorded and ends the scan, a RefValueOnly ends it, and other schemes let it continue.
        /// Later statuses NewSequenceNumber, ChangeIDCharOnly, KeepSequenceNumberOnly set both
        /// outs; RefValueOnly, KeepSequenceNumberOnly set neither.
        /// </summary>
        private void ReloadDependentNumberingSystems(ListCollectionView transactionStatusesView, out NumberingSystem nextNumberingSystemWithKeepSequenceNumberOnlyScheme, out NumberingSystem nextNumberingSystemWithChangeIDCharOnlyScheme)
        {
            nextNumberingSystemWithKeepSequenceNumberOnlyScheme = null;
            nextNumberingSystemWithChangeIDCharOnlyScheme = null;

            // With no view, or with the current item last, there is nothing to scan. A
            // CurrentPosition of -1 makes the scan start at index 0.
            if (transactionStatusesView == null || transactionStatusesView.CurrentPosition + 1 == transactionStatusesView.Count)
            {
                return;
            }

            for (var index = transactionStatusesView.CurrentPosition + 1; index < transactionStatusesView.Count; index++)
            {
                // Each item is taken as a TransactionStatusBlockDetail to reach its
                // NumberingSystem.
                var transactionNumberingSystem = (transactionStatusesView.GetItemAt(index) as TransactionStatusBlockDetail).NumberingSystem;
                if (NumberingSystemBC.IsScheme(transactionNumberingSystem, NumberingScheme.NewSequenceNumber))
                {
                    continue;
                }
                // Only the first ChangeIDCharOnly is recorded. Later ones fall through the
                // remaining tests, and the scan goes on.
                if (nextNumberingSystemWithChangeIDCharOnlyScheme == null && nextNumberingSystemWithKeepSequenceNumberOnlyScheme == null &&
                    NumberingSystemBC.IsScheme(transactionNumberingSystem, NumberingScheme.ChangeIDCharOnly))
                {
                    nextNumberingSystemWithChangeIDCharOnlyScheme = transactionNumberingSystem;
                }
                else if (nextNumberingSystemWithKeepSequenceNumberOnlyScheme == null && NumberingSystemBC.IsScheme(transactionNumberingSystem, NumberingScheme.KeepSequenceNumberOnly))
                {
                    // Returning at once keeps any ChangeIDCharOnly found earlier and stops the
                    // scan.
                    nextNumberingSystemWithKeepSequenceNumberOnlyScheme = transactionNumberingSystem;
                    return;
                }
                else if (NumberingSystemBC.IsScheme(transactionNumberingSystem, NumberingScheme.RefValueOnly))
                {
                    // A RefValueOnly status ends the look-ahead, so statuses beyond it are not
                    // considered.
                    break;
                }
            }
        }
    }
}
