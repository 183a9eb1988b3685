using System;
using System.Collections.Generic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Events;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    /// <summary>
    /// A specialization of synchronization for background <see cref="OrderTransaction"/>s.
    /// The parent view model must be the corresponding parent <see cref="OrderTransaction"/>'s 
    /// view model; thus, the children of all synchronizers must be the same type.
    /// All synchronizers are keyed 
    /// by the id of their parent OrderTransaction.
    /// </summary>
    /// <remarks>
    /// Ideally, this class would apply to ALL synchronization behaviors;
    /// TreeViewModels wouldn't need a parent (other than the singleton root node)
    /// and would be purely for display purposes.
    /// As long as this is inconvenient, we'll have this hack class.
    /// </remarks>
    internal class HistoryNodeSynchronizationBehavior
    {
        #region helper class

        private class DefaultParentSelector : IParentSelector
        {
            private readonly TreeViewModel _parent;

            public DefaultParentSelector(TreeViewModel parent)
            {
                _parent = parent;
            }

            public TreeViewModel GetParent(object model, LormeNix.Foundation.UI.ObservableEventManager eventAggregator = null, bool forInsert = false)
            {
                return _parent;
            }
        }

        #endregion

        #region Data Members

        private readonly Dictionary<Guid, ViewModelSynchronizer> _synchronizers =
            new Dictionary<Guid, ViewModelSynchronizer>();

        #endregion

        #region Methods

        public void BeginSync(
            IEventAggregator eventAggregator,
            Guid shellId,
            TreeViewModel parent,
            TreeViewModelFactory childFactory,
            Guid parentOTId)
        {
            if (_synchronizers.ContainsKey(parentOTId))
                return;

            var viewModelSynchronizer = new ViewModelSynchronizer(
                eventAggregator, new DefaultParentSelector(parent), childFactory);

            SubscriptionToken sToken = 
                eventAggregator.GetEvent<VersionChangedEvent>()
                .Subscribe(OnVersionChanged,
                    ThreadOption.UIThread,
                                keepSubscriberReferenceAlive: false,
                                filter: eventargs =>
                                            eventargs.OrderTransaction.ParentTransactionId == parentOTId);
            // The subscription and the stored synchronizer are removed when the parent node
            // is disposed.
            parent.Disposed += (s, e) =>
            {
                eventAggregator.GetEvent<VersionChangedEvent>().Unsubscribe(sToken);
                ViewModelSynchronizer stored;
                if (_synchronizers.TryGetValue(parentOTId, out stored) && stored == viewModelSynchronizer)
                    _synchronizers.Remove(parentOTId);
            };
            // For a repeated parentOTId the first synchronizer is kept, so events go to the first
            // parent view model registered for that id.
            if (!_synchronizers.ContainsKey(parentOTId))
                _synchronizers.Add(parentOTId, viewModelSynchronizer);
        }

        private void OnVersionChanged(VersionChangedEventArgs eventArgs)
        {
            var background = eventArgs.OrderTransaction;
            // The cast fails if ParentTransactionId is null; the filter has already compared it
            // with a non-null id.
            var parentOTId = (Guid)background.ParentTransactionId;

            if (eventArgs.ChangeStatus == ChangedStatus.Added)
            {
                // The lookup throws if no synchronizer was registered for this id.
                _synchronizers[parentOTId].Add(background);
            }
            else if (eventArgs.ChangeStatus == ChangedStatus.Deleted)
            {
                _synchronizers[parentOTId].Remove(background);
            }
        }

        #endregion
    }
}
