namespace LormeNix.Dashboard.UI.Docking
{
    using Foundation.UI.Controls;
    using Foundation.Utilities;
    using Management.Settings;
    using LormeNix.Administration.BusinessManagers;
    using LormeNix.Administration.ConfigurationBlocks.Elements;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Common.BusinessManagers.FilterConfiguration;
    using LormeNix.Common.UI;
    using LormeNix.Common.UI.Docking;
    using LormeNix.Common.UI.Services;
    using LormeNix.Common.UI.Shared;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Dashboard.UI.Ribbons;
    using LormeNix.Fusion.Model;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Common.UI;
    using Prism;
    using Prism.Commands;
    using Prism.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.Printing;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;

    /// <summary>
    /// Class for Gadget Docking Item View-model.
    /// </summary>
    /// <seealso cref="DockingItemViewModel" />
    /// <seealso cref="Prism.IActiveAware" />
    /// <seealso cref="IChangeable" />
    /// <seealso cref="ICleanupable" />
    public class GadgetDockingItemViewModel : DockingItemViewModel, IActiveAware, IChangeable, ICleanupable
    {
        /// <summary>
        /// The context menu items
        /// </summary>
        private readonly ObservableCollection<ContextMenuViewModel> _contextMenuItems;

        /// <summary>
        /// The controller
        /// </summary>
        private readonly IDashboardController _controller;

        /// <summary>
        /// The query builder service
        /// </summary>
        private readonly IQueryBuilderService _queryBuilderService;

        /// <summary>
        /// The gadget manage conditions commands
        /// </summary>
        private readonly ManageConditionsCommands _commands;

        /// <summary>
        /// The *Apply Filter* command
        /// </summary>
        private readonly DelegateCommand _applyFilterCommand;

        /// <summary>
        /// The *Close* command
        /// </summary>
        private readonly DelegateCommand _closeCommand;

        /// <summary>
        /// The *Configure* command
        /// </summary>
        private readonly DelegateCommand _configureCommand;

        /// <summary>
        /// The *Print* command
        /// </summary>
        private readonly DelegateCommand _printCommand;

        /// <summary>
        /// The *Show Alert Message* command
        /// </summary>
        private readonly DelegateCommand _showAlertMessageCommand;

        /// <summary>
        /// The *Show More* command
        /// </summary>
        private readonly DelegateCommand _showMoreCommand;

        /// <summary>
        /// The *Show All* command
        /// </summary>
        private readonly DelegateCommand _showAllCommand;

        /// <summary>
        /// The gadget initializer
        /// </summary>
        private readonly IGadgetInitializer _gadgetInitializer;

        /// <summary>
        /// The *Gadget Title Changed* command.
        /// </summary>
        private readonly DelegateCommand<string> _gadgetTitleChangedCommand;

        /// <summary>
        /// The gadget
        /// </summary>
        private IGadget _gadget;

        /// <summary>
        /// The quick filter items
        /// </summary>
        private IEnumerable<IConditionFilter> _quickFilterItems;

        /// <summary>
        /// The query packet
        /// </summary>
        private QueryPacket _queryPacket;

        /// <summary>
        /// A value indicating whether gadget's user interface has focus and is active.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// The is quick filter enabled
        /// </summary>
        private bool _isQuickFilterEnabled;

        /// <summary>
        /// A value indicating whether there are changes to be saved.
        /// </summary>
        private bool _hasChanges;

        /// <summary>
        /// Name of the *Gadget Print* command.
        /// </summary>
        private readonly string _gadgetPrint = "Gadget Print";

        /// <summary>
        /// Occurs when the active state changes.
        /// </summary>
        public new event EventHandler IsActiveChanged = delegate { };

        /// <summary>
        /// Initializes a new instance of the <see cref="GadgetDockingItemViewModel" /> class.
        /// </summary>
        /// <param name="gadget">The gadget.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="queryBuilderService">The query builder service.</param>
        /// <param name="gadgetInitializer">The gadget initializer.</param>
        /// <param name="commands">The Manage Gadget Conditions commands.</param>
        public GadgetDockingItemViewModel(IGadget gadget, IDashboardController controller, IQueryBuilderService queryBuilderService, IGadgetInitializer gadgetInitializer, ManageConditionsCommands commands)
        {
            _controller = controller;
            _commands = commands;
            _queryBuilderService = queryBuilderService;

            _gadgetInitializer = gadgetInitializer;
            Gadget = gadget;
            // The setter above may run UpdateQueryPacket, but IsLoaded is forced to false so
            // LoadGadget runs initialization once for this view model.
            gadget.IsLoaded = false;

            // Sets the gadget maximum number of results to the first page if enabled.
            SetGadgetMaximumResultsActive();
            // The Configure command and the context menu are built after the gadget is assigned
            // because CreateContextMenuItems reads the gadget's refresh rate, refresh-on-focus
            // flag and query model.
            _configureCommand = new DelegateCommand(ConfigureGadget, CanConfigureGadget);
            _contextMenuItems = new ObservableCollection<ContextMenuViewModel>(CreateContextMenuItems());
            _applyFilterCommand = new DelegateCommand(ApplyConditions);
            _gadgetTitleChangedCommand = new DelegateCommand<string>(GadgetTitleChanged);
            _closeCommand = new DelegateCommand(Close);
            _printCommand = new DelegateCommand(PrintGadget);
            // The alert, Show More and Show All commands share CanShowMore, so all three are
            // enabled only when the result cap is on and the returned rows reach the cap.
            _showAlertMessageCommand = new DelegateCommand(ShowAlertMessage, CanShowMore);
            _showMoreCommand = new DelegateCommand(ShowMore, CanShowMore);
            _showAllCommand = new DelegateCommand(ShowAll, CanShowMore);
        }

        #region Interfaces, Properties

        /// <summary>
        /// Gets the view display mode.
        /// </summary>
        /// <value>
        /// The view modes.
        /// </value>
        public ObservableObject<MdiType> MdiType
        {
            get
            {
                return _controller.MdiType;
            }
        }

        /// <summary>
        /// Gets the *Configure* command.
        /// </summary>
        /// <value>
        /// The *Configure* command.
        /// </value>
        public ICommand ConfigureCommand
        {
            get
            {
                return _configureCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show gadget toolbars.
        /// </summary>
        /// <value><c>true</c> if gadget toolbars are shown; otherwise, <c>false</c>.</value>
        public ObservableObject<bool> ShowGadgetToolbars
        {
            get
            {
                return _controller.ShowGadgetToolbars;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the toolbar with interactive conditions is visible for gadgets.
        /// </summary>
        /// <value><c>true</c> if this instance is toolbar with interactive conditions visible; otherwise, <c>false</c>.</value>
        public ObservableObject<bool> ShowInteractiveConditions
        {
            get
            {
                return _controller.ShowInteractiveConditions;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the close buttons on gadgets should be hidden.
        /// </summary>
        /// <value><c>true</c> if this close buttons on gadgets should be hidden; otherwise, <c>false</c>.</value>
        public ObservableObject<bool> HideGadgetCloseButtons
        {
            get
            {
                return _controller.HideGadgetCloseButtons;
            }
        }

        /// <summary>
        /// Gets the query model.
        /// </summary>
        /// <value>
        /// The query model.
        /// </value>
        public QueryModel QueryModel
        {
            get
            {
                return Gadget.Settings.QueryModel;
            }
        }

        /// <summary>
        /// Gets a gadget model.
        /// </summary>
        /// <value>
        /// The gadget model.
        /// </value>
        public GadgetModel GadgetModel
        {
            get
            {
                return _gadget.Settings.QueryModel.GadgetModel;
            }
        }

        /// <summary>
        /// Gets or sets the gadget.
        /// </summary>
        /// <value>
        /// The gadget.
        /// </value>
        /// <exception cref="ArgumentNullException">The <paramref name="value" /> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Must have the same identity as the current Gadget. - <paramref name="value" /></exception>
        public IGadget Gadget
        {
            get
            {
                return _gadget;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // A view model is bound to one gadget identity. The gadget may be replaced only by
                // another instance with the same Settings.Id, never by a different gadget.
                if (_gadget != null && _gadget.Settings.Id != value.Settings.Id)
                {
                    throw new ArgumentException("Value must have the same identity as the current Gadget.", "value");
                }

                var oldGadget = _gadget as GadgetBase;
                if (oldGadget != null)
                {
                    // The handler is detached before Set runs so the old instance stops raising
                    // DataSourceView updates into this view model.
                    oldGadget.PropertyChanged -= OnGadgetBasePropertyChanged;
                }

                // Set returns false when the same instance is assigned again, so the handler is
                // not re-attached and the title, name and packet are not rebuilt.
                if (Set(ref _gadget, value, "Gadget"))
                {
                    var newGadget = _gadget as GadgetBase;
                    if (newGadget != null)
                    {
                        newGadget.PropertyChanged += OnGadgetBasePropertyChanged;
                    }

                    // A user-given gadget name takes precedence. A null name falls back to the
                    // query model's name, but an empty string does not.
                    Title = _gadget.Settings.Name ?? _gadget.Settings.QueryModel.Name;
                    Description = Gadget.Settings.QueryModel.Description;
                    Name = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().GenerateUniqueName(Gadget.Settings.Id);
                    SetGadgetIsActive();
                    // The packet is rebuilt from the new gadget's query content. This also clears
                    // HasChanges and refreshes the registered Apply, Reset and Cancel commands.
                    UpdateQueryPacket();
                }
            }
        }

        /// <summary>
        /// Loads the gadget.
        /// </summary>
        internal void LoadGadget()
        {
            // LoadGadget can be called repeatedly. After the first successful scheduling, IsLoaded
            // makes every later call a no-op.
            if (_gadget.IsLoaded)
            {
                return;
            }

            // Background gadgets stay uninitialized unless this is the only selected gadget and it
            // is active. Otherwise IsLoaded stays false, so a later call can still load it.
            if (_gadget.Settings.QueryModel.GadgetModel.IsInForeground || InitializeOnlyGadget())
            {
                Action initializeGadget = () =>
                {
                    _gadget.Initialize(_gadgetInitializer);
                };

                // Initialization is queued at Background priority on the view's dispatcher so it
                // runs after pending layout and input. IsLoaded is set right away, before the work
                // actually runs.
                _gadget.View.Dispatcher.BeginInvoke(DispatcherPriority.Background, initializeGadget);
                _gadget.IsLoaded = true;
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="ConfigureCommand">Configure</see> command can execute.
        /// </summary>
        /// <returns><c>true</c> if the command can execute; otherwise, <c>false</c>.</returns>
        private bool CanConfigureGadget()
        {
            return QueryModel != null && _queryBuilderService.HasPermission(QueryModel);
        }

        /// <summary>
        /// Determines whether an initialization for only interactive gadget is required.
        /// </summary>
        /// <returns>Returns <c>true</c> if current gadget has to be initialised.</returns>
        private bool InitializeOnlyGadget()
        {
            // The match compares the selected item's title with the query model's name, not with
            // the user-given gadget name. A renamed gadget can therefore fail this check.
            return IsActive && _controller.UserSelectedGadgets.Count() == 1 && _controller.UserSelectedGadgets.First().Title == _gadget.Settings.QueryModel.Name.ToString();
        }

        #region Configure Gadget

        /// <summary>
        /// Configures the gadget.
        /// </summary>
        private void ConfigureGadget()
        {
            if (_gadget.Settings.QueryModel != null)
            {
                // The refresh settings are captured before editing so they can be compared with
                // the edited model below.
                var oldRefreshRate = _gadget.Settings.QueryModel.RefreshRate;
                var oldRefreshOnFocus = _gadget.Settings.QueryModel.RefreshOnFocus;
                var oldAllowPerUserRefreshRates = _gadget.Settings.QueryModel.AllowPerUserRefreshRates;

                var queryModel = _queryBuilderService.EditQueryModel(_gadget.Settings.QueryModel);
                // A null result means the edit was cancelled, and the gadget is left untouched.
                if (queryModel != null)
                {
                    if (queryModel.FilterType.HasFlag(FilterType.Data))
                    {
                        _gadget.Settings.QueryModel = queryModel;

                        // Stored filter content is kept only for interactive gadgets. Otherwise it
                        // is dropped because it may not match the edited query.
                        if (!IsInteractive)
                        {
                            _gadget.Settings.FilterContent = null;
                        }

                        var refreshRateHasChanged = false;
                        if (oldRefreshRate != queryModel.RefreshRate)
                        {
                            // A changed query-level rate clears the per-user override, so the new
                            // default takes effect.
                            _gadget.Settings.RefreshRate = null;
                            refreshRateHasChanged = true;
                        }

                        if (oldRefreshOnFocus != queryModel.RefreshOnFocus)
                        {
                            _gadget.Settings.RefreshOnFocus = null;
                            refreshRateHasChanged = true;
                        }

                        if (oldAllowPerUserRefreshRates != queryModel.AllowPerUserRefreshRates)
                        {
                            // This flag has no per-user value to clear, but it still forces a save
                            // and a menu rebuild because it decides whether the refresh-rate
                            // submenu is enabled.
                            refreshRateHasChanged = true;
                        }

                        if (refreshRateHasChanged)
                        {
                            // The mapper has to be called directly because the catalog doesn't return
                            // UserSelectGadget even though it exists.
                            ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Update(_gadget.Settings);
                            // The menu is rebuilt rather than patched because its checked rate,
                            // on-focus state and enabled state are all captured when the items are
                            // created.
                            _contextMenuItems.Clear();
                            _contextMenuItems.AddRange(CreateContextMenuItems());
                        }

                        _controller.RefreshGadget(_gadget.Settings);
                    }
                    else
                    {
                        // Remove a gadget if the filter type is no longer for data.
                        _controller.RemoveGadget(_gadget.Settings);
                    }

                    // Re-applying the cap resets paging to page one when a limit is set. It also
                    // keeps OnGadgetBasePropertyChanged attached exactly once.
                    SetGadgetMaximumResultsActive();
                    UpdateUI();
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the context menu items.
        /// </summary>
        /// <value>
        /// The context menu items.
        /// </value>
        public IEnumerable<ContextMenuViewModel> ContextMenuItems
        {
            get
            {
                return _contextMenuItems;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gadget's user interface has focus and is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if gadget's user interface has focus and is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                if (Set(ref _isActive, value, "IsActive"))
                {
                    SetGadgetIsActive();
                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this gadget is interactive.
        /// </summary>
        /// <value><c>true</c> if member interactive; otherwise, <c>false</c>.</value>
        public bool IsInteractive
        {
            get
            {
                return Gadget.Settings.QueryModel.GadgetModel.IsInteractive;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a quick filter is enabled.
        /// </summary>
        /// <value><c>true</c> if a quick filter is enabled; otherwise, <c>false</c>.</value>
        public bool IsQuickFilterEnabled
        {
            get
            {
                return _isQuickFilterEnabled;
            }

            set
            {
                Set(ref _isQuickFilterEnabled, value, "IsQuickFilterEnabled");
            }
        }

        /// <summary>
        /// Gets the *Apply Filter* command.
        /// </summary>
        /// <value>The *Apply Filter* command.</value>
        public ICommand ApplyFilterCommand
        {
            get
            {
                return _applyFilterCommand;
            }
        }

        /// <summary>
        /// Gets the *Print* command.
        /// </summary>
        /// <value>
        /// The *Print* command.
        /// </value>
        public ICommand PrintCommand
        {
            get
            {
                return _printCommand;
            }
        }

        /// <summary>
        /// Gets the *Show Alert Message* command.
        /// </summary>
        /// <value>
        /// The *Show Alert Message* command.
        /// </value>
        public ICommand ShowAlertMessageCommand
        {
            get
            {
                return _showAlertMessageCommand;
            }
        }

        /// <summary>
        /// Gets the *Show More* command.
        /// </summary>
        /// <value>
        /// The *Show More* command.
        /// </value>
        public ICommand ShowMoreCommand
        {
            get
            {
                return _showMoreCommand;
            }
        }

        /// <summary>
        /// Gets the *Show All* command.
        /// </summary>
        /// <value>
        /// The *Show All* command.
        /// </value>
        public ICommand ShowAllCommand
        {
            get
            {
                return _showAllCommand;
            }
        }

        /// <summary>
        /// Gets Close command.
        /// </summary>
        /// <value>
        /// The *Close* command.
        /// </value>
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
        }

        /// <summary>
        /// Gets the *Gadget Title Changed* command.
        /// </summary>
        public ICommand GadgetTitleChangedCommand
        {
            get
            {
                return _gadgetTitleChangedCommand;
            }
        }

        /// <summary>
        /// Gets or sets the filter query packet to use for quick filtering.
        /// </summary>
        /// <value>The filter query packet to use for quick filtering.</value>
        public QueryPacket QueryPacket
        {
            get
            {
                return _queryPacket;
            }

            set
            {
                if (Set(ref _queryPacket, value, "QueryPacket"))
                {
                    // Only filters marked UseQuickFilter are exposed. A null packet yields null
                    // items, which in turn turns the quick filter off.
                    QuickFilterItems = _queryPacket != null ? _queryPacket.QueryFilters.Where(a => a.UseQuickFilter) : null;
                    UpdateCommands();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are unsaved changes.
        /// </summary>
        /// <value><c>true</c> if unsaved changes were made; otherwise, <c>false</c>.</value>
        public bool HasChanges
        {
            get
            {
                return _hasChanges;
            }

            set
            {
                if (Set(ref _hasChanges, value, "HasChanges"))
                {
                    UpdateCommands();
                }
            }
        }

        /// <summary>
        /// Gets the quick filter items.
        /// </summary>
        /// <value>
        /// The quick filter items.
        /// </value>
        public IEnumerable<IConditionFilter> QuickFilterItems
        {
            get
            {
                return _quickFilterItems;
            }

            private set
            {
                if (Set(ref _quickFilterItems, value, "QuickFilterItems"))
                {
                    // Assigning the items re-derives IsQuickFilterEnabled, which overrides any
                    // manual toggle made through ShowQuickFilter.
                    IsQuickFilterEnabled = _quickFilterItems != null && _quickFilterItems.Any();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the gadget limit number of items shown is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gadget limit number of items shown is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaximumNumberOfResultsEnabled
        {
            get
            {
                // The cap counts as enabled only when the query model has a result-count selection
                // list id. The actual cap value comes from the gadget's MaxNumberOfResults.
                return _gadget.Settings.QueryModel.NumberOfResultsSelectionListId.HasValue;
            }
        }

        /// <summary>
        /// Gets the warning message that is displayed in the lower right-hand corner (status bar) of the gadget
        /// when gadget limit number of items shown is enabled.
        /// </summary>
        /// <value>The warning message.</value>
        public string WarningMessage
        {
            get
            {
                if (IsMaximumNumberOfResultsEnabled)
                {
                    // When the cap is on but MaxNumberOfResults is null, the method falls back to
                    // the record-count message instead of the tooltip text.
                    if (_gadget.MaxNumberOfResults != null)
                    {
                        return string.Format(Fusion.Resources.Resource.MaximumNumberOfResultsToReturn_ToolTip, _gadget.MaxNumberOfResults);
                    }
                }

                return NumberOfRecordsReturnedMessage;
            }
        }

        /// <summary>
        /// Gets the number of records message that is displayed in the lower right-hand corner (status bar) of the gadget
        /// when gadget limit number of items shown is enabled.
        /// </summary>
        /// <value>The number of records message.</value>
        public string NumberOfRecordsReturnedMessage
        {
            get
            {
                if (IsMaximumNumberOfResultsEnabled)
                {
                    if (_gadget.DataSourceView != null)
                    {
                        // The shown count uses the rows actually loaded. Before any data exists,
                        // the cap value is shown instead.
                        return string.Format(Fusion.Resources.Resource.MaximumNumberOfResultsToReturn_NumberOfRecords, _gadget.DataSourceView.Rows.Count);
                    }
                    else
                    {
                        return string.Format(Fusion.Resources.Resource.MaximumNumberOfResultsToReturn_NumberOfRecords, _gadget.MaxNumberOfResults);
                    }
                }

                return string.Empty;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Applies the filter.
        /// </summary>
        public void ApplyConditions()
        {
            // Raising LostFocus on the focused editor pushes any pending text binding into the
            // packet before it is validated.
            if (Keyboard.FocusedElement != null)
            {
                Keyboard.FocusedElement.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, this));
            }

            if (IsValidPacket())
            {
                _gadget.Settings.BusinessObjectMetadataId = _gadget.Settings.QueryModel.BusinessObjectMetadataId;
                // Filter XML is stored only when interactive or quick filtering is in use.
                // Otherwise FilterContent keeps its earlier value.
                if (IsInteractive || IsQuickFilterEnabled)
                {
                    _gadget.Settings.FilterContent = QueryPacket.BuildFilterXml();
                }
                Save();
            }
            else
            {
                // An invalid packet is not saved, and the gadget is only refreshed. Syntax errors
                // have already been reported by IsValidPacket.
                Gadget.Refresh();
            }
        }

        /// <summary>
        /// Print the gadget.
        /// </summary>
        public void PrintGadget()
        {
            PrintDialog printDlg = new PrintDialog();

            if (printDlg.ShowDialog() == true)
            {
                Size pageSize = new Size(printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight);

                // sizing of the element.
                if (Gadget.View.ActualWidth > Gadget.View.ActualHeight)
                {
                    // A view wider than it is tall prints landscape, so the printable width and
                    // height are swapped to match the rotated page.
                    pageSize = new Size(printDlg.PrintableAreaHeight, printDlg.PrintableAreaWidth);
                    printDlg.PrintTicket.PageOrientation = PageOrientation.Landscape;
                }

                Image image = new Image();

                // The view is rendered at 96 DPI using its device-independent size, truncated to
                // whole pixels. For example, 400.7 x 300.2 becomes a 400 x 300 bitmap.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)Gadget.View.ActualWidth, (int)Gadget.View.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);

                renderBitmap.Render(Gadget.View);
                image.Source = renderBitmap;
                // Uniform stretch scales the snapshot to fit inside the grid's 20-unit margins
                // while keeping its aspect ratio.
                image.Stretch = System.Windows.Media.Stretch.Uniform;

                // create a grid to contain our element...
                Grid grid = new Grid();
                grid.Margin = new Thickness(20);                              // give it margins

                // ...and add the element to it
                grid.Children.Add(image);

                // give the grid the desired size
                grid.Measure(pageSize);
                // ask the grid to compute it's layout
                grid.Arrange(new System.Windows.Rect(0, 0, pageSize.Width, pageSize.Height));

                // The grid is measured and arranged by hand because it is never placed in a visual
                // tree, and an element that has not been laid out prints empty.
                printDlg.PrintVisual(grid, _gadgetPrint);
            }
        }

        /// <summary>
        /// Cancels the filter.
        /// </summary>
        public void CancelConditions()
        {
            // Discards unapplied edits by rebuilding the packet from the saved query and filter
            // content.
            UpdateQueryPacket();
        }

        /// <summary>
        /// Resets the filter.
        /// </summary>
        public void ResetConditions()
        {
            // Clearing the stored filter before saving makes the rebuilt packet use only the
            // query's own defaults.
            _gadget.Settings.BusinessObjectMetadataId = null;
            _gadget.Settings.FilterContent = null;
            Save();
            UpdateQueryPacket();
        }

        #endregion

        public override string ToString()
        {
            return Title;
        }

        #region ICleanupable Members
        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        public void Cleanup()
        {
            var oldGadget = Gadget as GadgetBase;
            if (oldGadget != null)
            {
                oldGadget.PropertyChanged -= OnGadgetBasePropertyChanged;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the context menu items.
        /// </summary>
        /// <returns>
        /// An enumerable set of context menu items.
        /// </returns>
        private IEnumerable<ContextMenuViewModel> CreateContextMenuItems()
        {
            yield return new ContextMenuViewModel(Properties.Resources.Dashboard_EditGadget, _configureCommand) { ImageSource = "icoEdit1512Image" };
            yield return new ContextMenuViewModel(Properties.Resources.Dashboard_RefreshGadget, new DelegateCommand(ApplyConditions)) { ImageSource = "icoRefresh1512Image" };

            //// Create menu items for refresh rates.
            var refreshRates = new ContextMenuViewModel(Fusion.Resources.Resource.RefreshRate_ContextMenuHeader);
            var refreshRateCommand = new DelegateCommand<RefreshRate?>(ChangeRefreshRate);
            // The current rate is passed in so the matching item is checked when the menu is
            // built. The menu does not follow later changes until it is rebuilt.
            refreshRates.FillSubmenuItemsWithEnumSelectionList<RefreshRate>(_gadget.RefreshRate, refreshRateCommand);

            var refreshOnFocusCommand = new DelegateCommand<ContextMenuViewModel>(ChangeRefreshOnFocus);
            var refreshOpFocusItem = new ContextMenuViewModel(Fusion.Resources.Resource.RefreshRate_OnFocus, refreshOnFocusCommand, refreshRates, true) { IsChecked = Gadget.RefreshOnFocus };
           
            refreshRates.SubmenuItems.Add(refreshOpFocusItem);
            // A null entry in SubmenuItems is added between the on-focus item and the reset item,
            // apparently as a divider.
            refreshRates.SubmenuItems.Add(null);

            var resetRefreshRatesCommand = new DelegateCommand<ContextMenuViewModel>(ResetRefreshRatesToDefaultCommand);
            var resetRefreshRates = new ContextMenuViewModel(Fusion.Resources.Resource.RefreshRate_ResetToDefault, resetRefreshRatesCommand, refreshRates);
            refreshRates.SubmenuItems.Add(resetRefreshRates);
            // Per-user rates are editable only with the refresh-rate permission and when the query
            // model allows per-user rates.
            refreshRates.IsEnabled = _queryBuilderService.HasRefreshRatePermission() && _gadget.Settings.QueryModel.AllowPerUserRefreshRates;
            yield return refreshRates;

            // CanQuickFilter reads QueryPacket directly, so a null packet would throw here.
            yield return new ContextMenuViewModel(Properties.Resources.Dashboard_ShowQuickFilter, new DelegateCommand(ShowQuickFilter, CanQuickFilter));
        }

        /// <summary>
        /// Determines whether the filter packet can be validated and no syntax errors were found.
        /// </summary>
        /// <returns><c>true</c> if the filter packet was validated successfully and no syntax errors were found; otherwise, <c>false</c>.</returns>
        private bool IsValidPacket()
        {
            bool isValid = false;
            try
            {
                // MetadataParser reports syntax problems by throwing. Those errors are shown to
                // the user and treated as invalid, while other exceptions propagate.
                isValid = MetadataParser.IsValidPacket(QueryPacket);
            }
            catch (InvalidSyntaxException e)
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.Validation_InvalidFormat, new BrokenRule[1] { new BrokenRule("Metatdata_Parser_InvalidSyntax", new[] { e.Message }) });
            }

            return isValid;
        }

        /// <summary>
        /// Indicates whether the quick filter can be shown
        /// </summary>
        /// <returns><c>true</c> if the query model has a quick filter; otherwise, <c>false</c></returns>
        private bool CanQuickFilter()
        {
            return QueryPacket.QueryFilters.Any(x => x.UseQuickFilter);

        }

        /// <summary>
        /// Shows the quick filter.
        /// </summary>
        private void ShowQuickFilter()
        {
            // This only toggles the flag. It is recomputed whenever the quick filter items change.
            IsQuickFilterEnabled = !IsQuickFilterEnabled;
        }

        /// <summary>
        /// Changes the refresh rate.
        /// </summary>
        /// <param name="refreshRate">The refresh rate enum.</param>
        private void ChangeRefreshRate(RefreshRate? refreshRate)
        {
            // A null value from the menu command is ignored, and the current rate is kept.
            if (refreshRate.HasValue)
            {
                _gadget.RefreshRate = refreshRate.Value;
            }
        }

        /// <summary>
        /// Method to handle PropertyChanged event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
        private void OnGadgetBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataSourceView")
            {
                // Reset the page back to one when the maximum number of rows is changed.
                if (_gadget.DataSourceView != null)
                {
                    // When fewer rows come back than the cap, there is no further page, so paging
                    // is cleared. A null MaxNumberOfResults makes this comparison false.
                    if (_gadget.DataSourceView.Rows.Count < _gadget.MaxNumberOfResults)
                    {
                        _gadget.PageOfMaxNumberOfResults = null;
                    }
                }

                UpdateUI();
                // Can-execute is re-queried because the row count that the paging commands depend
                // on has just changed.
                _showAlertMessageCommand.RaiseCanExecuteChanged();
                _showMoreCommand.RaiseCanExecuteChanged();
                _showAllCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Change refresh on focus.
        /// </summary>
        /// <param name="gadgetContext">The gadget context with the new refresh rate.</param>
        private void ChangeRefreshOnFocus(ContextMenuViewModel gadgetContext)
        {
            // The on-focus item is found by its localized display name. First throws if no item
            // has that name.
            var onFocusItem = gadgetContext.SubmenuItems.First(x => x.DisplayName == Fusion.Resources.Resource.RefreshRate_OnFocus);
            // The checked state is flipped first, and the same value is then written to the gadget
            // so the two stay in sync.
            Gadget.RefreshOnFocus = onFocusItem.IsChecked = !onFocusItem.IsChecked;
        }

        /// <summary>
        /// Reset gadget refresh rates to default.
        /// </summary>
        /// <param name="gadgetContext">The gadget context with the new refresh rate.</param>
        private void ResetRefreshRatesToDefaultCommand(ContextMenuViewModel gadgetContext)
        {
            if (MessageBoxEx.ShowQuestionMessage(Fusion.Resources.Resource.RefreshRate_ConfirmResetToDefault, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
            {
                // After a reset, the menu is rebuilt so the checked items show the default rates.
                Gadget.ResetRefreshRatesToDefault();
                _contextMenuItems.Clear();
                _contextMenuItems.AddRange(CreateContextMenuItems());
            }
        }

        /// <summary>
        /// Sets the gadget is active.
        /// </summary>
        private void SetGadgetIsActive()
        {
            Gadget.IsActive = IsActive;
        }

        /// <summary>
        /// Updates the query packet.
        /// </summary>
        private void UpdateQueryPacket()
        {
            // Stored filter content is applied only when interactive or quick filtering is in use.
            // IsQuickFilterEnabled is read here before the new packet's setter recomputes it.
            QueryPacket = MetadataParser.GetPacketFromXML(_gadget.Settings.QueryModel.Content, false, (IsInteractive || IsQuickFilterEnabled) ? _gadget.Settings.FilterContent : null);

            if (_gadget.Settings.QueryModel.GadgetModel.IsEditable)
            {
                // For editable gadgets, the alternate content is rewritten from the packet just
                // parsed, so it always matches the current filters.
                _gadget.Settings.QueryModel.AlternateContent = QueryPacket.BuildXML(false, null, true);
            }

            // Once the packet is rebuilt from saved state, there is nothing unsaved left.
            HasChanges = false;
        }

        /// <summary>
        /// Saves the query model.
        /// </summary>
        private void Save()
        {
            // The order matters here. The gadget is saved first, then refreshed with the saved
            // settings, and the packet is rebuilt from them last.
            Gadget.Save();
            Gadget.Refresh();
            UpdateQueryPacket();
            UpdateCommands();
        }

        /// <summary>
        /// Updates the commands.
        /// </summary>
        private void UpdateCommands()
        {
            // Only DelegateCommand instances registered in the composite commands are notified.
            // Other command types keep their old can-execute state.
            _commands.ResetCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x => x.RaiseCanExecuteChanged());
            _commands.ApplyCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x => x.RaiseCanExecuteChanged());
            _commands.CancelCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x => x.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        private void UpdateUI()
        {
            OnPropertyChanged(() => IsMaximumNumberOfResultsEnabled);
            OnPropertyChanged(() => NumberOfRecordsReturnedMessage);
            OnPropertyChanged(() => WarningMessage);
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        private void Close()
        {
            _gadget.CloseCommand.Execute(null);
            _controller.RemoveGadget(_gadget.Settings);
        }

        /// <summary>
        /// Gadget's title changed.
        /// </summary>
        /// <param name="gadgetTitle">Gadget's new title.</param>
        private void GadgetTitleChanged(string gadgetTitle)
        {
            if (!string.IsNullOrWhiteSpace(gadgetTitle))
            {
                // A blank or whitespace title is ignored. Longer titles are cut to 50 characters;
                // for example, a 72-character title keeps its first 50.
                _gadget.Settings.Name = gadgetTitle.Substring(0, Math.Min(gadgetTitle.Length, 50));
            }
        }

        /// <summary>
        /// Shows the alert message.
        /// </summary>
        private void ShowAlertMessage()
        {
            MessageBoxEx.ShowMessage(LormeNix.Common.Resources.Resource.MaximumNumberOfResultsToReturn_AlertMessage, LormeNix.Common.Resources.Resource.MaximumNumberOfResultsToReturn_AlertTitle, null, null, MessageBoxEx.MessageBoxExButton.OK, System.Drawing.SystemIcons.Information);
        }

        /// <summary>
        /// Shows the next number records based on the gadget limit number of items shown.
        /// </summary>
        private void ShowMore()
        {
            // A null page means all results are already shown, so there is no further page.
            if (!_gadget.PageOfMaxNumberOfResults.HasValue)
            {
                return;
            }

            _gadget.PageOfMaxNumberOfResults = _gadget.PageOfMaxNumberOfResults.Value + 1;
            _gadget.Refresh();
            // The status text is refreshed at Background priority so it reads the row count after
            // the refresh has been processed.
            _gadget.View.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate { UpdateUI(); });
        }

        /// <summary>
        /// Shows all of the results based on the filter.
        /// </summary>
        private void ShowAll()
        {
            // A null page removes the cap, so the whole result set is loaded.
            _gadget.PageOfMaxNumberOfResults = null;
            _gadget.Refresh();
            _gadget.View.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate { UpdateUI(); });
        }

        /// <summary>
        /// Indicates whether more data be shown based on the gadget limit number of items shown.
        /// </summary>
        /// <returns><c>true</c> if there is more data to be shown; otherwise, <c>false</c>.</returns>
        private bool CanShowMore()
        {
            if (IsMaximumNumberOfResultsEnabled && _gadget.DataSourceView != null)
            {
                // A row count equal to the cap counts as possibly more data. For example, with a
                // cap of 100, exactly 100 rows enables Show More.
                return _gadget.DataSourceView.Rows.Count >= _gadget.MaxNumberOfResults;
            }

            return false;
        }

        /// <summary>
        /// Sets the gadget maximum number of results to its first page if the limit for the maximum number of rows is enabled.
        /// </summary>
        private void SetGadgetMaximumResultsActive()
        {
            // The default gadget setting for limiting the number of records is
            // to return the first page when the dashboard loads (and a limit is enabled).
            if (Gadget.Settings.QueryModel.NumberOfResultsSelectionListId.HasValue)
            {
                // Loading starts at page one so that only the first capped page is fetched.
                Gadget.PageOfMaxNumberOfResults = 1;
            }

            // Any earlier subscription, such as the one made in the Gadget setter, is detached
            // first so the handler is attached only once.
            var oldGadget = Gadget as GadgetBase;
            if (oldGadget != null)
            {
                oldGadget.PropertyChanged -= OnGadgetBasePropertyChanged;
                oldGadget.PropertyChanged += OnGadgetBasePropertyChanged;
            }
        }

        #endregion
    }
}
