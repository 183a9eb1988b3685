/*
 * Keeps a tree of view models in step with model objects as they are inserted, added or removed.
 * Each call asks the injected parent selector for the node that should hold the model, builds
 * nodes through the injected factory, and places inserts by the index provider. Order transactions
 * belonging to an unselected multi-quote are nested under its MultiQuoteViewModel, while a
 * selected multi-quote is hung under its transaction instead. A list of models that Insert found
 * already present lets the next Remove for that model keep the node. Changes to production groups
 * publish an alert-refresh event for the group's parent id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    internal class ViewModelSynchronizer
    {
        private readonly IParentSelector _parentSelector;
        private readonly TreeViewModelFactory _createChild;
        private readonly InsertIndexProvider _getIndex;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The list can hold repeats of the same model, and each Remove of such a model consumes
        /// one entry instead of removing the node.
        /// </summary>
        private List<object> _bandingPackMoveList = new List<object>();

        /// <summary>
        /// The event aggregator is not checked for null; it is used only when a production Group
        /// goes through Insert, Add or Remove. Without an index provider, inserts are appended.
        /// </summary>
        public ViewModelSynchronizer(IEventAggregator eventAggregator, IParentSelector parentSelector, TreeViewModelFactory childFactory, InsertIndexProvider indexProvider = null)
        {
            if (parentSelector == null)
            {
                throw new ArgumentNullException(nameof(parentSelector));
            }

            if (childFactory == null)
            {
                throw new ArgumentNullException(nameof(childFactory));
            }

            _eventAggregator = eventAggregator;
            _parentSelector = parentSelector;
            _createChild = childFactory;
            _getIndex = indexProvider ?? DefaultIndexSelector;
        }

        public IEventAggregator EventAggregator => _eventAggregator;

        public void Insert(object model, ObservableEventManager eventManager)
        {
            // Only Insert passes forInsert as true to the parent selector.
            var parent = GetParent(model, eventManager, true);

            if (parent != null)
            {
                // When the provider returns -1, no node is placed, but the production-group event
                // below still fires.
                int index = _getIndex(parent, model);

                OrderTransaction transaction = model as OrderTransaction;
                ProjectViewModel project = parent as ProjectViewModel;
                // This branch covers every model except a multi-quote transaction whose parent is
                // a ProjectViewModel; the else branch is therefore reached with transaction
                // non-null, and its own index test keeps -1 out.
                if ((index > -1) && (transaction == null || !transaction.IsMultiQuote || project == null))
                {
                    // A model already in the tree is not inserted again, and no node is made for
                    // it; it is recorded so the matching Remove leaves the existing node in place.
                    if (!parent.Children.Any(c => c.GetModel() == model))
                    {
                        var child = _createChild(parent, model);
                        parent.Children.Insert(index, child);
                        var parentMultiQuote = parent as MultiQuoteViewModel;
                        // When the parent is a multi-quote node and it is the only such node under
                        // its own parent, that node is moved to position 0; with two or more,
                        // nothing moves.
                        if (parentMultiQuote != null && parentMultiQuote.Parent.Children.OfType<MultiQuoteViewModel>().Count() == 1)
                        {
                            var mvindex = parentMultiQuote.Parent.Children.IndexOf(parentMultiQuote.Parent.Children.OfType<MultiQuoteViewModel>().First());
                            parentMultiQuote.Parent.Children.Move(mvindex, 0);
                        }
                    }
                    else
                    {
                        _bandingPackMoveList.Add(model);
                    }
                }
                else if (index > -1 && transaction.TransactionMultiQuote != null && !transaction.TransactionMultiQuote.IsSelected)
                {
                    // Only a multi-quote transaction under a project with an unselected
                    // multi-quote gets here; it joins the multi-quote node whose id matches, and
                    // if there is none, nothing is placed.
                    var multiQuote = parent.Children.OfType<MultiQuoteViewModel>().FirstOrDefault(mqvm => ((TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                    if (multiQuote != null)
                    {
                        multiQuote.Children.Add(_createChild(parent, model));
                        // Transactions of the same multi-quote still sitting directly under the
                        // project are moved into it; ToList takes a copy first, so removing from
                        // parent.Children does not disturb the loop.
                        foreach (var orderTransaction in parent.Children.OfType<OrderTransactionViewModel>().Where(ot => ((OrderTransaction)ot.GetModel()).TransactionMultiQuote != null && ((OrderTransaction)ot.GetModel()).TransactionMultiQuote.MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId).ToList())
                        {
                            multiQuote.Children.Add(orderTransaction);
                            parent.Children.Remove(orderTransaction);
                        }

                        var multiQuoteIndex = parent.Children.IndexOf(parent.Children.OfType<MultiQuoteViewModel>().First(mqvm => ((TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId));
                        parent.Children.Move(multiQuoteIndex, parent.Children.Count - 3);
                    }
                }

                var group = model as Group;
                if (group != null && group.GroupType == GroupType.Production)
                {
                    _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Publish(new RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(group.ParentId));
                }
            }
        }

        /// <summary>
        /// Unlike Insert, ignores the index provider and always appends, and publishes the
        /// production-group event even when no parent is found.
        /// </summary>
        public void Add(object model, ObservableEventManager eventManager = null)
        {
            var parent = GetParent(model, eventManager);
            OrderTransaction transaction = model as OrderTransaction;
            ProjectViewModel project = parent as ProjectViewModel; 
            if (parent != null)
            {
                // The child is made only where it is used, so no node is left behind unattached.
                var child = new Lazy<TreeViewModel>(() => _createChild(parent, model));
                // Only a multi-quote transaction of a project whose multi-quote is not selected
                // goes to the else branch; everything else goes here.
                if (transaction == null || !transaction.IsMultiQuote || project == null || transaction.TransactionMultiQuote.IsSelected)
                {
                    if (!parent.Children.Any(ch => ch.GetModel() == model))
                    {
                        parent.Children.Add(child.Value);
                    }

                    // A selected multi-quote is hung under its transaction node. An existing node
                    // for it is moved off the parent; otherwise a new one is built for the
                    // enclosing project with the caller's event manager.
                    if (transaction != null && transaction.TransactionMultiQuote != null && transaction.TransactionMultiQuote.IsSelected)
                    {
                       var multiquote = parent.Children.OfType<MultiQuoteViewModel>().FirstOrDefault(mqvm => ((TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                        if (multiquote != null)
                        {
                            parent.Children.Remove(multiquote);
                            child.Value.Children.Add(multiquote);
                        }
                        else
                        {
                            // The parent may sit below the project, so the project is found by
                            // walking up.
                            project = (ProjectViewModel)GetProjectViewModelFromTree(parent);

                            var multiQuoteViewModel = new MultiQuoteViewModel((Project)project.GetModel(), transaction.TransactionMultiQuote, project);
                            multiQuoteViewModel.EventManager = eventManager;
                            child.Value.Children.Add(multiQuoteViewModel);
                        }
                    }
                }
                else
                {
                    // If no multi-quote node with a matching id exists, no child is made.
                    var multiquote = parent.Children.OfType<MultiQuoteViewModel>().FirstOrDefault(mqvm => ((TransactionMultiQuote)mqvm.GetModel()).MultiQuoteId == transaction.TransactionMultiQuote.MultiQuoteId);
                    if (multiquote != null)
                    {
                        multiquote.Children.Add(child.Value);
                    }
                }
            }

            var group = model as Group;
            if (group != null && group.GroupType == GroupType.Production)
            {
                _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Publish(new RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(group.ParentId));
            }
        }

        /// <summary>
        /// Returns the node itself if it is a ProjectViewModel, else the nearest such ancestor; the
        /// node must have one.
        /// </summary>
        private TreeViewModel GetProjectViewModelFromTree(TreeViewModel currentTreeViewModel)
        {
            while (!(currentTreeViewModel is ProjectViewModel))
            {
                currentTreeViewModel = currentTreeViewModel.Parent;
            }
            return currentTreeViewModel;
        }

        /// <summary>
        /// Matches children by reference and disposes a node before detaching it. A model that
        /// Insert recorded as already present keeps its node and loses one record instead.
        /// </summary>
        public void Remove(object model, ObservableEventManager eventManager = null)
        {
            var parent = GetParent(model, eventManager);

            if (parent != null)
            {
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    var currentModel = parent.Children[i].GetModel();
                    if (currentModel == model)
                    {
                        if (_bandingPackMoveList.Contains(model))
                        {
                            _bandingPackMoveList.Remove(model);
                            break;
                        }
                        else
                        {
                            parent.Children[i].Dispose();
                            parent.Children.RemoveAt(i);
                            break;
                        }
                    }

                    // Children holding a multi-quote are also searched one level down, so a
                    // transaction nested there is disposed and detached from that node.
                    if (currentModel is TransactionMultiQuote)
                    {
                        for (var j = 0; j < parent.Children[i].Children.Count; j++)
                        {
                            if (parent.Children[i].Children[j].GetModel() == model)
                            {
                                parent.Children[i].Children[j].Dispose();
                                parent.Children[i].Children.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }

                var group = model as Group;
                if (group != null && group.GroupType == GroupType.Production)
                {
                    _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Publish(new RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(group.ParentId));
                }
            }
        }

        /// <summary>
        /// Matches by Id rather than by reference, and removes the first match only when the given
        /// transaction's ParentTransactionType is UnitPrice; for any other type nothing is removed.
        /// Each child's model is cast to OrderTransaction, so the parent must hold only transaction
        /// nodes.
        /// </summary>
        public void RemoveVersionedTransaction(OrderTransaction transaction, ObservableEventManager eventManager)
        {
            var parent = GetParent(transaction, eventManager);

            if (parent != null)
            {
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    var trans = (OrderTransaction)parent.Children[i].GetModel();
                    if (transaction.Id == trans.Id && transaction.ParentTransactionType == ParentTransactionType.UnitPrice)
                    {
                        parent.Children[i].Dispose();
                        parent.Children.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Throws on a null model before the selector is asked; when the selector returns null,
        /// Insert, Add and Remove leave the tree unchanged.
        /// </summary>
        private TreeViewModel GetParent(object model, ObservableEventManager eventManager, bool forInsert = false)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return _parentSelector.GetParent(model, eventManager, forInsert);
        }

        /// <summary>
        /// With 3 children this returns 3, the position just past the last child.
        /// </summary>
        private static int DefaultIndexSelector(TreeViewModel parent, object model) => parent.Children.Count;
    }
}
