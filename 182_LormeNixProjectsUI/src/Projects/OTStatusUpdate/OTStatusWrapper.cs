/*
 * Holds one order transaction as a checkable row with a display reference. The reference is the
 * transaction's own reference plus an archived, purged or combined indicator. It is recomputed
 * whenever a different transaction is assigned, and the reference and archived-or-purged
 * properties are announced together.
 */
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Projects.OTStatusUpdate
{
    public class OTStatusWrapper : ObservableObject
    {
        private bool _isChecked;
        private OrderTransaction _orderTransaction;
        private string _otReference;

        public OTStatusWrapper(OrderTransaction orderTransaction, bool isChecked)
        {
            _orderTransaction = orderTransaction;
            SetOTReference();
            // Archived or purged transactions start unchecked whatever flag is passed; the
            // IsChecked setter does not enforce this later.
            _isChecked = orderTransaction.IsArchived || orderTransaction.IsPurged? false : isChecked;
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
            set
            {
                // Set reports whether the value changed, and only then are the reference and flags
                // refreshed.
                if(Set(ref _orderTransaction, value))
                {
                    SetOTReference();
                    OnPropertyChanged(() => OTReference);
                    OnPropertyChanged(() => IsOTArchivedOrPurged);
                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                Set(ref _isChecked, value);
            }
        }

        public string OTReference
        {
            get
            {
                return _otReference;
            }
        }

        public bool IsOTArchivedOrPurged
        {
            get
            {
                return (_orderTransaction?.IsArchived ?? false) || (_orderTransaction?.IsPurged ?? false);
            }
        }

        /// <summary>
        /// A null transaction gives an empty reference.
        /// </summary>
        private void SetOTReference()
        {
            if (_orderTransaction == null)
            {
                _otReference = string.Empty;
                return;
            }
            _otReference = _orderTransaction.Reference;

            // When both flags are set, one combined indicator is appended rather than two separate
            // ones.
            if (_orderTransaction.IsArchived && _orderTransaction.IsPurged)
            {
                _otReference += Resource.ArchivedAndPurgedIndicator;
            }
            else if (_orderTransaction.IsArchived)
            {
                _otReference += Resource.ArchivedIndicator;
            }
            else if (_orderTransaction.IsPurged)
            {
                _otReference += Resource.PurgedIndicator;
            }
        }
    }
}
