/*
 * View model for the ribbon's seal commands, which send, add files and send, refresh or download
 * through SealService for the items the user selected in the controller. Each change to the
 * controller's UserSelectedEntities rebuilds the cached order transaction list, recomputes the
 * send permission through SealService.CanSend and raises CanExecuteChanged on every command. Send,
 * add-files-and-send and quick send are gated by that permission, while refresh and download act
 * on the cached list. Cleanup must be called to detach the CollectionChanged handler, because the
 * subscription keeps this view model reachable from the controller.
 */
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Input;
    using LormeNix.Common.UI.Interfaces;
    using LormeNix.Common.UI.Services;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Libraries.Utilities;
    using LormeNix.ProjectManagement.BusinessEntities;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.Projects.Data.Common;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Shared.ItemList;
    using Prism.Commands;

    public class ItemToolsGroupViewModel : EmptyViewModel, ICleanupable
    {

        /// <summary>
        /// Every command reads the selection, cached project, current order transaction and cloned
        /// entity from the controller when it runs, not when it is created.
        /// </summary>
        private IProjectsController _controller;
        private readonly ICommonDialogService _commonDialogService;
        private readonly SealService _sealsService;

        private readonly DelegateCommand _quickSendCommand;
        private readonly DelegateCommand _sendCommand;
        private readonly DelegateCommand _addFilesAndSendCommand;
        private readonly DelegateCommand _refreshCommand;
        private readonly DelegateCommand _downloadCommand;

        /// <summary>
        /// Set only in SelectedItemsChanged, so the three send commands stay disabled until the
        /// selection first changes.
        /// </summary>
        private bool _canSendSeals;

        /// <summary>
        /// Refilled in place rather than replaced, so the refresh and download lambdas always see
        /// the current contents.
        /// </summary>
        private List<OrderTransaction> _orderTransactions = new List<OrderTransaction>();

        public ItemToolsGroupViewModel(IProjectsController controller, SealService sealsService, ICommonDialogService commonDialogService)
        {
            _controller = controller;
            _sealsService = sealsService;
            _commonDialogService = commonDialogService;

            _quickSendCommand = new DelegateCommand(() => Send(true), () => _canSendSeals);
            _sendCommand = new DelegateCommand(() => Send(false), () => _canSendSeals);
            _addFilesAndSendCommand = new DelegateCommand(() => AddFilesAndSend(false), () => _canSendSeals);
            // Refresh and download have no CanExecute predicate, so they are always enabled.
            _refreshCommand = new DelegateCommand(() => _sealsService.Refresh(_orderTransactions));
            _downloadCommand = new DelegateCommand(() => _sealsService.Download(_orderTransactions));

            _controller.UserSelectedEntities.CollectionChanged += SelectedItemsChanged;
        }

        private void Send(bool isQuickSend)
        {
            var items = _controller.UserSelectedEntities.Select(li => li.Item).ToList();

            // A set, so each order transaction is passed to the service at most once.
            var orderTransactions = new HashSet<OrderTransaction>();

            // For a project, only transactions owning a selected item are kept; e.g. if every
            // selected item has OrderTransactionDbId 7, only the transaction with DatabaseId 7 is
            // sent.
            if (_controller.CachedSelectedObject is Project proj)
            {
                foreach (var ot in proj.OrderTransactions)
                {
                    if (items.Any(x => x.OrderTransactionDbId == ot.DatabaseId))
                    {
                        orderTransactions.Add(ot);
                    }
                }
            }
            else if (_controller.CachedCurrentOrderTransaction != null)
            {
                orderTransactions.Add(_controller.CachedCurrentOrderTransaction);
            }

            // The choice rests on the first structure of the first collected transaction: an
            // assigned library sends everything in one call, otherwise items go out per structure.
            if (_controller.CachedSelectedObject is Project &&
                !orderTransactions.First().Structures.First().TrussLibrary.Equals(Resource.UnassignedLibrary))
            {
                // Groups keep first-appearance order and the stable sort puts larger groups first;
                // e.g. structures A,B,A,A become A,A,A,B.
                items = items.GroupBy(x => x.StructureDbId).OrderByDescending(y => y.Count()).SelectMany(z => z).ToList();
                // The empty array means no files are attached.
                _sealsService.Send(orderTransactions.ToList(), _controller.CachedCurrentProject.Category?.ApplicationSelectionListItemType, items, new string[0], isQuickSend, _controller.ClonedSelectedEntity);
            }
            else
            {
                // This path groups by StructureId, while the single-call path groups by
                // StructureDbId.
                var groupedItems = OrganizeItems(items);  // group items by structure

                // Set before the loop so the service holds the full selection while each call
                // receives only one structure's batch.
                _sealsService.AllItems = items.ToList();
                foreach (var item in groupedItems)
                {
                    _sealsService.Send(orderTransactions.ToList(), _controller.CachedCurrentProject.Category?.ApplicationSelectionListItemType, item, new string[0], isQuickSend, _controller.ClonedSelectedEntity);
                }
            }
        }

        /// <summary>
        /// Sums Components.Count over the structures; an empty sequence gives 0.
        /// </summary>
        private int CountComponents(IEnumerable<Structure> structures)
        {
            var total = 0;

            foreach (var s in structures)
            {
                total += s.Components.Count;
            }

            return total;
        }

        /// <summary>
        /// Buckets items by StructureId in order of first appearance, keeping their relative order;
        /// e.g. A,B,A gives [[A,A],[B]], and empty input gives an empty list.
        /// </summary>
        private List<List<Item>> OrganizeItems(IEnumerable<Item> items)
        {
            var items2 = new List<List<Item>>();

            foreach (var item in items)
            {
                var foundOne = false;
                var structureGuid = item.StructureId;
                // No break is needed because each group holds a distinct StructureId, so at most
                // one group matches.
                foreach (var group in items2)
                {
                    if (structureGuid == group[0].StructureId)
                    {
                        group.Add(item);
                        foundOne = true;
                    }
                }

                if (!foundOne)
                {
                    var group = new List<Item>();
                    group.Add(item);
                    items2.Add(group);
                }
            }

            return items2;
        }

        private void AddFilesAndSend(bool isQuickSend)
        {
            var fileSelections = new[] { "" };
            var selectedFilesPath = "";
            // Exact type comparison, so only an OrderTransaction or Structure itself supplies the
            // dialog's starting folder.
            if (_controller.SelectedFileAttachableEntity?.GetType() == typeof(OrderTransaction) ||
                _controller.SelectedFileAttachableEntity?.GetType() == typeof(Structure))
            {
                selectedFilesPath = _controller.SelectedFileAttachableEntity.AttachmentPath.FullPath;
            }
            // The out parameter replaces the initial array with the user's selection.
            _commonDialogService.ShowOpenFilesDialog("", out fileSelections, selectedFilesPath);

            List<OrderTransaction> orderTransactions = new List<OrderTransaction>();
            var items = _controller.UserSelectedEntities.Select(li => li.Item).ToList();
            // This method tests ClonedSelectedEntity for the project case, while Send tests
            // CachedSelectedObject.
            if (_controller.ClonedSelectedEntity is Project project)
            {
                foreach (var ot in project.OrderTransactions)
                {
                    if (items.Any(x => x.OrderTransactionDbId == ot.DatabaseId))
                    {
                        orderTransactions.Add(ot);
                    }
                }
            }
            else
            {
                orderTransactions.Add(_controller.CachedCurrentOrderTransaction);
            }

            // All items go out in one call together with the chosen files.
            _sealsService.Send(orderTransactions, _controller.CachedCurrentProject.Category?.ApplicationSelectionListItemType, items, fileSelections, isQuickSend, _controller.ClonedSelectedEntity);
        }

        public ICommand QuickSendCommand => _quickSendCommand;

        public ICommand SendCommand => _sendCommand;

        public ICommand AddFilesAndSendCommand => _addFilesAndSendCommand;

        public ICommand RefreshCommand => _refreshCommand;

        public ICommand DownloadCommand => _downloadCommand;

        /// <summary>
        /// Detaches the handler subscribed in the constructor; afterwards the commands' enabled
        /// state no longer follows the selection.
        /// </summary>
        public void Cleanup()
        {
            _controller.UserSelectedEntities.CollectionChanged -= SelectedItemsChanged;
        }

        /// <summary>
        /// Ignores the event arguments and rebuilds from controller state; unlike Send, a selected
        /// project contributes all its order transactions.
        /// </summary>
        private void SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _orderTransactions.Clear();
            if (_controller.CachedSelectedObject is Project proj)
            {
                _orderTransactions.AddRange(proj.OrderTransactions);
            }
            else if (_controller.CachedCurrentOrderTransaction != null)
            {
                _orderTransactions.Add(_controller.CachedCurrentOrderTransaction);
            }

            _canSendSeals = SealService.CanSend(_orderTransactions, _controller.CachedCurrentProject.Category?.ApplicationSelectionListItemType, _controller.UserSelectedEntities.Select(li => li.Item).ToList());

            // Raising these makes bound ribbon buttons query CanExecute again.
            _quickSendCommand.RaiseCanExecuteChanged();
            _sendCommand.RaiseCanExecuteChanged();
            _addFilesAndSendCommand.RaiseCanExecuteChanged();
            _refreshCommand.RaiseCanExecuteChanged();
            _downloadCommand.RaiseCanExecuteChanged();
        }
    }
}
