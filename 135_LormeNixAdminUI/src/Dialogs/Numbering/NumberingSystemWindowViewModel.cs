using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
    /// <summary>
    /// The numbering system dialog's view model: the numbering system edited (also the data
    /// context of its sequence number options), its selected reference tokens, and the transaction
    /// statuses whose later numbering systems the rules check against.
    /// </summary>
    public class NumberingSystemWindowViewModel : EmptyViewModel
    {
        public NumberingSystemWindowViewModel(NumberingSystem numberingScheme, ListCollectionView transactionStatusesView)
        {
            NumberingSystem = numberingScheme;
            TransactionStatusesView = transactionStatusesView;
            SelectedReferenceItemsView = new ListCollectionView(numberingScheme.SelectedReferenceItems);
        }

        public NumberingSystem NumberingSystem { get; }

        public NumberingSystem SequenceNumberOptionsGroupDataContext => NumberingSystem;

        public ListCollectionView SelectedReferenceItemsView { get; }

        public ListCollectionView TransactionStatusesView { get; }

        /// <summary>
        /// Whether the numbering system's reference tokens include the ID character.
        /// </summary>
        public bool IsIdCharacterInReferenceItems(NumberingSystem numberingSystem)
        {
            return numberingSystem.SelectedReferenceItems.Any(selectedReferenceItem =>
                (int)selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == (int)ApplicationSelectionListItemType.IdCharacter);
        }
    }
}
