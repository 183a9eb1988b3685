using System;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Projects.UI.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  /// <summary>
  /// Context menu that offers the tree sort types as checkable submenu items and publishes the
  /// chosen type for one shell.
  /// </summary>
  public class ProjectTreeSortContextMenuViewModel : ContextMenuViewModel
  {
    #region Fields

    /// <summary>
    /// Delegate command that wraps the ChangeSortType method.
    /// </summary>
    private readonly DelegateCommand<SortType?> _changeSortTypeCommand = null;

    /// <summary>
    /// The event aggregator.
    /// </summary>
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// The ID of the associated shell.
    /// </summary>
    private readonly Guid _shellId;

    /// <summary>
    /// A value indicating whether to allow the 'User' sort type.
    /// </summary>
    private readonly bool _allowUserDefined;

    /// <summary>
    /// The selected sort type.
    /// </summary>
    private SortType _selectedSortType;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectTreeSortContextMenuViewModel"/> class.
    /// </summary>
    /// <param name="displayName">The display name for the context menu item.</param>
    /// <param name="eventAggregator">The application's event aggregator.</param>
    /// <param name="shellId">The shell unique identifier.</param>
    /// <param name="currentSortType">The currently selected <see cref="SortType"/>.</param>
    /// <param name="allowUserDefined">Flag indicating whether a 'User' sort type entry should be displayed</param>
    public ProjectTreeSortContextMenuViewModel(string displayName, IEventAggregator eventAggregator, Guid shellId, SortType currentSortType, bool allowUserDefined)
      : base(displayName, false)
    {
      // The command is created before the submenu items because each item is built around it.
      _changeSortTypeCommand = new DelegateCommand<SortType?>(OnChangeSortType);
      _eventAggregator = eventAggregator;
      _shellId = shellId;
      // Has to be set before GetSafeSortType runs, because that method reads it.
      _allowUserDefined = allowUserDefined;
      // The backing field is set directly, so no change event is published while the menu is being
      // built.
      _selectedSortType = GetSafeSortType(currentSortType);

      // Items must exist before UpdateSubmenuItems, or nothing would get checked.
      CreateSubmenuItems(allowUserDefined);

      UpdateSubmenuItems();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the selected sort type.
    /// </summary>
    /// <value>The type of the sort.</value>
    public SortType SelectedSortType
    {
      get
      {
        return _selectedSortType;
      }
      set
      {
        // A 'User' request is turned into Alpha when user-defined sorting is not allowed, so a
        // disabled item is never the selection.
        value = GetSafeSortType(value);

        // Publishes only when the value actually changes; choosing the type that is already
        // selected publishes nothing.
        if (Set(ref _selectedSortType, value, nameof(SelectedSortType)))
        {
          UpdateSubmenuItems();
          // The shell ID lets each shell tell apart sort changes meant for it.
          _eventAggregator.GetEvent<ProjectTreeSortTypeChangedEvent>().Publish(new ProjectTreeSortTypeChangedEventArgs(_selectedSortType, _shellId));
        }
      }
    }

    #endregion Properties

    #region [Public/Internal/Protected/Private] Methods

    /// <summary>
    /// Handles changing the sort type.
    /// </summary>
    /// <param name="selectedSortType">The sort type to change to.</param>
    private void OnChangeSortType(SortType? selectedSortType)
    {
      // A null parameter comes from a menu item without a sort type and is ignored.
      if (!selectedSortType.HasValue)
      {
        return;
      }

      SelectedSortType = selectedSortType.Value;
    }

    /// <summary>
    /// Updates the submenu items.
    /// </summary>
    private void UpdateSubmenuItems()
    {
      // Unchecks the old item first so that only one sort item is ever checked.
      var previouslyCheckedMenuItem = SubmenuItems.FirstOrDefault(menuItem => menuItem.IsChecked);
      if (previouslyCheckedMenuItem != null)
      {
        previouslyCheckedMenuItem.IsChecked = false;
      }

      // Items are matched by their command parameter, which holds the SortType they stand for.
      var currentCheckedMenuItem = SubmenuItems.FirstOrDefault(menuItem => menuItem.CommandParameter.Equals(SelectedSortType));
      if (currentCheckedMenuItem != null)
      {
        currentCheckedMenuItem.IsChecked = true;
      }
    }

    private void CreateSubmenuItems(bool allowUserDefined)
    {
      var sortByAlphanumeric = new ContextMenuViewModel(Resource.ProjectTree_SortItemsAlphanumerically, _changeSortTypeCommand, SortType.Alphanumeric, false);
      SubmenuItems.Add(sortByAlphanumeric);

      var sortByInputOrder = new ContextMenuViewModel(Resource.ProjectTree_SortItemsInputOrder, _changeSortTypeCommand, SortType.InputOrder, false);
      SubmenuItems.Add(sortByInputOrder);

      var sortByUserDefined = new ContextMenuViewModel(Resource.ProjectTree_SortItemsUserDefined, _changeSortTypeCommand, SortType.UserDefined, false);
      // The 'User' item is always listed but can only be clicked when user-defined sorting is
      // allowed.
      sortByUserDefined.IsEnabled = allowUserDefined;
      SubmenuItems.Add(sortByUserDefined);
    }

    private SortType GetSafeSortType(SortType sortType)
    {
      // Example: User with _allowUserDefined false gives Alpha; Input stays Input either way.
      return sortType == SortType.UserDefined && _allowUserDefined == false
                 ? SortType.Alphanumeric
                 : sortType;
    }

    #endregion [Public/Internal/Protected/Private] Methods
  }
}
