/*
 * Lets the user pick a tract groups file and pair each tract group in it with an elevation of the
 * order's structures. Choosing a file stores the path, which enables OK. It also asks the tract
 * group service for the group names and builds one option per name. Every option gets a selection
 * list from the shared elevation manager, which is rebuilt from the order transaction's
 * structures, and the first ignored-options category. Elevations are then either auto-matched by
 * name or all set to do-not-import. On OK, if any selected structure already has a model file on
 * disk, the user must confirm the overwrite before the dialog closes with true.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.TractGroups;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
    public sealed class ImportTractGroupsViewModel : EmptyViewModel
    {
        #region Private Members

        private readonly ICommonDialogService _commonDialogService;
        private readonly ITractGroupService _tractGroupService;
        private readonly OrderTransaction _orderTransaction;

        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _chooseFileCommand;
        private readonly DelegateCommand _categoryChangedCommand;
        private readonly ObservableCollection<ApplicationSelectionListItem> _categories;
        private readonly ObservableCollection<TractGroupOptionDefinition> _tractGroupOptions;
        /// <summary>
        /// Shared by every option's Elevation list; it is cleaned up and refilled each time a file
        /// is chosen, so the lists reflect the current structures.
        /// </summary>
        private readonly ElevationSelectionListManager _elevationManager;

        private string _fullModelName = string.Empty;
        /// <summary>
        /// Starts true and turns false after the first successful file choice.
        /// </summary>
        private bool _showOverwriteWarning = true;
        #endregion

        public bool ShouldAutoPopulateElevations { get; set; } = true;

        public ImportTractGroupsViewModel(
            ICommonDialogService commonDialogService,
            ITractGroupService tractGroupService,
            SystemConfigurationService systemConfigurationService, 
            OrderTransaction orderTransaction, 
            ElevationSelectionListManager elevationManager)
        {
            _commonDialogService = commonDialogService;
            _tractGroupService = tractGroupService;
            _orderTransaction = orderTransaction;
            _elevationManager = elevationManager;

            _okCommand = new DelegateCommand(OkClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);
            _chooseFileCommand = new DelegateCommand(ChooseFileClicked);
            _categoryChangedCommand = new DelegateCommand(OnCategoryChanged);
            ToggleAutoPopulateElevationsCommand = new DelegateCommand<bool?>(ToggleAutoPopulateElevations);
            // Categories are read once here. PopulateTractGroupOptions takes the first one as
            // every option's default, so it needs this collection to be non-empty.
            _categories = new ObservableCollection<ApplicationSelectionListItem>(systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.TractGroupSettings_IgnoredOptionsCategory).SourceCollection.OfType<ApplicationSelectionListItem>());
            _tractGroupOptions = new ObservableCollection<TractGroupOptionDefinition>();
            IncludeProductionAndDeliveryGroups = true;
        }

        public bool ShowOverwriteWarning 
        { 
            get => _showOverwriteWarning;
            private set => Set(ref _showOverwriteWarning, value);
        }

        public bool? IncludeProductionAndDeliveryGroups { get; set; }
        public ObservableCollection<TractGroupOptionDefinition> TractGroupOptions { get => _tractGroupOptions; }

        public ObservableCollection<ApplicationSelectionListItem> Categories => _categories;

        public ICommand OkCommand => _okCommand;
        /// <summary>
        /// Needs both an order transaction and a non-blank file path; FullModelName's setter raises
        /// the change notice for this property.
        /// </summary>
        public bool OkButtonEnabled => _orderTransaction != null && !string.IsNullOrWhiteSpace(_fullModelName);
        public ICommand CancelCommand => _cancelCommand;
        public ICommand ChooseFileCommand => _chooseFileCommand;
        public ICommand CategoryChangedCommand => _categoryChangedCommand;
        public string FullModelName
        {
            get => _fullModelName;
            set
            {
                // Set returns true only when the value actually changes, and only then are the
                // derived ModelName and OkButtonEnabled re-announced.
                if (Set(ref _fullModelName, value))
                {
                    OnPropertyChanged("ModelName");
                    OnPropertyChanged("OkButtonEnabled");
                }
            }
        }
        /// <summary>
        /// For example, a FullModelName of "C:\data\site.tgp" yields "site".
        /// </summary>
        public string ModelName { get => Path.GetFileNameWithoutExtension(FullModelName); }

        public ICommand ToggleAutoPopulateElevationsCommand { get; }
        private void PopulateTractGroupOptions(IEnumerable<string> tractGroups)
        {
            // Cleared first so that options from a previously chosen file do not survive a second
            // choice.
            _tractGroupOptions.Clear();
            var category = Categories.First();
            // The manager is rebuilt only when structures exist; otherwise the new lists come from
            // whatever the manager already holds.
            if (_orderTransaction != null && _orderTransaction.Structures != null && _orderTransaction.Structures.Any())
            {
                // Create the elevation names that will populate the options
                PopulateElevationSelectionListManager();
            }
            foreach (var tractGroup in tractGroups)
            {
                var options = new TractGroupOptionDefinition(tractGroup)
                {
                    Elevation = _elevationManager.CreateNewSelectionList(),
                    Category = category
                };
                _tractGroupOptions.Add(options);
            }

            PopulateElevations(ShouldAutoPopulateElevations);
            OnPropertyChanged("TractGroupOptions");
        }

        private void PopulateElevationSelectionListManager()
        {
            _elevationManager.Cleanup();
            // Next we need to give the elevations a unique name
            var usedElevationIdentifiers = new List<string>();
            // Walks the structures from last to first. Elevations A, A, A therefore become "A" for
            // the last structure, "A (1)" for the middle one and "A (2)" for the first.
            for (int i = _orderTransaction.Structures.Count() - 1; i >= 0; i--)
            {
                var structure = _orderTransaction.Structures.ElementAt(i);
                string elevation = structure.ReferenceAndName;
                // A non-blank Elevation takes priority over ReferenceAndName as the base label.
                if (!string.IsNullOrWhiteSpace(structure.Elevation))
                {
                    elevation = structure.Elevation;
                }
                var inputElevation = elevation;
                // Each attempt tests the current label, and on a clash it builds the next one from
                // the original label with the current suffix. For the third "A", "A" clashes and
                // becomes "A (1)", which clashes and becomes "A (2)", which is free and gets
                // recorded.
                for (uint suffix = 1; suffix < uint.MaxValue; suffix++)
                {
                    if (usedElevationIdentifiers.Contains(elevation))
                    {
                        elevation = $"{inputElevation} ({suffix})";
                    }
                    else
                    {
                        usedElevationIdentifiers.Add(elevation);
                        break;
                    }
                }
                _elevationManager.AddNewListItem(elevation, structure.Id);
            }
        }

        private void ChooseFileClicked()
        {
            var filter = string.Format(Resource.FileFilter_ImportTractGroups, "*" + Resource.ImportTractGroups_TractGroupsFileExtension, "*.*");
            // GetValueOrDefault treats a null dialog result as cancel. The initial directory is
            // the attachment root, or null when there is no AttachmentPath.
            if (_commonDialogService.ShowOpenFileDialog(filter, out string tgpFilePath, _orderTransaction.AttachmentPath?.RootPath).GetValueOrDefault())
            {
                FullModelName = tgpFilePath;
                ShowOverwriteWarning = false;
                PopulateTractGroupOptions(_tractGroupService.ReadAvailableTractGroups(tgpFilePath, _orderTransaction));
            }
        }

        private void OkClicked()
        {
            Log.LogUsage("Ok Clicked:  Import Tract Groups Dialog", "Tract Phase 1");

            var modelsAffected = GetExistingModels();

            // The prompt appears only when existing model files would be affected; any answer
            // other than Yes returns and leaves the dialog open.
            if(modelsAffected.Any() && _commonDialogService.ShowConfirmationMessage(string.Format(Resource.ImportTractGroups_FileOverwriteWarning, BuildStringList(modelsAffected)), Resource.ImportTractGroups_DialogTitle) != MessageBoxEx.ResultValue.Yes)
            {
                return;
            }

            OnRequestClose(true);
        }

        private void CancelClicked()
        {
            Log.LogUsage("Cancel Clicked:  Import Tract Groups Dialog", "Tract Phase 1");
            OnRequestClose(false);
        }

        private void PopulateElevations(bool shouldAutoPopulate)
        {
            // In auto mode, each option tries to select the elevation item that matches its tract
            // group name. Otherwise the manager resets every list to do-not-import.
            if (shouldAutoPopulate)
            {
                foreach (var to in _tractGroupOptions)
                {
                    to.Elevation.TryItemSelection(to.Name);
                }
            }
            else
            {
                _elevationManager.SetAllToDoNotImport();
            }
        }

        private void ToggleAutoPopulateElevations(bool? shouldAutoPopulate)
        {
            // A null value from an indeterminate check box leaves the current selections
            // unchanged.
            if (shouldAutoPopulate != null)
                PopulateElevations(shouldAutoPopulate.Value);
        }

        private void OnCategoryChanged()
        {
        }

        /// <summary>
        /// Collects the model file names of structures whose model file exists on disk and that
        /// some option currently has selected as its elevation. Distinct drops repeats when several
        /// structures share one file name.
        /// </summary>
        private IEnumerable<string> GetExistingModels()
        {

            var modelNames = new List<string>();

            foreach (var structure in _orderTransaction.Structures)
            {
                var modelPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
                if (FileSystemLogger.File.Exists(modelPath) && _tractGroupOptions.Any(tgo=>tgo.Elevation.SelectedItem.StructureId == structure.StructureId))
                {
                    modelNames.Add(Path.GetFileName(modelPath));
                }
            }

            return modelNames.Distinct();
        }

        private string BuildStringList(IEnumerable<string> modelNames)
        {
            var output = string.Empty;
            foreach (var modelName in modelNames)
            {
                // Two names m1 and m2 produce "• m1\n• m2\n", which the warning message shows as a
                // bulleted list.
                output += "\u2022 " + modelName + "\n";
            }
            return output;
        }
    }

    /// <summary>
    /// Carries the previous and the new elevation item of a selection change, as a pair set once at
    /// construction.
    /// </summary>
    public class ElevationSelectionEventArgs : EventArgs
    {
        public ElevationSelectionEventArgs(ElevationItem removed, ElevationItem added)
        {
            Removed = removed;
            Added = added;
        }

        public ElevationItem Removed { get; }
        public ElevationItem Added { get; }
    }
}
