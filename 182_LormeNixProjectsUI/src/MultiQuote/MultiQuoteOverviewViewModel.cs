/*
 * Builds the overview of a multi-quote, starting from the transaction multi-quote selected in the
 * controller. It gathers every transaction multi-quote that shares that record's transaction. When
 * there are none, it searches the current project's order transactions for one that holds the same
 * multi-quote. Each found entity, or the latest cached copy of it, is wrapped for display and
 * watched, so an edit to it or a rename of the multi-quote is recorded on the controller and flags
 * the current level as changed. Cleanup detaches the handlers the constructor attached.
 */
namespace LormeNix.Projects.UI.MultiQuote
{
	using LormeNix.Foundation.UI.Interfaces;
	using LormeNix.Foundation.UI.ViewModel;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.ManagerBC;
	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;

	public class MultiQuoteOverviewViewModel : ValidatableViewModel, ICleanupable
	{
		private ObservableCollection<TransactionMultiQuoteWrapper> _transactionMultiQuotes;
		private IProjectsController _controller;
		private MultiQuote _multiQuote;
		/// <summary>
		/// Every entity given a PropertyChanged handler in the constructor, including the cache
		/// clones the wrappers hold, kept so Cleanup can detach exactly those instances.
		/// </summary>
		private readonly List<TransactionMultiQuote> _subscribedTransactionMultiQuotes = new List<TransactionMultiQuote>();

		public MultiQuoteOverviewViewModel(IProjectsController controller)
		{
			TransactionMultiQuoteManagerBC transactionMultiQuoteManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionMultiQuoteManagerBC, TransactionMultiQuote>();
			TransactionMultiQuote cachedSelectedMultiQuote = (TransactionMultiQuote)controller.CachedSelectedObject;
			var transactionMultiQuotes = transactionMultiQuoteManagerBC.GetTransactionMultiQuoteRelatedByTransactionId(cachedSelectedMultiQuote.TransactionId);
			var multiQuoteManagerBC = ManagerBCMapper.Instance.GetManagerBC<MultiQuoteManagerBC, MultiQuote>();

			// An empty result means the selected record's own transaction has no related entries,
			// so the order transactions are scanned. The first one whose entries include the
			// selected MultiQuoteId supplies both the list and the multi-quote. If none matches,
			// the list stays empty and _multiQuote stays null, which MultiQuoteName tolerates.
			if (!transactionMultiQuotes.Any())
			{
				foreach (var orderTransaction in controller.CachedCurrentProject.OrderTransactions)
				{
					var orderMultiQuotes = transactionMultiQuoteManagerBC.GetTransactionMultiQuoteRelatedByTransactionId(orderTransaction.DatabaseId.Value);
					if (orderMultiQuotes.Any(tmq => tmq.MultiQuoteId == cachedSelectedMultiQuote.MultiQuoteId))
					{
						transactionMultiQuotes = orderMultiQuotes;
						_multiQuote = (MultiQuote)multiQuoteManagerBC.GetMultiQuoteByTransactionId(orderTransaction.DatabaseId.Value).Clone();
						break;
					}
				}
			}
			else
			{
				_multiQuote = (MultiQuote)multiQuoteManagerBC.GetMultiQuoteByTransactionId(((TransactionMultiQuote)controller.CachedSelectedObject).TransactionId).Clone();
			}

			var multiQuoteOrders = new List<TransactionMultiQuoteWrapper>();
			var cache = EntityCacheFactory.Instance.GetCache<TransactionMultiQuote>();
			foreach (var multiQuote in transactionMultiQuotes)
			{
				// When the entity cache holds an entry with the same TransactionId, the last match
				// is cloned and used instead of the loaded entity, so the wrapper and the handler
				// work on the cached state.
				if (cache.Any<TransactionMultiQuote>(mq => mq.TransactionId == multiQuote.TransactionId))
				{
					var cachedValue = (TransactionMultiQuote)cache.Last<TransactionMultiQuote>(mq => mq.TransactionId == multiQuote.TransactionId).Clone();
					multiQuoteOrders.Add(new TransactionMultiQuoteWrapper(cachedValue));
					cachedValue.PropertyChanged += this.TransactionMultiQuote_PropertyChanged;
					_subscribedTransactionMultiQuotes.Add(cachedValue);
				}
				else
				{
					multiQuoteOrders.Add(new TransactionMultiQuoteWrapper(multiQuote));
					multiQuote.PropertyChanged += this.TransactionMultiQuote_PropertyChanged;
					_subscribedTransactionMultiQuotes.Add(multiQuote);
				}
			}

			_transactionMultiQuotes = new ObservableCollection<TransactionMultiQuoteWrapper>(multiQuoteOrders);

			_controller = controller;
		}

		public ObservableCollection<TransactionMultiQuoteWrapper> MultiQuoteOrders
		{
			get
			{
				return _transactionMultiQuotes;
			}
		}

		public bool PrimaryEnabled
		{
			get
			{
				// True only while no wrapper is selected; an empty list also gives true.
				return !_transactionMultiQuotes.Any(tmq => tmq.IsSelected);
			}
		}

		public string MultiQuoteName
		{
			get
			{
				return _multiQuote?.MultiQuoteDescription;
			}

			set
			{
				if (_multiQuote != null && value != _multiQuote.MultiQuoteDescription)
				{
					_multiQuote.MultiQuoteDescription = value;
					_controller.CurrentLevelHasChanges = true;
					// The edited multi-quote is added to ActiveMultiQuotes once, matched by
					// MultiQuoteId, so repeated edits add no duplicates.
					if (!_controller.ActiveMultiQuotes.Any(mq => mq.MultiQuoteId == _multiQuote.MultiQuoteId))
					{
						_controller.ActiveMultiQuotes.Add(_multiQuote);
					}

					base.OnPropertyChanged(() => this.MultiQuoteName);
				}
			}
		}

		public void Cleanup()
		{
			foreach (var multiQuoteOrder in _subscribedTransactionMultiQuotes)
			{
				multiQuoteOrder.PropertyChanged -= this.TransactionMultiQuote_PropertyChanged;
			}

			// Clearing the list makes a second Cleanup call do nothing.
			_subscribedTransactionMultiQuotes.Clear();
		}

		private void TransactionMultiQuote_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Records an entity in ActiveTransactionMultiQuotes the first time any of its
			// properties changes and flags the level as changed; later changes on the same
			// instance find it already there.
			if (sender is TransactionMultiQuote transactionMultiQuote && !_controller.ActiveTransactionMultiQuotes.Contains(transactionMultiQuote))
			{
				_controller.ActiveTransactionMultiQuotes.Add(transactionMultiQuote);
				_controller.CurrentLevelHasChanges = true;
			}
		}
	}
}
