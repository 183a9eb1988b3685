/*
 * Backs a dialog that lists the items of completed seal groups and narrows them by a chosen
 * download type. Initialize reads the controller's cached project and selection, and collects
 * every item in the project, including items in nested sets. It then keeps only the seal groups
 * whose status contains "Completed" and fills the option lists and the displayed rows from them.
 * Changing SelectedDownloadType, or calling ApplyFilterToSealGroupItems directly, rebuilds the
 * rows from those groups and the Selected* collections. Both commands close the dialog, and the OK
 * command passes true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.Projects.UI.Items;

namespace LormeNix.Projects.UI.Dialogs
{
	public class DownloadSealGroupViewModel : EmptyViewModel
	{
		private readonly IProjectsController _controller;
		private readonly IGroupManagerBC _groupManagerBC;
		private readonly DelegateCommand _cancelCommand;
		private readonly DelegateCommand _okCommand;
		private DownloadSealGroupType _selectedDownloadType;
		private readonly List<DownloadSealGroupType> _downloadSealGroupTypes = new List<DownloadSealGroupType>();
		private readonly ObservableCollection<DateTime> _sentDateTimes = new ObservableCollection<DateTime>();
		private readonly ObservableCollection<string> _trackingNumbers = new ObservableCollection<string>();
		private readonly ObservableCollection<string> _referenceNumbers = new ObservableCollection<string>();
		private readonly List<SealGroup> _sealGroups = new List<SealGroup>();
		/// <summary>
		/// Every item in the current project, gathered once by Initialize, used to resolve each
		/// SealGroupItem by both its Id and its DatabaseId.
		/// </summary>
		private readonly List<Item> _items = new List<Item>();
		/// <summary>
		/// Each row joins a seal group item, its resolved item, its owning group and a freshly
		/// built drawing control for that item.
		/// </summary>
		private readonly ObservableCollection<Tuple<SealGroupItem, Item, SealGroup,Canvas>> _sealGroupItems = new ObservableCollection<Tuple<SealGroupItem, Item, SealGroup,Canvas>>();
		/// <summary>
		/// The filter picks for the date, tracking-number and reference-number modes. Editing them
		/// does not re-filter by itself; ApplyFilterToSealGroupItems has to run afterwards.
		/// </summary>
		private readonly ObservableCollection<DateTime> _selectedDates = new ObservableCollection<DateTime>();
		private readonly ObservableCollection<string> _selectedTrackingNumbers = new ObservableCollection<string>();
		private readonly ObservableCollection<string> _selectedReferenceNumbers = new ObservableCollection<string>();

		public DownloadSealGroupViewModel(IProjectsController controller, IGroupManagerBC groupManagerBC)
		{
			_controller = controller;
			_groupManagerBC = groupManagerBC;
			_cancelCommand = new DelegateCommand(Cancel);
			_okCommand = new DelegateCommand(Ok);
		}

		public IEnumerable<DownloadSealGroupType> DownloadSealGroupTypes => _downloadSealGroupTypes;

		public ObservableCollection<DateTime> SentDateTimes => _sentDateTimes;

		public ObservableCollection<string> TrackingNumbers => _trackingNumbers;

		public ObservableCollection<string> ReferenceNumbers => _referenceNumbers;

		public IList<SealGroup> SealGroups => _sealGroups;

		public ObservableCollection<Tuple<SealGroupItem, Item, SealGroup,Canvas>> SealGroupItems => _sealGroupItems;

		public DownloadSealGroupType SelectedDownloadType
		{
			get { return _selectedDownloadType; }
			// Every assignment rebuilds the rows, even if the value is unchanged.
			set
			{
				Set(ref _selectedDownloadType, value, nameof(SelectedDownloadType));
				OnPropertyChanged(nameof(SelectedDownloadType));
				ApplyFilterToSealGroupItems();
				OnPropertyChanged(nameof(SealGroupItems));
			}
		}

		public ObservableCollection<DateTime> SelectedDates => _selectedDates;

		public ObservableCollection<string> SelectedTrackingNumbers => _selectedTrackingNumbers;

		public ObservableCollection<string> SelectedReferenceNumbers => _selectedReferenceNumbers;

		public ICommand CancelCommand => _cancelCommand;

		public ICommand OkCommand => _okCommand;


		/// <summary>
		/// Except for _sealGroups, nothing here is cleared first, so a second call appends every
		/// type, item, date and number again.
		/// </summary>
		public void Initialize()
		{
			_downloadSealGroupTypes.AddRange((DownloadSealGroupType[])Enum.GetValues(typeof(DownloadSealGroupType)));

			// Items come from all order transactions of the project, whatever is selected, so a
			// lookup can resolve items outside the selected scope.
			foreach (OrderTransaction order in _controller.CachedCurrentProject.OrderTransactions)
			{
				foreach (Structure structure in order.Structures)
				{
					_items.AddRange(structure.Items);
					foreach (Set set in structure.Sets)
					{
						_items.AddRange(GetSetItems(set));
					}
				}
			}


			List<SealGroup> sealGroups = new List<SealGroup>();


			// The exact runtime type is compared, so a subclass of these types matches no branch.
			// With no match, no seal groups are loaded and every list stays empty.
			if (_controller.CachedSelectedObject.GetType() == typeof(Project))
			{
				sealGroups.AddRange(_groupManagerBC.GetSealGroupsForOrderTransaction(_controller.CachedCurrentProject?.OrderTransactions.ToList()));
			}
			else if (_controller.CachedSelectedObject.GetType() == typeof(OrderTransaction))
			{
				sealGroups.AddRange(_groupManagerBC.GetSealGroupsForOrderTransaction(new List<OrderTransaction> { _controller.CachedCurrentOrderTransaction }));
			}
			else if (_controller.CachedSelectedObject.GetType() == typeof(Structure))
			{
				// A structure's ParentId is taken as its order transaction's Id. First throws if
				// the project has no such transaction.
				Guid otId = ((Structure)_controller.CachedSelectedObject).ParentId;
				OrderTransaction order = _controller.CachedCurrentProject.OrderTransactions.First(o => o.Id == otId);
				// Only groups whose ParentId is the selected structure's Id are kept.
				sealGroups.AddRange(_groupManagerBC.GetSealGroupsForOrderTransaction(new List<OrderTransaction> { order }).Where(sg=>sg.ParentId == ((Structure)_controller.CachedSelectedObject).Id));
			}

			_sealGroups.Clear();
			_sealGroups.AddRange(sealGroups.Where(sg=>sg.Status.Contains("Completed")));

			// The option lists get one entry per group or group item, so two groups with the same
			// tracking number add it twice.
			foreach (SealGroup sealGroup in _sealGroups)
			{
				_sentDateTimes.Add(sealGroup.SentDateTime);
				_trackingNumbers.Add(sealGroup.TrackingNumber);
				foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
				{
					_referenceNumbers.Add(sealGroupItem.ReferenceNumber);
					// An item matches only if both Id and DatabaseId agree. If none matches, an
					// empty Item stands in so the row still shows.
					Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
					
					// Only items implementing IImageDecorator get a TrussImageControl that draws
					// them. Any other item gets an empty Canvas.
					Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
					_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas>(sealGroupItem, item, sealGroup, drawingItem));
				}
			}
		}

		/// <summary>
		/// This method updates the ui of filter per seal group
		/// </summary>
		public void ApplyFilterToSealGroupItems()
		{
			// Each case builds new Item lookups and drawing controls rather than reusing those
			// from Initialize. An enum value that no case handles leaves the list empty.
			_sealGroupItems.Clear();
			switch (SelectedDownloadType)
			{
				// AllUnsealed and AllSealed build the same rows: every item of every completed
				// group kept by Initialize.
				case DownloadSealGroupType.AllUnsealed:
				{
					 foreach (SealGroup sealGroup in SealGroups)
					{
						foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
						{
							Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
							Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
							_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas> (sealGroupItem, item, sealGroup, drawingItem));
						}
					}
					break;
				}
				case DownloadSealGroupType.AllSealed:
				{
					foreach (SealGroup sealGroup in SealGroups)
					{
						foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
						{
							Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
							Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
							_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas>(sealGroupItem, item, sealGroup, drawingItem));
						}
					}
					break;
				}
				case DownloadSealGroupType.SealedByDate:
				{
					foreach (SealGroup sealGroup in SealGroups)
					{
						// Dates are matched by exact DateTime equality, time of day included.
						if (_selectedDates.Contains(sealGroup.SentDateTime))
						{
							foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
							{
								Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
								Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
								_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas>(sealGroupItem, item, sealGroup, drawingItem));
							}
						}
					}
					break;
				}
				case DownloadSealGroupType.SealedByTrackingNumber:
				{
					foreach (SealGroup sealGroup in SealGroups)
					{
						// Tracking numbers filter whole groups: if group G has tracking number
						// "T1" and "T1" is selected, every item of G is added.
						if (_selectedTrackingNumbers.Contains(sealGroup.TrackingNumber))
						{
							foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
							{
								Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
								Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
								_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas>(sealGroupItem, item, sealGroup, drawingItem));
							}
						}
					}
					break;
				}
				case DownloadSealGroupType.SealedByReferenceNumber:
				{
					foreach (SealGroup sealGroup in SealGroups)
					{
						foreach (SealGroupItem sealGroupItem in sealGroup.GroupItems)
						{
							// Reference numbers filter single items: for a group whose items have
							// references "A" and "B", selecting only "B" adds just the "B" row.
							if (_selectedReferenceNumbers.Contains(sealGroupItem.ReferenceNumber))
							{
								Item item = (_items.FirstOrDefault(i => i.Id == sealGroupItem.ItemId && i.DatabaseId == sealGroupItem.ItemDbId)) ?? new Item();
								Canvas drawingItem = item is IImageDecorator ? new TrussImageControl { ItemImage = (IImageDecorator)item } : new Canvas();
								_sealGroupItems.Add(new Tuple<SealGroupItem, Item, SealGroup, Canvas>(sealGroupItem, item, sealGroup, drawingItem));
							}
						}
					}
					break;
				}
			}
			OnPropertyChanged(nameof(SealGroupItems));
		}

		/// <summary>
		/// Walks the set tree depth first: the set's own items come first, then each subset's items
		/// in order, at any depth.
		/// </summary>
		private List<Item> GetSetItems(Set set)
		{
			List<Item> retval = set.Items.ToList();
			foreach (Set s in set.SubSets)
			{
				retval.AddRange(GetSetItems(s));
			}

			return retval;
		}

		private void Cancel()
		{
			// Closing with false tells the dialog's owner the user cancelled.
			OnRequestClose(false);
		}

		private void Ok()
		{
			OnRequestClose(true);
		}
	}
}
