/*
 * Tree node for a transaction multi-quote under a project. The constructor stores the project and
 * multi-quote, and builds a view over the node's children that shows only order transaction nodes.
 * It then looks up the multi-quote by transaction id to cache its description. The node reports
 * that description as its name, always reports itself as active, uses no feature suppression, and
 * records selection through UpdateIsSelected.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using System.ComponentModel;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    internal class MultiQuoteViewModel : TreeViewModel, ISelectedAware, IMultiQuoteProvider, IHasSuppressionType
    {
        #region Fields

        private readonly Project _project;
        private readonly TransactionMultiQuote _transactionMultiQuote;
        private readonly ICollectionView _orderTransactionViewModels;

        private Boolean _isSelected;
        private String _multiQuoteDescription;
        #endregion

        #region ctor

        public MultiQuoteViewModel(Project project, TransactionMultiQuote transactionMultiQuote, ProjectViewModel projectViewModel)
            : base(project, projectViewModel)
        {
            _project = project;
            _transactionMultiQuote = transactionMultiQuote;

            // Built from Children, so it must run after the base constructor has set up the
            // children collection.
            _orderTransactionViewModels = CreateOrderTransactionViewModelsView();

            var multiQuote = ManagerBCMapper.Instance.GetManagerBC<MultiQuoteManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>().GetMultiQuoteByTransactionId(transactionMultiQuote.TransactionId);

            // If no multi-quote is found, the description stays null and MultiQuoteName returns
            // null.
            if (multiQuote is not null)
            {
                _multiQuoteDescription = multiQuote.MultiQuoteDescription;
            }
        }

        #endregion

        #region Overrides

        public String MultiQuoteName => _multiQuoteDescription;

        public Boolean IsMultiQuoteActive => true;

        public override object GetModel() => _transactionMultiQuote;

        public void UpdateIsSelected(Boolean isSelected)
        {
            // Only stores the flag; no property change notification is raised.
            _isSelected = isSelected;
        }

        public FeatureSuppressionTypes SuppressionType => FeatureSuppressionTypes.None;

        public ICollectionView OrderTransactionViewModels => _orderTransactionViewModels;

        private ICollectionView CreateOrderTransactionViewModelsView()
        {
            ICollectionView collectionView = new CollectionViewSource(){ Source = Children }.View;
            // Other child nodes stay in Children but are hidden from this view.
            collectionView.Filter = child => child is OrderTransactionViewModel;

            return collectionView;
        }
        #endregion
    }
}
