/*
 * Base for builders that assemble a tree of view models sharing one ObservableEventManager and one
 * list of disposables. A root builder calls CreateResources to make both. Builders made from a
 * parent take the parent's instances. Initialize hands the event manager to each view model it
 * sets up and appends any context menu items.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    public abstract class TreeBuilderBase
    {
        private ObservableEventManager _eventManager;
        private List<IDisposable> _sharedResources;

        protected TreeBuilderBase()
        {
        }

        /// <summary>
        /// Copies the parent's references at the moment of the call, so the parent must already
        /// have run CreateResources; otherwise both stay null here.
        /// </summary>
        protected TreeBuilderBase(TreeBuilderBase parentBuilder)
        {
            if (parentBuilder == null)
            {
                throw new ArgumentNullException(nameof(parentBuilder));
            }

            _eventManager = parentBuilder.EventManager;
            _sharedResources = parentBuilder._sharedResources;
        }

        protected ObservableEventManager EventManager => _eventManager;

        protected List<IDisposable> SharedResources => _sharedResources;

        /// <summary>
        /// The shared list starts with the event manager itself, so whatever disposes the list's
        /// entries disposes the manager too.
        /// </summary>
        protected void CreateResources()
        { 
            _eventManager = new ObservableEventManager();
            _sharedResources = new List<IDisposable>
            {
                _eventManager
            };
        }

        protected void Initialize(TreeViewModel viewModel, IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            viewModel.EventManager = EventManager;

            AddContextMenuItems(viewModel, contextMenuItems);
        }

        protected void AddContextMenuItems(TreeViewModel viewModel, IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            if (contextMenuItems != null)
            {
                foreach (var item in contextMenuItems)
                {
                    viewModel.ContextMenuItems.Add(item);
                }
            }
        }
    }
}
