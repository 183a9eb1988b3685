/*
 * Tree node for an order transaction's history. It shows a fixed "History" header, returns itself
 * rather than the transaction as its model, and on disposal removes the event listeners tied to
 * that transaction before the base cleanup runs.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class HistoryViewModel : TreeViewModel
    {
        private readonly OrderTransaction _orderTransaction;

        public HistoryViewModel(OrderTransaction orderTransaction, TreeViewModel parent)
            : base(orderTransaction, parent)
        {
            _orderTransaction = orderTransaction;
        }

        #region PublicProperties

        public String Header
        {
            get { return "History"; }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Returns the view model itself, whereas item nodes return their entity.
        /// </summary>
        public override object GetModel() => this;

        public override string ToString()
        {
            return GetType().Name;
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Listeners are removed by the same transaction instance that was passed to the
                // base constructor.
                EventManager.RemoveListeners(_orderTransaction);
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
