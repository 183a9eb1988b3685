/*
 * Base tree node for items. It exposes the item's name, type, cost-change and design status, a
 * ghosted flag and a suppression type. Aggregate items get Aggregates suppression and are ghosted
 * while they belong to an aggregate set. Property changes on the item are translated: Name raises
 * Label, and AggregateSetId recomputes the ghost state and raises IsGhostedItem and
 * AreAggregatesSuppressed. Every raw property name is then forwarded. A static factory picks the
 * matching subclass for an item.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Defaults;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class ItemViewModel : TreeViewModel, IHasSuppressionType
    {
        #region Member Fields

        private readonly Item _item;
        private bool _isGhosted;
        private FeatureSuppressionTypes _suppressionType;

        #endregion

        #region Constructors

        public ItemViewModel(Item item, TreeViewModel parent)
            : base(item, parent)
        {
            _item = item;
            // Ghosting and Aggregates suppression apply only to items implementing IAggregateItem.
            if (item is IAggregateItem aggregateItem)
            {
                _isGhosted = aggregateItem.AggregateSetId.HasValue;
                _suppressionType = FeatureSuppressionTypes.Aggregates;
            }
            else
            {
                // Non-aggregate items get the enum's default value.
                _suppressionType = default(FeatureSuppressionTypes);
            }
        }

        #endregion

        #region Public Properties

        public virtual String Label => _item.Name;

        public ItemAndPieceType ItemType => _item.ItemType;

        public Boolean IsGhostedItem => _isGhosted;

        public ManualCostChangeStatus? ManualCostChangeStatus => _item.ManualCostChangeStatus;

        public Item Item => _item;

        public virtual SimpleDesignStatus? DesignStatus => _item.DesignStatus;

        #endregion

        #region Overridden Methods

        public override object GetModel() => _item;

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_item, OnItemPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_item);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Virtual so subclasses can intercept notifications; the default raises PropertyChanged
        /// with the same name.
        /// </summary>
        protected virtual void OnItemPropertyChanged(String propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        protected void OnLabelChanged()
        {
            base.OnPropertyChanged("Label");
        }

        #endregion

        #region Static Methods

        public static ItemViewModel CreateViewModelForItem(Item item, TreeViewModel parent, Guid shellId)
        {
            // Checks run in order and the first match wins, so an item matching several checks
            // gets the earliest view model; shellId is not used for the plain ItemViewModel
            // fallback.
            if (item is IndividualItem individualItem)
            {
                return new IndividualItemViewModel(individualItem, parent, shellId);
            }
            if (item is ComponentItem componentItem)
            {
                return new ComponentItemViewModel(componentItem, parent, shellId);
            }
            if (item is CompositeItem)
            {
                return new CompositeItemViewModel(item, parent, shellId);
            }
            if (item is AggregateItem aggregateItem)
            {
                return new AggregateItemViewModel(aggregateItem, parent, shellId);
            }

            return new ItemViewModel(item, parent);
        }

        protected void OnItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                OnLabelChanged();
            }
            else if (e.PropertyName == "AggregateSetId")
            {
                // Recomputes the ghost flag from the new set id, using the same rule as the
                // constructor.
                _isGhosted = ((IAggregateItem)Item).AggregateSetId.HasValue;
                OnItemPropertyChanged("IsGhostedItem");
                OnItemPropertyChanged("AreAggregatesSuppressed");
            }
            // Runs in every case, so a Name change raises "Label" first and then "Name".
            OnItemPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Fixed at construction; later property changes do not update it.
        /// </summary>
        public FeatureSuppressionTypes SuppressionType => _suppressionType;

        #endregion
    }
}
