/*
 * Tree node for an aggregate set whose caption shows the set name followed by its piece count. It
 * refreshes that caption when the set's Name changes or when any of its items reports a
 * TotalQuantity change. It keeps its own list of the items it hooked, so disposal unhooks exactly
 * those.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class AggregateSetViewModel : ReportGroupContainerViewModel
    {
        private readonly AggregateSet _set;
        /// <summary>
        /// Items hooked in InitializeEvents; only the items GetItems returned at that moment are in
        /// this list.
        /// </summary>
        private readonly List<Item> _subscribedItems = new List<Item>();

        public AggregateSetViewModel(AggregateSet set, TreeViewModel parent)
            : base(set, parent)
        {
            _set = set;
        }

        public string Name
        {
            // For a set named Wall A with AggregatePieceCount 3 this gives "Wall A (3)".
            get { return _set.Name + " (" + _set.AggregatePieceCount + ")"; }
        }

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_set, OnSetPropertyChanged);

            foreach (Item item in _set.GetItems())
            {
                item.PropertyChanged += OnItemPropertyChanged;
                _subscribedItems.Add(item);
            }
        }

        /// <summary>
        /// Unsubscribes the same items that were subscribed, as recorded when they were
        /// subscribed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the registration made through EventManager.AddPropertyChangedListener in
                // InitializeEvents.
                EventManager.RemoveListeners(_set);

                foreach (Item item in _subscribedItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
                _subscribedItems.Clear();
            }

            base.Dispose(disposing);
        }

        private void OnSetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                OnPropertyChanged<string>(() => Name);
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Item quantity changes are forwarded as a change of Name, the only caption property
            // this node exposes.
            if (e.PropertyName == "TotalQuantity")
            {
                OnPropertyChanged<string>(() => Name);
            }
        }
    }
}
