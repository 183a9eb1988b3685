/*
 * Backs a dialog that edits a ribbon's quick access toolbar. The constructor loads the ribbon's
 * customization categories, the controls of the first category, a working list of the current
 * toolbar items, and whether the toolbar sits below the ribbon. Nested command classes change only
 * that working list and the selection properties: they add clones of available controls, remove
 * entries and reorder them, with CurrentQatIndex as the insertion and move position. Nothing
 * reaches the ribbon until Save, which applies the location and items and stores the serialized
 * toolbar in the settings object that matches the main view model's type. Cancel instead hands the
 * working list to DisposeUnusedClones.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Customization;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Data;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.Helper;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.ViewModel.Composer;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel
{
    public class CustomizeQatUCViewModel : BaseViewModel
    {
        public CustomizeQatUCViewModel(BaseMainViewModel baseMainViewModel)
        {
            _baseMainViewModel = baseMainViewModel;
            _categories = RibbonControlCustomizationCategory.GetCategories(BaseMainViewModel.MainRibbon);
            if (_categories.Count > 0)
            {
                // CurrentCategory has to be set before the command runs, because the command reads
                // it to fill AvailableItems.
                CurrentCategory = _categories[0];
                // The command is run directly, without waiting for a view event, so AvailableItems
                // and CurrentAvailableItem already hold the first category's controls after
                // construction.
                AvailableQatCategoriesListBoxSelectionChangedCommand.Execute(null);
            }

            QatItems = RibbonControlCustomizationCategory.GetQuickAccessToolBarItems(BaseMainViewModel.MainRibbon);
            // With an empty toolbar the index is -1, so the first AddToQat inserts at position 0.
            if (QatItems.Count <= 0)
            {
                CurrentQatIndex = -1;
            }

            // The initial checkbox state mirrors the ribbon's current location; only Save writes
            // it back.
            ShowQatBelowRibbon = (BaseMainViewModel.MainRibbon.QuickAccessToolBarLocation == QuickAccessToolBarLocation.Below);
        }

        #region AvailableQatCategoriesListBoxSelectionChangedCmd
        /// <summary>
        /// Refreshes the available list from CurrentCategory and preselects its first control; a
        /// null category clears the list. Setting CurrentCategory does not call this, so it has to
        /// run after each category change.
        /// </summary>
        internal class AvailableQatCategoriesListBoxSelectionChangedCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public AvailableQatCategoriesListBoxSelectionChangedCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                if (ViewModel.CurrentCategory != null)
                {
                    var availableitems = ViewModel.CurrentCategory.GetControls();
                    ViewModel.AvailableItems = availableitems;
                    // An empty category leaves CurrentAvailableItem holding whatever it held
                    // before.
                    if (availableitems.Count > 0)
                    {
                        ViewModel.CurrentAvailableItem = availableitems[0];
                    }
                }
                else
                {
                    ViewModel.AvailableItems = null;
                }
            }
        }
        #endregion

        #region AvailableQatItemsListBoxMouseDoubleClickCmd
        /// <summary>
        /// Double-clicking an available control acts as the add command, but only when
        /// AddToQatCommand.CanExecute passes, because AddToQatCmd.Execute uses CurrentAvailableItem
        /// without its own null check.
        /// </summary>
        internal class AvailableQatItemsListBoxMouseDoubleClickCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public AvailableQatItemsListBoxMouseDoubleClickCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                if (ViewModel.AddToQatCommand.CanExecute(null))
                    ViewModel.AddToQatCommand.Execute(null);
            }
        }
        #endregion

        #region QatItemsListBoxMouseDoubleClickCmd
        /// <summary>
        /// Uses the same guard for removal, since RemoveFromQatCmd.Execute expects CurrentQatItem
        /// to be set.
        /// </summary>
        internal class QatItemsListBoxMouseDoubleClickCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public QatItemsListBoxMouseDoubleClickCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                if (ViewModel.RemoveFromQatCommand.CanExecute(null))
                    ViewModel.RemoveFromQatCommand.Execute(null);
            }
        }
        #endregion

        #region AddToQatCmd
        internal class AddToQatCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public AddToQatCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.CurrentAvailableItem != null;
            }

            public override void Execute(object parameter)
            {
                RibbonControlReference availableItem = ViewModel.CurrentAvailableItem;
                // A duplicate is refused with a warning box, and the working list stays unchanged.
                if (availableItem.IsAlreadyAdded(ViewModel.QatItems))
                {
                    MessageBox.Show(ReportingResourceHelper.GetResourceString("QAT_CommandAlreadyPresent"), ReportingResourceHelper.GetResourceString("QAT_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                // A clone is inserted instead of the control itself, so the original control stays
                // where it is in the ribbon.
                UIElement clonedElement = availableItem.Clone();
                // New entries go right after the selection and then become selected. With
                // CurrentQatIndex 2 the clone lands at 3 and the index becomes 3; with -1 (no
                // selection) it lands at 0.
                ViewModel.QatItems.Insert(ViewModel.CurrentQatIndex + 1, new RibbonControlReference(clonedElement));
                ViewModel.CurrentQatIndex = ViewModel.CurrentQatIndex + 1;
            }
        }
        #endregion

        #region RemoveFromQatCmd
        internal class RemoveFromQatCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public RemoveFromQatCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.CurrentQatItem != null;
            }

            public override void Execute(object parameter)
            {
                // The item is captured before removal because it is still needed afterwards to
                // decide on disposal. The position comes from CurrentQatIndex while CanExecute
                // checked CurrentQatItem, so the two must refer to the same entry.
                int index = ViewModel.CurrentQatIndex;
                RibbonControlReference control = ViewModel.CurrentQatItem;
                // After removal, an entry that is not among the ribbon's actual
                // QuickAccessToolBarItems is passed to CloneService.DisposeClone; entries the
                // ribbon already holds are left alone.
                ViewModel.QatItems.RemoveAt(index);

                // The selection stays at the same position, which now holds the next item, or
                // falls back to the new last item. Removing index 2 of 3 leaves 2 items and
                // selects index 1; removing the only item gives -1.
                if (index < ViewModel.QatItems.Count)
                    ViewModel.CurrentQatIndex = index;
                else
                    ViewModel.CurrentQatIndex = ViewModel.QatItems.Count - 1;

                // Check if it's not a real QAT item
                if (!ViewModel.BaseMainViewModel.MainRibbon.QuickAccessToolBarItems.Contains(control.Control))
                    CloneService.DisposeClone(control.Control);
            }
        }
        #endregion

        #region MoveQatItemUpCmd
        /// <summary>
        /// Moves the selected entry one place toward the start; CanExecute needs an index above 0
        /// so that a slot exists before it.
        /// </summary>
        internal class MoveQatItemUpCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public MoveQatItemUpCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.CurrentQatIndex > 0 && ViewModel.CurrentQatIndex <= ViewModel.QatItems.Count;
            }

            public override void Execute(object parameter)
            {
                // Get the index
                int index = ViewModel.CurrentQatIndex;
                // The index follows the moved item, so repeated moves keep shifting the same
                // entry: index 3 moves to 2 and stays selected.
                ViewModel.QatItems.Move(index, index - 1);
                ViewModel.CurrentQatIndex = index - 1;
            }
        }
        #endregion

        #region MoveQatItemDownCmd
        internal class MoveQatItemDownCmd : BaseCommand<CustomizeQatUCViewModel>
        {
            public MoveQatItemDownCmd(CustomizeQatUCViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Excludes the last entry and the -1 no-selection state: with 4 items, only
                // indices 0 to 2 can move down.
                return ViewModel.CurrentQatIndex >= 0 && ViewModel.CurrentQatIndex < ViewModel.QatItems.Count - 1;
            }

            public override void Execute(object parameter)
            {
                int index = ViewModel.CurrentQatIndex;
                ViewModel.QatItems.Move(index, index + 1);
                ViewModel.CurrentQatIndex = index + 1;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The owning main view model supplies the ribbon that every read in the constructor and
        /// every write in Save targets.
        /// </summary>
        public BaseMainViewModel BaseMainViewModel
        {
            get { return this._baseMainViewModel; }
        }

        public bool ShowQatBelowRibbon
        {
            get { return _showQatBelowRibbon; }
            set
            {
                // Change notification is raised only on a real change; the setters below follow
                // the same rule.
                if (_showQatBelowRibbon != value)
                {
                    _showQatBelowRibbon = value;
                    OnPropertyChanged("ShowQatBelowRibbon");
                }
            }
        }

        public DeferrableObservableCollection<RibbonControlCustomizationCategory> Categories
        {
            get { return this._categories; }
        }

        /// <summary>
        /// Changing this alone does not refresh AvailableItems;
        /// AvailableQatCategoriesListBoxSelectionChangedCommand has to be executed afterwards.
        /// </summary>
        public RibbonControlCustomizationCategory CurrentCategory
        {
            get { return this._currentCategory; }
            set
            {
                if (this._currentCategory != value)
                {
                    this._currentCategory = value;
                    OnPropertyChanged("CurrentCategory");
                }
            }
        }

        public DeferrableObservableCollection<RibbonControlReference> AvailableItems
        {
            get { return this._availableItems; }
            set
            {
                if (this._availableItems != value)
                {
                    this._availableItems = value;
                    OnPropertyChanged("AvailableItems");
                }
            }
        }

        public RibbonControlReference CurrentAvailableItem
        {
            get { return this._currentAvailableItem; }
            set
            {
                if (this._currentAvailableItem != value)
                {
                    this._currentAvailableItem = value;
                    OnPropertyChanged("CurrentAvailableItem");
                }
            }
        }

        /// <summary>
        /// Working copy that the commands edit; the ribbon's toolbar is replaced from it only in
        /// Save.
        /// </summary>
        public DeferrableObservableCollection<RibbonControlReference> QatItems
        {
            get { return this._qatItems; }
            set
            {
                if (this._qatItems != value)
                {
                    this._qatItems = value;
                    OnPropertyChanged("QatItems");
                }
            }
        }

        /// <summary>
        /// Kept separately from CurrentQatIndex and never synced with it here, yet RemoveFromQatCmd
        /// checks this one and removes by the index.
        /// </summary>
        public RibbonControlReference CurrentQatItem
        {
            get { return this._currentQatItem; }
            set
            {
                if (this._currentQatItem != value)
                {
                    this._currentQatItem = value;
                    OnPropertyChanged("CurrentQatItem");
                }
            }
        }

        /// <summary>
        /// -1 means no selection. Add inserts after this position, while move and remove act at it.
        /// </summary>
        public int CurrentQatIndex
        {
            get { return _currentQatIndex; }
            set
            {
                if (_currentQatIndex != value)
                {
                    _currentQatIndex = value;
                    OnPropertyChanged("CurrentQatIndex");
                }
            }
        }
        #endregion
        
        #region Commands

        public ICommand AvailableQatCategoriesListBoxSelectionChangedCommand
        {
            get
            {
                // Each command is created on first access and cached, so the constructor and any
                // bindings share one instance per view model.
                if (_availableQatCategoriesListBoxSelectionChangedCommand == null)
                {
                    _availableQatCategoriesListBoxSelectionChangedCommand = new AvailableQatCategoriesListBoxSelectionChangedCmd(this);
                }

                return _availableQatCategoriesListBoxSelectionChangedCommand;
            }
        }

        public ICommand AvailableQatItemsListBoxMouseDoubleClickCommand
        {
            get
            {
                if (_availableQatItemsListBoxMouseDoubleClickCommand == null)
                {
                    _availableQatItemsListBoxMouseDoubleClickCommand = new AvailableQatItemsListBoxMouseDoubleClickCmd(this);
                }

                return _availableQatItemsListBoxMouseDoubleClickCommand;
            }
        }

        public ICommand QatItemsListBoxMouseDoubleClickCommand
        {
            get
            {
                if (_qatItemsListBoxMouseDoubleClickCommand == null)
                {
                    _qatItemsListBoxMouseDoubleClickCommand = new QatItemsListBoxMouseDoubleClickCmd(this);
                }

                return _qatItemsListBoxMouseDoubleClickCommand;
            }
        }

        public ICommand AddToQatCommand
        {
            get
            {
                if (_addToQatCommand == null)
                {
                    _addToQatCommand = new AddToQatCmd(this);
                }

                return _addToQatCommand;
            }
        }

        public ICommand RemoveFromQatCommand
        {
            get
            {
                if (_removeFromQatCommand == null)
                {
                    _removeFromQatCommand = new RemoveFromQatCmd(this);
                }

                return _removeFromQatCommand;
            }
        }

        public ICommand MoveQatItemUpCommand
        {
            get
            {
                if (_moveQatItemUpCommand == null)
                {
                    _moveQatItemUpCommand = new MoveQatItemUpCmd(this);
                }

                return _moveQatItemUpCommand;
            }
        }

        public ICommand MoveQatItemDownCommand
        {
            get
            {
                if (_moveQatItemDownCommand == null)
                {
                    _moveQatItemDownCommand = new MoveQatItemDownCmd(this);
                }

                return _moveQatItemDownCommand;
            }
        }
        #endregion
        /// <summary>
        /// Leaves the ribbon's location and items untouched and only passes the ribbon and the
        /// working list to DisposeUnusedClones.
        /// </summary>
        public void Cancel()
        {
            RibbonControlCustomizationCategory.DisposeUnusedClones(BaseMainViewModel.MainRibbon, this.QatItems);
        }

        public void Save()
        {
            // The location is applied first, and the ribbon is updated whatever the main view
            // model's type.
            if (ShowQatBelowRibbon)
                BaseMainViewModel.MainRibbon.QuickAccessToolBarLocation = QuickAccessToolBarLocation.Below;
            else
                BaseMainViewModel.MainRibbon.QuickAccessToolBarLocation = QuickAccessToolBarLocation.Above;

            // Items are applied before the serialization below, so the stored customization
            // reflects the edited list.
            RibbonControlCustomizationCategory.SetQuickAccessToolBarItems(BaseMainViewModel.MainRibbon, this.QatItems);
            // Only the Viewer, Designer and Composer main view models persist the result, each
            // into its own settings singleton; any other subtype updates the ribbon without
            // storing anything.
            if (BaseMainViewModel is ViewerMainViewModel)
            {
                ReportViewerSettings.Instance.QatCustomization = BaseMainViewModel.MainRibbon.SerializeQuickAccessToolBarItems();
            }
            else if (BaseMainViewModel is DesignerMainViewModel)
            {
                ReportDesignerSettings.Instance.QatCustomization = BaseMainViewModel.MainRibbon.SerializeQuickAccessToolBarItems();
            }
            else if (BaseMainViewModel is ComposerMainViewModel)
            {
                ReportComposerSettings.Instance.QatCustomization = BaseMainViewModel.MainRibbon.SerializeQuickAccessToolBarItems();
            }
        }

        #region Private Members
        private BaseMainViewModel _baseMainViewModel;
        private bool _showQatBelowRibbon;
        DeferrableObservableCollection<RibbonControlCustomizationCategory> _categories = null;
        RibbonControlCustomizationCategory _currentCategory = null;
        DeferrableObservableCollection<RibbonControlReference> _availableItems = null;
        RibbonControlReference _currentAvailableItem = null;
        DeferrableObservableCollection<RibbonControlReference> _qatItems = null;
        RibbonControlReference _currentQatItem = null;
        /// <summary>
        /// Starts at -1 (no selection), matching the empty-toolbar case in the constructor.
        /// </summary>
        int _currentQatIndex = -1;

        ICommand _availableQatCategoriesListBoxSelectionChangedCommand = null;
        ICommand _availableQatItemsListBoxMouseDoubleClickCommand = null;
        ICommand _qatItemsListBoxMouseDoubleClickCommand = null;
        ICommand _addToQatCommand = null;
        ICommand _removeFromQatCommand = null;
        ICommand _moveQatItemUpCommand = null;
        ICommand _moveQatItemDownCommand = null;
        #endregion
    }
}
