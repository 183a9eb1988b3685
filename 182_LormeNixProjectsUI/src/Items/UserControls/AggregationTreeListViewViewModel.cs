/*
 * Holds the flat list of aggregate rows shown in a tree list and keeps checkbox selection
 * consistent down the hierarchy. Rows link to their parent through ParentId. A row with neither
 * Set nor Item is the overall node, and a row with a Set owns item rows. After each selection
 * change is spread to the child rows, it is published as an
 * AggregationTreeListQuantityChangedEvent.
 */
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Items.UserControls
{
    public class AggregationTreeListViewViewModel : ValidatableViewModel
    {
        private IEventAggregator _eventAggregator;
        #region Fields

        private bool _isEditable;
        private ObservableCollection<AggregateItemWrapper> _aggregateItems;
        private DelegateCommand<AggregateItemWrapper> _aggregateQtyChangedCommand;

        #endregion

        #region Ctor

        /// <summary>
        /// The controller argument is accepted but not stored.
        /// </summary>
        public AggregationTreeListViewViewModel(IEventAggregator eventAggregator, IProjectsController controller)
        {
            _eventAggregator = eventAggregator;
            _aggregateQtyChangedCommand = new DelegateCommand<AggregateItemWrapper>(OnQuantityChanged);
        }

        #endregion

        public ObservableCollection<AggregateItemWrapper> AggregateItems
        {
            get { return _aggregateItems; }
            set
            {
                if (_aggregateItems != value)
                {
                    _aggregateItems = value;
                    OnPropertyChanged(() => AggregateItems);
                }
            }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                if (_isEditable != value)
                {
                    _isEditable = value;
                    OnPropertyChanged(() => IsEditable);
                }
            }
        }

        public DelegateCommand<AggregateItemWrapper> AggregateQtyChangedCommand
        {
            get { return _aggregateQtyChangedCommand; }
        }

        /// <summary>
        /// Example: ticking the overall row copies its IsSelected to every set row whose ParentId
        /// is its Id, and each of those copies it to its own item rows. Ticking a set row affects
        /// only its items, and ticking an item row changes nothing else. In every case the event is
        /// published.
        /// </summary>
        private void OnQuantityChanged(AggregateItemWrapper aggregateSetDetail)
        {
            if (aggregateSetDetail.Set == null && aggregateSetDetail.Item == null) //overall check box clicked
            {
                // Children are found by scanning the whole list on each call, so rows only need a
                // correct ParentId, not any particular order.
                var setItems = _aggregateItems.Where(a => a.ParentId == aggregateSetDetail.Id);

                //change every item and set checkbox selection
                foreach (var setDetail in setItems)
                {
                    setDetail.IsSelected = aggregateSetDetail.IsSelected;
                    ChangeAggregateItemsSelectionInSet(setDetail);
                }
            }
            else if (aggregateSetDetail != null)
            {
                ChangeAggregateItemsSelectionInSet(aggregateSetDetail);
            }

            var aggregationChanged = new AggregationTreeListQuantityChangedEventArgs(aggregateSetDetail);
            _eventAggregator.GetEvent<AggregationTreeListQuantityChangedEvent>().Publish(aggregationChanged);
        }

        private void ChangeAggregateItemsSelectionInSet(AggregateItemWrapper aggregateSetDetail)
        {
            // Rows without a Set are left alone, so calling this on an item row does nothing.
            if (aggregateSetDetail.Set != null)
            {
                var setItems = _aggregateItems.Where(a => a.ParentId == aggregateSetDetail.Id);

                foreach (var item in setItems)
                {
                    item.IsSelected = aggregateSetDetail.IsSelected;
                }
            }
        }
    }
}
