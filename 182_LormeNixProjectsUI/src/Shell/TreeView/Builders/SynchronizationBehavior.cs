/*
 * Keeps tree view-model children in step with observable model collections. BeginSync links a
 * collection's change events to a ViewModelSynchronizer for that collection and feeds it the items
 * already present. Later Add, Remove and Replace notifications become Insert and Remove calls on
 * that synchronizer. Synchronizers are keyed by the collection instance, so the shared handler
 * finds the right one from the event sender. Each synchronizer also gets an IParentSelector that
 * returns the tree node for a model. The nested default selector may pick another node for order
 * transactions and multi-family levels, and for multi-quote transactions under a project it also
 * creates multi-quote nodes and moves transaction nodes between Children collections.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    using Common.UI.ViewModel;
    using Foundation.UI;
    using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

    /// <summary>
    /// One instance can serve several collections: each BeginSync call registers another one, but
    /// they all share the same handler and the single _eventsManager field.
    /// </summary>
    internal class SynchronizationBehavior
    {
        /// <summary>
        /// Keyed by the collection object itself, so the event sender must be the same instance
        /// that was passed to BeginSync.
        /// </summary>
        private readonly Dictionary<object, ViewModelSynchronizer> _synchronizers
            = new Dictionary<object, ViewModelSynchronizer>();

        /// <summary>
        /// Overwritten on every BeginSync call, even with null, so Add notifications for every
        /// registered collection use the manager from the most recent call.
        /// </summary>
        private ObservableEventManager _eventsManager;

        /// <summary>
        /// Call once per collection. Registering the same collection instance again makes
        /// Dictionary.Add throw ArgumentException, and by then the listener and the disposal hook
        /// have already been attached a second time.
        /// </summary>
        public void BeginSync(
            Prism.Events.IEventAggregator eventAggregator,
            Guid shellId,
            TreeViewModel parent,
            INotifyCollectionChanged observableCollection,
            TreeViewModelFactory childFactory,
            InsertIndexProvider indexProvider = null,
            IParentSelector parentSelector = null,
            ObservableEventManager eventsManager = null)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (observableCollection == null)
            {
                throw new ArgumentNullException("observableCollection");
            }

            // Without a caller-supplied selector, parents are resolved by DefaultParentSelector,
            // starting from this parent node.
            parentSelector = parentSelector ?? new DefaultParentSelector(parent);

            parent.EventManager
                .AddCollectionChangedListener(observableCollection, ObservableCollection_CollectionChanged);
            // Ties the listener's lifetime to the parent node: when the parent is disposed, this
            // collection's listeners are removed through the same EventManager that added them.
            parent.Disposed += (s, e) => parent.EventManager.RemoveListeners(observableCollection);
            // eventAggregator, childFactory and indexProvider pass straight to the synchronizer,
            // so indexProvider may be null here.
            var synchronizer = new ViewModelSynchronizer(eventAggregator, parentSelector, childFactory, indexProvider);
            _synchronizers.Add(observableCollection, synchronizer);

            // Kept for later Add notifications. The initial fill below uses the parameter directly
            // rather than this field.
            _eventsManager = eventsManager;

            // Builds nodes for the items already in the collection through synchronizer.Add, while
            // later additions go through Insert. If the collection does not implement IEnumerable,
            // the cast yields null and nothing is added.
            SynchItems(observableCollection as IEnumerable, synchronizer, eventsManager);
        }

        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Throws KeyNotFoundException for a sender that was never registered through
            // BeginSync.
            var synchronizer = _synchronizers[sender];
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // New items are inserted with the shared _eventsManager, whereas removals and
                    // replacements pass null as the event manager.
                    AddItems(synchronizer, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveItems(synchronizer, e.OldItems);
                    break;
                // Move and Reset are ignored, so this handler leaves the existing child nodes as
                // they are after a move or a reset.
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceItems(synchronizer, e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }

        /// <summary>
        /// Inserts one item at a time in the order the event lists them, so a multi-item Add
        /// becomes several single Insert calls.
        /// </summary>
        private void AddItems(ViewModelSynchronizer synchronizer, IList newItems)
        {
            foreach (var newItem in newItems)
            {
                synchronizer.Insert(newItem, _eventsManager);
            }
        }

        private void RemoveItems(ViewModelSynchronizer synchronizer, IList oldItems)
        {
            foreach (var oldItem in oldItems)
            {
                synchronizer.Remove(oldItem, null);
            }
        }

        /// <summary>
        /// Pairs old and new items by position: oldItems[i] is removed and newItems[i] is inserted
        /// for it. Example: replacing [A] with [B] gives Remove(A) and then Insert(B). Replacing
        /// [A] with [A] is found equal by SequenceEqual (element Equals), so the method returns
        /// early and the node is not rebuilt.
        /// </summary>
        private void ReplaceItems(ViewModelSynchronizer synchronizer, IList oldItems, IList newItems)
        {
            if (oldItems.OfType<object>().SequenceEqual(newItems.OfType<object>()))
            {
                return;
            }

            // The loop bound comes from oldItems, so newItems is expected to hold at least as many
            // entries.
            for (var idx = 0; idx < oldItems.Count; idx++)
            {
                var oldItem = oldItems[idx];
                var newItem = newItems[idx];

                synchronizer.Remove(oldItem, null);
                synchronizer.Insert(newItem, null);
            }
        }

        private void SynchItems(
            IEnumerable source,
            ViewModelSynchronizer synchronizer,
            ObservableEventManager eventManager)
        {
            // A null source yields no nodes and no error.
            if (source != null)
            {
                foreach (var item in source)
                {
                    synchronizer.Add(item, eventManager);
                }
            }
        }

        /// <summary>
        /// Returns the node it was built with, except for OrderTransaction and MultiFamilyLevel
        /// models, where it may pick another node. For multi-quote transactions under a project, it
        /// also rearranges the project's children.
        /// </summary>
        private class DefaultParentSelector : IParentSelector
        {
            private readonly TreeViewModel _parent;

            public DefaultParentSelector(TreeViewModel parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// forInsert is read in only one multi-quote branch below. The result is the start
            /// node, its parent, a multi-quote node, or a phase or level node matched by database
            /// id. Several branches move or add nodes in Children collections, so each call can
            /// change the tree.
            /// </summary>
            public TreeViewModel GetParent(object model, ObservableEventManager eventManager, bool forInsert = false)
            {
                var parentSelected = _parent;

                // Transactions take one of three routes. A non-multi-quote transaction moves up
                // one level. A multi-quote transaction whose start node holds a Project model goes
                // through the multi-quote branches. Anything else is redirected only when the
                // start node is a multi-family level.
                if (model is BusinessEntities.InquiriesQuotesOrders.OrderTransaction transaction)
                {
                    // A MultiFamilyLevelViewModel start node is excluded here, so plain
                    // transactions under levels reach the level-id lookup in the final else. A
                    // start node with no Parent is returned unchanged.
                    if (!transaction.IsMultiQuote && _parent.Parent != null && !(_parent is MultiFamilyLevelViewModel)) // if its not a multiquote, the passed parent is actually the relationship
                    {                                           // so get the real parent.
                        parentSelected = _parent.Parent;
                    }
                    else if (transaction.IsMultiQuote && _parent.GetModel() is BusinessEntities.InquiriesQuotesOrders.Project)
                    {
                        // Check for a saved multiquote
                        var savedChildNodeCount = _parent.Children.OfType<OrderTransactionViewModel>().Any(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel())
                            .IsMultiQuote);

                        // Check if it's an unsaved multiquote
                        if (savedChildNodeCount && !_parent.Children.OfType<OrderTransactionViewModel>().Any(c => (((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote) != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote.IsSelected))
                        {
                            // Check for a saved multiquote
                            var multiQuoteViewModel = _parent.Children.OfType<MultiQuoteViewModel>().FirstOrDefault(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);

                            // Reached when the project has a multi-quote transaction child but
                            // none of its transactions has a selected multi-quote. If a
                            // multi-quote node with this MultiQuoteId exists, each project-level
                            // transaction whose unselected multi-quote has that id is moved into
                            // it. parentSelected becomes that node only if at least one was moved;
                            // otherwise the project node is returned.
                            if (multiQuoteViewModel != null)
                            {
                                // It's a saved match so move the unsaved transactions that have the same multiquote to the saved multiquote
                                foreach (var viewModel in _parent.Children.OfType<OrderTransactionViewModel>()
                                  .Where(otvm => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)otvm.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)otvm.GetModel()).TransactionMultiQuote.IsSelected && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)otvm.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId).ToList())
                                {
                                    // ToList above collects the matches first, so _parent.Children
                                    // is not changed while it is being enumerated.
                                    _parent.Children.Remove(viewModel);
                                    multiQuoteViewModel.Children.Add(viewModel);

                                    parentSelected = multiQuoteViewModel;
                                }
                            }
                            else if (forInsert && _parent.Children.OfType<OrderTransactionViewModel>().Any(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId
                                   == transaction.TransactionMultiQuote.MultiQuoteId))
                            {
                                // It's a new transaction that should be added to unsaved multiquote
                                parentSelected = _parent.Children.OfType<OrderTransactionViewModel>().Single(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected).Children.OfType<MultiQuoteViewModel>()
                                                                                        .First(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                            }
                            else
                            {
                                // This is an unsaved multiquote so a new entry needs to be made
                                var mqViewModel = new MultiQuoteViewModel((BusinessEntities.InquiriesQuotesOrders.Project)_parent.GetModel(), transaction.TransactionMultiQuote, (ProjectViewModel)_parent);
                                // The new multi-quote node takes the event manager passed to
                                // GetParent. The ProjectViewModel cast on the line above throws
                                // InvalidCastException if the start node is another view-model
                                // type.
                                mqViewModel.EventManager = eventManager;

                                // Move the existing unsaved transactions into the new MultiQuote
                                if (_parent.Children.OfType<OrderTransactionViewModel>().Count(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote != null) > 1)
                                {
                                    var oviewModel = _parent.Children.OfType<OrderTransactionViewModel>().Single(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote.IsSelected);
                                    _parent.Children.Remove(oviewModel);
                                    _parent.Children.Add(mqViewModel);
                                    mqViewModel.Children.Add(oviewModel);
                                    parentSelected = mqViewModel;
                                }
                                else
                                {
                                    // Single needs exactly one multi-quote transaction child at
                                    // project level and throws InvalidOperationException for zero
                                    // or several.
                                    var oviewModel = _parent.Children.OfType<OrderTransactionViewModel>().Single(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).IsMultiQuote);
                                    _parent.Children.Remove(oviewModel);
                                    // The new multi-quote node is added to the project before the
                                    // transaction node is moved under it, so that transaction ends
                                    // up one level deeper and the new node is returned.
                                    _parent.Children.Add(mqViewModel);
                                    mqViewModel.Children.Add(oviewModel);
                                    parentSelected = mqViewModel;
                                }
                            }
                        }
                        // check for an existing multiquote tied to a saved transaction, it will need to 
                        //be removed and readded to the multiquote
                        else if (savedChildNodeCount && _parent.Children.OfType<OrderTransactionViewModel>().Any(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote.IsSelected && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId))
                        {
                            // Reached when a project-level transaction owns the selected
                            // multi-quote with this MultiQuoteId. The flag records whether a node
                            // for that multi-quote already sits under any project-level
                            // transaction.
                            var savedMultiQuoteCount = _parent.Children.OfType<OrderTransactionViewModel>().Any(c => c.Children.OfType<MultiQuoteViewModel>().Any(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId));

                            if (!savedMultiQuoteCount)
                            {
                                var mqViewModel = new MultiQuoteViewModel((BusinessEntities.InquiriesQuotesOrders.Project)_parent.GetModel(), transaction.TransactionMultiQuote, (ProjectViewModel)_parent);
                                mqViewModel.EventManager = eventManager;

                                // First occurrence: the new multi-quote node hangs under the
                                // project's single multi-quote transaction node, and Single throws
                                // unless exactly one exists.
                                _parent.Children.OfType<OrderTransactionViewModel>().Single(c => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).IsMultiQuote).Children.Add(mqViewModel);

                                parentSelected = mqViewModel;
                            }
                            else
                            {
                                // Otherwise the owning transaction node and its multi-quote node
                                // for this id are located. First throws InvalidOperationException
                                // if either is missing.
                                var multiquoteOvm = _parent.Children.OfType<OrderTransactionViewModel>().First(vm => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)vm.GetModel()).TransactionMultiQuote != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)vm.GetModel()).TransactionMultiQuote.IsSelected
                                   && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)vm.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                                var multiquoteMqvm = multiquoteOvm.Children.OfType<MultiQuoteViewModel>().First(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);

                                // An unselected multi-quote transaction directly under the owning
                                // transaction is moved into the multi-quote node, and in that case
                                // the project node is returned.
                                var otviewModel = multiquoteOvm.Children.OfType<OrderTransactionViewModel>().FirstOrDefault(vm => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)vm.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)vm.GetModel()).TransactionMultiQuote.IsSelected);

                                if (otviewModel != null)
                                {
                                    multiquoteOvm.Children.Remove(otviewModel);
                                    multiquoteMqvm.Children.Add(otviewModel);
                                    parentSelected = _parent;
                                }
                                else
                                {
                                    var unSavedOvm = _parent.Children.OfType<OrderTransactionViewModel>().Any(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected
                                  && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                                    // If not, a matching unselected multi-quote transaction still
                                    // at project level is moved into the multi-quote node. Either
                                    // way the multi-quote node is returned.
                                    if (unSavedOvm)
                                    {
                                        var tempOvm = _parent.Children.OfType<OrderTransactionViewModel>().Single(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected
                                     && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                                        _parent.Children.Remove(tempOvm);
                                        multiquoteMqvm.Children.Add(tempOvm);
                                    }

                                    parentSelected = multiquoteMqvm;
                                }
                            }
                        }
                        else if (_parent.Children.OfType<MultiQuoteViewModel>().Any() &&
                            !_parent.Children.OfType<OrderTransactionViewModel>().Any(c => 
                                ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel()).TransactionMultiQuote 
                                    != null && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel())
                                        .TransactionMultiQuote.IsSelected && 
                                            ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)c.GetModel())
                                                .TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId) 
                            && transaction.TransactionMultiQuote.IsSelected)
                        {
                            // The project already has multi-quote nodes, no project-level
                            // transaction owns a selected multi-quote with this id, and the
                            // incoming transaction's own multi-quote is selected, so the
                            // transaction stays at project level.
                            parentSelected = _parent;
                        }
                        else if (_parent.Children.OfType<MultiQuoteViewModel>().Any(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).TransactionId
                                                                                            == transaction.DatabaseId))
                        {
                            // Moving a multiquote from a saved status to a unsaved status
                            if (_parent.Children.OfType<OrderTransactionViewModel>().Any(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected
                           && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId))
                            {
                                // This branch applies when a project-level multi-quote node
                                // records this transaction's DatabaseId as its TransactionId.
                                // Single requires exactly one matching unselected project-level
                                // transaction, which is then taken out of the project.
                                var tempOvm = _parent.Children.OfType<OrderTransactionViewModel>().Single(ot => ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).IsMultiQuote && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && !((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.IsSelected
                                                                                                 && ((BusinessEntities.InquiriesQuotesOrders.OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                                _parent.Children.Remove(tempOvm);
                                // Goes to the multi-quote node under the project that carries
                                // this transaction's id.
                                _parent.Children.OfType<MultiQuoteViewModel>().First(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId
                                                                                               == transaction.TransactionMultiQuote.MultiQuoteId).Children.Add(tempOvm);
                            }
                            // The returned node is matched by MultiQuoteId, not by the
                            // TransactionId that chose this branch. First throws if no
                            // project-level multi-quote node has that MultiQuoteId.
                            parentSelected = _parent.Children.OfType<MultiQuoteViewModel>().First(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId
                                                                                                          == transaction.TransactionMultiQuote.MultiQuoteId);
                        }
                        else if (!_parent.Children.OfType<MultiQuoteViewModel>().Any(mqvm => ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId &&
                                                                                             ((BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId) && transaction.TransactionMultiQuote != null && !transaction.TransactionMultiQuote.IsSelected)
                        {
                            // Multiquote needs to be added to the project level
                            var mqViewModel = new MultiQuoteViewModel((BusinessEntities.InquiriesQuotesOrders.Project)_parent.GetModel(), transaction.TransactionMultiQuote, (ProjectViewModel)_parent);
                            // Only a transaction whose multi-quote is unselected and has no node
                            // yet gets here. The new node carries the event manager passed to
                            // GetParent.
                            mqViewModel.EventManager = eventManager;
                            _parent.Children.Add(mqViewModel);
                            // The new multi-quote node is added at project level, but the project
                            // node itself is returned as the parent.
                            parentSelected = _parent;
                        }
                    }
                    else
                    {
                        // Reached for multi-quote transactions whose start node holds no Project
                        // model, and for plain transactions whose start node is a level or has no
                        // parent.
                        if (_parent is MultiFamilyLevelViewModel level)
                        {
                            if (level.Level.DatabaseId == transaction.MultiFamilyLevelId)
                            {
                                return parentSelected;
                            }
                            // Parent.Parent is the node that holds the phases. Each level under
                            // each phase is checked until one matches. Example: start level id 3
                            // and transaction level id 7 returns the first level node with id 7.
                            // Without a match, the start level is returned.
                            foreach (var phaseVm in parentSelected.Parent.Parent.Children.Where(tvm => tvm is MultiFamilyPhaseViewModel))
                            {
                                foreach (MultiFamilyLevelViewModel levelViewModel in ((MultiFamilyPhaseViewModel)phaseVm).Children.Where(tvm => tvm is MultiFamilyLevelViewModel))
                                {
                                    if (levelViewModel.Level.DatabaseId == transaction.MultiFamilyLevelId)
                                    {
                                        return levelViewModel;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (model is BusinessEntities.InquiriesQuotesOrders.MultiFamilyLevel multiFamilyLevel)
                {
                    // MultiFamilyLevel models expect the start node to be a phase, and the cast
                    // throws InvalidCastException otherwise. A level whose PhaseId matches stays
                    // under the start phase.
                    if (((MultiFamilyPhaseViewModel)parentSelected).Phase.DatabaseId == multiFamilyLevel.PhaseId)
                    {
                        return parentSelected;
                    }
                    // Searches the start phase's siblings for the phase whose DatabaseId equals
                    // the level's PhaseId. With none, the start phase is returned below.
                    foreach (var phaseVm in parentSelected.Parent.Children.Where(tvm => tvm is MultiFamilyPhaseViewModel))
                    {
                        if (((MultiFamilyPhaseViewModel)phaseVm).Phase.DatabaseId == multiFamilyLevel.PhaseId)
                        {
                            return (MultiFamilyPhaseViewModel)phaseVm;
                        }
                    }
                }
                // Paths without an earlier return end here with the node chosen above, which is
                // the constructor's node unless a branch replaced it.
                return parentSelected;
            }
        }
    }
}
