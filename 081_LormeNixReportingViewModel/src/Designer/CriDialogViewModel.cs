/*
 * Loads the custom report item entries from the shared manager into an observable list of UI
 * descriptors. The dialog's nested command classes then remove, import, reorder and configure
 * entries in that list. Each command holds the view model and works on its list, its selected item
 * or the parameter passed from the view. Edits stay in the local list until OkCmd calls
 * CommitChanges, which rebuilds every definition from the current list order and saves. The view
 * model is closed only when that save reports no broken rules.
 */
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using System.Linq;
using System;
namespace LormeNix.Reporting.ViewModel.Designer
{
    public class CriDialogViewModel : BaseViewModel
    {
        #region Fields

        private ICommand _okCommand;
        private ICommand _removeCriCommand;
        private ICommand _importCriCommand;
        private ICommand _configureCriCommand;
        private ICommand _moveCriUpCommand;
        private ICommand _moveCriDownCommand;
        /// <summary>
        /// The list order matters: CommitChanges turns each position into the saved index, so
        /// reordering here is what changes the stored order.
        /// </summary>
        private ObservableCollection<CriUiDescriptor> _criItemDesctiptors;
        private CriUiDescriptor _selectedCriItem;

        #endregion

        #region Constructors

        public CriDialogViewModel()
        {
            _criItemDesctiptors = new ObservableCollection<CriUiDescriptor>();

            // The manager's sorted order becomes the initial list order, so an unchanged dialog
            // saves the same sequence back.
            foreach (CustomReportItemEntry entry in EntityCustomReportItemHelper.CriManager.SortedCriDefinitions)
            {
                CriUiDescriptor criDescriptor = CriUiDescriptor.CreateCriDescriptor(entry);
                _criItemDesctiptors.Add(criDescriptor);
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<CriUiDescriptor> CriItemDesctiptors
        {
            get { return _criItemDesctiptors; }
        }

        public CriUiDescriptor SelectedCriItem
        {
            get { return _selectedCriItem; }
            set
            {
                // Assigning the same descriptor again raises no change notification.
                if (_selectedCriItem != value)
                {
                    _selectedCriItem = value;

                    OnPropertyChanged(nameof(SelectedCriItem));
                }
            }
        }

        /// <summary>
        /// True only when a selected item sits below the first position. For example, index 0 gives
        /// false and index 2 gives true. An item not found in the list gets IndexOf -1, which also
        /// gives false.
        /// </summary>
        public bool EnableMoveCriUp
        {
            get
            {
                bool value = false;

                if (_selectedCriItem != null)
                {
                    value = (_criItemDesctiptors.IndexOf(_selectedCriItem) > 0);
                }

                return value;
            }
        }

        /// <summary>
        /// True when the selected item is above the last position. In a list of three, indexes 0
        /// and 1 give true and index 2 gives false.
        /// </summary>
        public bool EnableMoveCriDown
        {
            get
            {
                bool value = false;

                if (_selectedCriItem != null)
                {
                    value = (_criItemDesctiptors.IndexOf(_selectedCriItem) < (_criItemDesctiptors.Count - 1));
                }

                return value;
            }
        }

        /// <summary>
        /// Gets the Ok command.
        /// </summary>
        public ICommand OkCommand
        {
            // Each command is created on first access and reused afterwards, so bindings share one
            // instance per view model.
            get { return _okCommand ?? (_okCommand = new OkCmd(this)); }
        }

        /// <summary>
        /// Gets the Remove Cri command.
        /// </summary>
        public ICommand RemoveCriCommand
        {
            get { return _removeCriCommand ?? (_removeCriCommand = new RemoveCriCmd(this)); }
        }

        /// <summary>
        /// Gets the Configure Cri command.
        /// </summary>
        public ICommand ConfigureCriCommand
        {
            get { return _configureCriCommand ?? (_configureCriCommand = new ConfigureCriCmd(this)); }
        }

        /// <summary>
        /// Gets the Import Cri command.
        /// </summary>
        public ICommand ImportCriCommand
        {
            get { return _importCriCommand ?? (_importCriCommand = new ImportCriCmd(this)); }
        }

        /// <summary>
        /// Gets the Move Cri Up command.
        /// </summary>
        public ICommand MoveCriUpCommand
        {
            get { return _moveCriUpCommand ?? (_moveCriUpCommand = new MoveCriUpCmd(this)); }
        }

        /// <summary>
        /// Gets the Move Cri Down command.
        /// </summary>
        public ICommand MoveCriDownCommand
        {
            get { return _moveCriDownCommand ?? (_moveCriDownCommand = new MoveCriDownCmd(this)); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces every definition in the shared manager with one built from the current list,
        /// numbered 0, 1, 2… in list order. It then saves and returns false if the save reports
        /// broken rules. A descriptor whose assembly is "Charts" gets the path "." joined with
        /// "Charts.dll" by the platform separator, because ChangeExtension adds or swaps the
        /// extension. The last constructor argument is the negation of IsLormeNixCri.
        /// </summary>
        private bool CommitChanges()
        {
            int index = 0;
            List<CustomReportItemEntry> criDefs = new List<CustomReportItemEntry>(_criItemDesctiptors.Count);

            foreach (CriUiDescriptor descriptor in _criItemDesctiptors)
            {
                string assemblyPath = Path.Combine(".", Path.ChangeExtension(descriptor.CriAssembly, "dll"));
                CustomReportItemEntry itemEntry = new CustomReportItemEntry(new CriDefinition(descriptor.CriType, assemblyPath,
                    descriptor.CriClass, index++, !descriptor.IsLormeNixCri));

                criDefs.Add(itemEntry);
            }

            CriDefinitionManager criManager = EntityCustomReportItemHelper.CriManager;

            // UpdateAll must receive the full list before Save runs, since removed or imported
            // items are only reflected through it.
            criManager.UpdateAll(criDefs);

            List<LormeNix.Foundation.Validation.BrokenRule> brokenRules = criManager.Save();
            // A null or empty broken-rule list counts as success; anything else shows the rules
            // under the given heading key and keeps the dialog open.
            if (brokenRules != null && brokenRules.Count > 0)
            {
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "CriDatabaseSaveFailed_HeadingText");

                return false;
            }

            return true;
        }

        #endregion

        #region Command Classes

        internal class OkCmd : BaseCommand<CriDialogViewModel>
        {
            public OkCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The dialog stays open when CommitChanges fails, so the user can still correct
                // the list.
                if (ViewModel.CommitChanges())
                {
                    ViewModel.Close(true);
                }
            }
        }

        internal class RemoveCriCmd : BaseCommand<CriDialogViewModel>
        {
            public RemoveCriCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Allowed when nothing is selected, when the selection is not a LormeNix entry, or
            /// when the current user is a LormeNix user. With no selection, Execute calls
            /// Remove(null), which finds nothing and leaves the list unchanged.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.SelectedCriItem == null || !ViewModel.SelectedCriItem.IsLormeNixCri ||
                           SecurityContext.Instance.IsLormeNixUser;
            }

            public override void Execute(object parameter)
            {
                ViewModel.CriItemDesctiptors.Remove(ViewModel.SelectedCriItem);
            }
        }

        internal class ConfigureCriCmd : BaseCommand<CriDialogViewModel>
        {
            public ConfigureCriCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // Works on the descriptor passed as the command parameter, not on SelectedCriItem,
                // so a row can be configured without selecting it.
                CriUiDescriptor descriptor = parameter as CriUiDescriptor;
                return (descriptor != null && descriptor.IsConfigurable);
            }

            public override void Execute(object parameter)
            {
                CriUiDescriptor descriptor = parameter as CriUiDescriptor;
                // The same check is repeated in Execute because Execute can be called without a
                // CanExecute check first.
                if (descriptor != null && descriptor.IsConfigurable)
                {
                    CriUiDescriptor.ConfigureCriByType(descriptor.CriClass, descriptor.CriAssembly, WindowHelper.GetActiveWindow());
                }
            }
        }

        internal class ImportCriCmd : BaseCommand<CriDialogViewModel>
        {
            public ImportCriCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // ToList takes a snapshot of the current entries, which the import view model
                // receives as the existing descriptors.
                var existingDescriptors = from cri in ViewModel.CriItemDesctiptors
                                          select cri;
                ReportingSettings settings = new ReportingSettings();

                ImportCriViewModel modelEntry = new ImportCriViewModel(settings, existingDescriptors.ToList());
                // A close result that is already false on the new import view model means no
                // window is shown; null or true goes on to open the window.
                if (modelEntry.CloseResult is null || (bool)modelEntry.CloseResult is true)
                {
                    ImportCriWindow importCriWindow = new ImportCriWindow() { DataContext = modelEntry };
                    // ShowDialog returns a nullable bool; null is treated the same as a cancel, so
                    // nothing is added.
                    if (importCriWindow.ShowDialog() ?? false)
                    {
                        // Imported entries are appended to the end of the list, so they get the
                        // highest indexes when committed. No duplicate check is made here.
                        foreach (var cri in modelEntry.CriToImportList)
                        {
                            ViewModel.CriItemDesctiptors.Add(cri);
                        }
                    }
                }
            }
        }

        internal class MoveCriUpCmd : BaseCommand<CriDialogViewModel>
        {
            public MoveCriUpCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Mirrors EnableMoveCriUp, so the button state follows the selected item's position.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                bool canExecute = false;

                if (ViewModel.EnableMoveCriUp)
                {
                    canExecute = true;
                }

                return canExecute;
            }

            public override void Execute(object parameter)
            {
                // Nothing moves unless the view passes its ListBox as the parameter; the ListBox
                // is needed for scrolling afterwards.
                System.Windows.Controls.ListBox listBox = parameter as System.Windows.Controls.ListBox;
                if (listBox != null)
                {
                    int index = ViewModel.CriItemDesctiptors.IndexOf(ViewModel.SelectedCriItem);

                    // Move keeps the same descriptor object, so the selection stays on it. For
                    // example, the item at index 2 goes to index 1.
                    ViewModel.CriItemDesctiptors.Move(index, index - 1);

                    // Both enable properties are refreshed because one move can change both, for
                    // example a last item moved up becomes movable down again.
                    ViewModel.OnNonEntityPropertyChanged(nameof(EnableMoveCriDown));
                    ViewModel.OnNonEntityPropertyChanged(nameof(EnableMoveCriUp));

                    // Scrolls the moved item back into view after its position changes.
                    listBox.ScrollIntoView(ViewModel.SelectedCriItem);
                }
            }
        }

        internal class MoveCriDownCmd : BaseCommand<CriDialogViewModel>
        {
            public MoveCriDownCmd(CriDialogViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Mirrors EnableMoveCriDown, so the command is off for the last item.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                bool canExecute = false;

                if (ViewModel.EnableMoveCriDown)
                {
                    canExecute = true;
                }

                return canExecute;
            }

            public override void Execute(object parameter)
            {
                System.Windows.Controls.ListBox listBox = parameter as System.Windows.Controls.ListBox;
                if (listBox != null)
                {
                    int index = ViewModel.CriItemDesctiptors.IndexOf(ViewModel.SelectedCriItem);

                    // For example, the item at index 0 moves to index 1, and the item that was at
                    // index 1 shifts up to index 0.
                    ViewModel.CriItemDesctiptors.Move(index, index + 1);

                    ViewModel.OnNonEntityPropertyChanged(nameof(EnableMoveCriDown));
                    ViewModel.OnNonEntityPropertyChanged(nameof(EnableMoveCriUp));

                    listBox.ScrollIntoView(ViewModel.SelectedCriItem);
                }
            }
        }

        #endregion
    }
}
