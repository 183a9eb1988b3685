/*
 * Code-behind for a modal dialog that edits an output scheme on three tabs: general settings with
 * a category list, reports and delivery, and data source. The constructor reads a selection flag
 * for each tab's IsSelected property through UISettings. When the tab control loads, it applies
 * those flags, or it forces the General Settings tab when the control's Tag parses as false. When
 * the window loads, when a tab switch leaves General Settings selected, or when a view menu item
 * is clicked, a deferred dispatcher call re-selects the selected category and scrolls it into
 * view. A click or Space on a category row runs the check or uncheck command of the
 * CommandCheckBox inside that row.
 */
namespace LormeNix.Reporting.View.Viewer {
    using ActiproSoftware.Windows.Controls.Grids.Input;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using LormeNix.Foundation.UI.Controls.Commands;
    using LormeNix.Reporting.BusinessLogic.ConfigurationManagement;
    using LormeNix.Reporting.BusinessLogic.PrintManagement;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.Controls.WindowStates;
    using LormeNix.Reporting.Helper;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class OutputSchemeConfigurationWindow : BaseWindow {

        internal OutputSchemeConfigurationWindow _outputSchemeConfigurationWindow;

        internal System.Windows.Controls.TabControl _tabControl;

        internal System.Windows.Controls.TabItem _tabGeneralSettings;

        internal System.Windows.Controls.Border _imageBorder;

        internal System.Windows.Controls.Image _schemeImage;

        internal System.Windows.Controls.Button _changeImageButton;

        internal System.Windows.Controls.Label _firstLineSelectImageLabel;

        internal System.Windows.Controls.TextBlock _secondLineSelectImageTextBlock;

        internal System.Windows.Controls.Label _namePrompt;

        internal System.Windows.Controls.TextBox _nameInput;

        internal System.Windows.Controls.Label _descriptionPrompt;

        internal System.Windows.Controls.TextBox _descriptionInput;

        internal System.Windows.Controls.CheckBox UseWatermarkCheck;

        internal System.Windows.Controls.TextBox _defaultWatermarkInput;

        internal System.Windows.Controls.CheckBox PromptFirstPageCheck;

        internal System.Windows.Controls.CheckBox _mergePrinterSettingsCheckBox;

        internal System.Windows.Controls.StackPanel _categoriesTitleStackPanel;

        internal System.Windows.Controls.TextBlock _requiredCategoryFlag;

        internal System.Windows.Controls.Label _schemeCategoriesLabel;

        internal System.Windows.Controls.ListBox _categoryList;

        internal System.Windows.Controls.Border _categoryToolbarBorder;

        internal System.Windows.Controls.StackPanel _categoriesLeftToolbarStackPanel;

        internal ActiproSoftware.Windows.Controls.PopupButton _viewMenuButton;

        internal System.Windows.Controls.ColumnDefinition _viewImageColumn;

        internal System.Windows.Controls.ColumnDefinition _viewTextColumn;

        internal System.Windows.Controls.Image _viewImage;

        internal System.Windows.Controls.TextBlock _viewTextBlock;

        internal System.Windows.Controls.ContextMenu _viewPopupMenu;

        internal System.Windows.Controls.MenuItem _freeFlowLayoutMenuItem;

        internal System.Windows.Controls.MenuItem _uniformGridLayoutMenuItem;

        internal System.Windows.Controls.MenuItem _listLayoutMenuItem;

        internal System.Windows.Controls.MenuItem _defaultSortOrderMenuItem;

        internal System.Windows.Controls.MenuItem _alphabeticSortOrderMenuItem;

        internal System.Windows.Controls.Button _newSchemeButton;

        internal System.Windows.Controls.Button _editSchemeButton;

        internal System.Windows.Controls.Button _deleteSchemeButton;

        internal System.Windows.Controls.StackPanel _categoriesRightToolbarStackPanel;

        internal System.Windows.Controls.Button _moveCategoryLeftButton;

        internal System.Windows.Controls.Button _moveCategoryRightButton;

        internal System.Windows.Controls.TabItem _tabReportAndDelivery;

        internal System.Windows.Controls.RowDefinition _reportsAndDeliveryGrid_RowDefinition_1;

        internal System.Windows.Controls.RowDefinition _reportsAndDeliveryGrid_RowDefinition_3;

        internal OutputReportsListUC _outputReportsListUC;

        internal System.Windows.Controls.Border _reportListToolbarBorder;

        internal System.Windows.Controls.Button RemoveReportButton;

        internal System.Windows.Controls.Button MoveReportUpButton;

        internal System.Windows.Controls.Button _moveDownButton;

        internal ReportingItemSelectionUC _reportingItemSelectionUC;

        internal System.Windows.Controls.TabItem _tabDataSource;

        internal CollationFlowControl CollationTab;

        internal System.Windows.Controls.Label _primaryDataProviderLabel;

        internal System.Windows.Controls.TextBlock _primaryDataProviderTextBlock;

        internal System.Windows.Controls.Label _secondaryDataProviderLabel;

        internal System.Windows.Controls.TextBlock _secondaryDataProviderTextBlock;

        internal System.Windows.Controls.Label _allowedContextLabel;

        internal System.Windows.Controls.TextBlock _allowedContextTextBlock;

        internal System.Windows.Controls.Label _primaryContextLabel;

        internal System.Windows.Controls.TextBlock _primaryContextTextBlock;

        internal System.Windows.Controls.Label _secondaryContextLabel;

        internal System.Windows.Controls.TextBlock _secondaryContextTextBlock;

        internal System.Windows.Controls.CheckBox _suppressSecondaryCheckBox;

        internal System.Windows.Controls.Button OkButton;

        internal System.Windows.Controls.Button CancelButton;

        internal System.Windows.Controls.Button _saveAsButton;
        /// <summary>
        /// Selection state for each tab. The constructor sets these flags and OnTabControlLoaded
        /// applies them to the TabItems. Only OnTabControlLoaded changes them afterwards, and only
        /// when it resets them to General Settings.
        /// </summary>
        private bool _isTabGeneralSettingsSelected;
        private bool _isTabDataSourceSelected;
        private bool _isTabReportAndDeliverySelected;

        public OutputSchemeConfigurationWindow() {
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            // The second argument passed to ValueToBool is true only for General Settings and
            // false for the other two tabs. This makes General Settings the tab favoured by
            // default.
            _isTabGeneralSettingsSelected = UISettings.ValueToBool(UISettings.WatchProperty(this, _tabGeneralSettings, "IsSelected"), true);
            _isTabReportAndDeliverySelected = UISettings.ValueToBool(UISettings.WatchProperty(this, _tabReportAndDelivery, "IsSelected"), false);
            _isTabDataSourceSelected = UISettings.ValueToBool(UISettings.WatchProperty(this, _tabDataSource, "IsSelected"), false);
            // Handlers are attached only after the three flags are set, so OnTabControlLoaded
            // always sees the values read above.
            Loaded += OnOutputSchemeConfigurationWindowLoaded;
            _tabControl.Loaded += OnTabControlLoaded;
            _tabControl.SelectionChanged += OnTabControlSelectionChanged;
        }

        /// <summary>
        /// Searches the visual tree below source for the first element of type T. It returns false
        /// with a null out value when nothing matches or the match is not a T.
        /// </summary>
        private bool TryGetFirstDescendant<T>(DependencyObject source, out T? firstChild)
                where T : DependencyObject {
            firstChild = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetFirstDescendant(source, typeof(T)) as T;
            return firstChild != null;
        }

        /// <summary>
        /// Works like TryGetFirstDescendant but walks upward. It succeeds when source itself or any
        /// of its visual ancestors is a T.
        /// </summary>
        private bool TryGetCurrentOrAncestor<T>(DependencyObject source, out T? currentOrAncestor)
                where T : DependencyObject {
            currentOrAncestor = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetCurrentOrAncestor(source, typeof(T)) as T;
            return currentOrAncestor != null;
        }

        /// <summary>
        /// The selected item is captured now, but the re-select and scroll run later at Render
        /// priority, after the current event has finished. Setting SelectedIndex from IndexOf
        /// restores the selection on the same object. If the item has left Items by then, IndexOf
        /// gives -1 and the selection is cleared. When nothing is selected, nothing is queued.
        /// </summary>
        private void ScrollSelectedCategoryIntoView() {
            var selectedCategory = _categoryList.SelectedItem;
            if (selectedCategory != null) {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => {
                    _categoryList.SelectedIndex = _categoryList.Items.IndexOf(selectedCategory);
                    _categoryList.ScrollIntoView(selectedCategory);
                }));
            }
        }

        private void OnOutputSchemeConfigurationWindowLoaded(object sender, RoutedEventArgs e) {
            this.ScrollSelectedCategoryIntoView();
        }

        private void OnTabControlLoaded(object sender, RoutedEventArgs e) {
            bool doStateLoad;
            // A null Tag gives a null string, which TryParse rejects, so a missing or non-boolean
            // Tag means the stored state is used. Only a Tag that parses as false, for example
            // "False", resets the flags.
            if (!bool.TryParse(_tabControl.Tag?.ToString(), out doStateLoad)) {
                doStateLoad = true;
            }
            // Resetting turns General Settings on and the other two tabs off, whatever the
            // constructor read.
            if (!doStateLoad) {
                _isTabGeneralSettingsSelected = true;
                _isTabDataSourceSelected = false;
                _isTabReportAndDeliverySelected = false;
            }
            // Setting IsSelected to true on a TabItem makes the TabControl select it and deselect
            // the others, while setting it to false picks no other tab. With the defaults (data
            // source false, general true, report and delivery false), General Settings ends up
            // selected.
            _tabDataSource.IsSelected = _isTabDataSourceSelected;
            _tabGeneralSettings.IsSelected = _isTabGeneralSettingsSelected;
            _tabReportAndDelivery.IsSelected = _isTabReportAndDeliverySelected;
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectionChanged bubbles up from nested selectors such as the category ListBox. The
            // OriginalSource check stops those events from causing a scroll, so only a tab switch
            // that leaves General Settings selected does.
            if (e.OriginalSource == _tabControl && _tabGeneralSettings.IsSelected) {
                this.ScrollSelectedCategoryIntoView();
            }
        }

        private void OnReportingItemSelectionUCKeyDown(object sender, KeyEventArgs e) {
            // HasFlag only requires Control to be among the modifiers, so Ctrl+Shift+F also opens
            // the search panel. Marking the event handled stops the key from routing further.
            if ((e.Key == Key.F) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control)) {
                _reportingItemSelectionUC.ShowSearchPanel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// PreviewMouseDown fires for any mouse button before the ListBoxItem handles the press, so
        /// a right click also toggles the row.
        /// </summary>
        private void OnCategoryItemPreviewMouseDown(object sender, MouseButtonEventArgs e) {
            this.OnCategoryItemSelectionChanged(sender, e);
        }

        private void OnCategoryItemPreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Space) {
                this.OnCategoryItemSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// The toggle is skipped when the input came from inside the CommandCheckBox, because the
        /// checkbox then handles its own click. Otherwise the first CommandCheckBox inside the row
        /// is used.
        /// </summary>
        private void OnCategoryItemSelectionChanged(object sender, InputEventArgs e) {
            var categoryItem = sender as ListBoxItem;
            if (categoryItem != null
                    && !this.TryGetCurrentOrAncestor<CommandCheckBox>(e.OriginalSource as DependencyObject, out _)
                    && this.TryGetFirstDescendant<CommandCheckBox>(categoryItem, out var commandCheckBox)) {
                // Three-state checkboxes are left alone. A checked box runs UnCheckCommand, and an
                // unchecked or null box runs CheckCommand, each with its own parameter.
                if (!commandCheckBox.IsThreeState) {
                    ICommand? command;
                    object? commandParameter;
                    if (commandCheckBox.IsChecked.GetValueOrDefault(false)) {
                        command = commandCheckBox.UnCheckCommand;
                        commandParameter = commandCheckBox.UnCheckCommandParameter;
                    }
                    else {
                        command = commandCheckBox.CheckCommand;
                        commandParameter = commandCheckBox.CheckCommandParameter;
                    }
                    // The command runs only if it exists and CanExecute allows it. IsChecked is
                    // never set here, so any visible change has to come from the command.
                    if (command != null && command.CanExecute(commandParameter)) {
                        command.Execute(commandParameter);
                    }
                }
            }
        }

        /// <summary>
        /// Any view menu item click repeats the deferred re-select and scroll for the current
        /// category.
        /// </summary>
        private void OnViewOptionsMenuItemClick(object sender, RoutedEventArgs e) {
            this.ScrollSelectedCategoryIntoView();
        }
    }
}
