/*
 * View model for a dialog that picks a model file to import into an existing structure, chooses an
 * import pattern, and optionally edits release group, level and BOM shopping cart filters read
 * from that model. The constructor picks the starting pattern from the structure's pattern name,
 * else the last pattern id saved in user settings, else the blank-named entry, and seeds the child
 * pattern control's XML from it. Browsing or searching for a structure sets FullModelName; when
 * release groups are shown, browsing also reads the groups from the file into the structure and
 * rebuilds the group nodes. OkClicked writes the edited nodes back into the structure's filter
 * XML, saves the choices to user settings and closes the dialog with true.
 */
using Prism.Commands;
using Prism.Events;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI.UserControls;
using LormeNix.Management.Settings;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using System.IO;
using LormeNix.Management.Diagnostics;
using LormeNix.Fusion.Model;

namespace LormeNix.Projects.UI.Dialogs
{
    public sealed class ImportModelWindowViewModel : EmptyViewModel
    {
        #region Members
        //Services
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IStructureService _structureService;
        /// <summary>
        /// Child view model that holds the import pattern XML; it is created in the constructor
        /// with its pattern name field hidden.
        /// </summary>
        private readonly ImportPatternUCViewModel _importPatternUCViewModel;
        
        //Variables
        private readonly DelegateCommand _browseCommand;
        private readonly DelegateCommand _searchStructureCommand;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand<MgmtScheme> _templateChangedCommand;
        private readonly ListCollectionView _availablePatterns;
        /// <summary>
        /// Active import patterns for the facility plus a blank entry. The same list backs
        /// _availablePatterns, so a pattern found in it by the constructor is also an item of the
        /// view.
        /// </summary>
        private readonly List<MgmtScheme> _availableImportPatternsWithBlank;

        private readonly Structure _structure;
        /// <summary>
        /// Set only when the structure already has a model; it stays null otherwise, which makes
        /// SaveToLocation empty.
        /// </summary>
        private readonly string _modelFilePath;

        private readonly ManagementUserSettings _managementUserSettings;
        private bool _copyModelFilesOnly;
        private bool _moveModel;
        private bool _useAlternateDesignPath;
        private MgmtScheme _importPattern;
        private ImportGroupNode _releaseGroupsNode;
        private ImportGroupNode _bomShoppingCartsNode;
        private bool _showReleaseGroups;

        /// <summary>
        /// Starts empty, so OK stays disabled and the ShowReleaseGroups setter skips reading the
        /// model until a file is chosen.
        /// </summary>
        private string _fullModelName = string.Empty;
        #endregion

        #region Constructors
        public ImportModelWindowViewModel(IEventAggregator eventAggregator, IStructureService structureService, ICommonDialogService commonDialogService, Facility facility,
            Structure structure, Guid shellId, ManagementUserSettings managementUserSettings, bool useAlternateDesignPath)
        {


            _commonDialogService = commonDialogService;
            _eventAggregator = eventAggregator;
            _structureService = structureService;

            _importPatternUCViewModel = new ImportPatternUCViewModel(_eventAggregator, shellId);
            _importPatternUCViewModel.ShowImportPatternName = false;

            _okCommand = new DelegateCommand(OkClicked);
            _browseCommand = new DelegateCommand(BrowseClicked);
            _searchStructureCommand = new DelegateCommand(SearchStructure);
            _templateChangedCommand = new DelegateCommand<MgmtScheme>(PatternChanged);

            _structure = structure;
            _managementUserSettings = managementUserSettings;
            _useAlternateDesignPath = useAlternateDesignPath;
            if (_structure.HasModel)
            {
                // ModelId is read with .Value because HasModel has just been checked.
                _modelFilePath = ModelRetrievalAPI.GetModelPathByModelId(_structure.ModelId.Value).FilePath;
            }
            
            _availableImportPatternsWithBlank = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().GetActiveMgmtSchemesWithBlankItem(facility, SchemeType.ImportPattern).ToList();
            _availablePatterns = new ListCollectionView(_availableImportPatternsWithBlank);

            if (_structure.ModelImportPatternBasedOnName != null)
            {
                // Case-insensitive name match; if no pattern matches, _importPattern stays null
                // and the fallbacks below apply.
                _importPattern = _availableImportPatternsWithBlank.FirstOrDefault(pt => pt.Name.ToLower() == _structure.ModelImportPatternBasedOnName.ToLower());
            }
            
            if (_importPattern == null)
            {

                if (_managementUserSettings.LastSelectedImportModelImportPatternId.HasValue)
                {
                    // If the remembered id is no longer among the active patterns, the result is
                    // null.
                    _importPattern = _availableImportPatternsWithBlank.FirstOrDefault(ip => ip.Id == _managementUserSettings.LastSelectedImportModelImportPatternId.Value);
                }
                else
                {
                    // The blank entry is recognised by its empty name.
                    _importPattern = _availableImportPatternsWithBlank.Where(ip => ip.Name == String.Empty).FirstOrDefault();
                }
            }

            // Keeps the view's current item in step with ImportPattern.
            _availablePatterns.MoveCurrentTo(_importPattern);

            FeatureSuppressionSettingsHelper featureSuppressionSettingsHelper = new FeatureSuppressionSettingsHelper();

            // The default pattern can be chosen unless that control is suppressed above Level2 for
            // this facility.
            System.Boolean canSelectDefaultImportPattern = !featureSuppressionSettingsHelper.GetIsControlSuppressedAboveLevel(facility.Id, FeatureSuppressionTypes.DefaultImportPattern,
                                                                                                  FeatureSuppressionLevel.Level2);

            _importPatternUCViewModel.Initialize(structure, canSelectDefaultImportPattern, facility);

            // XML already loaded into the control by Initialize takes precedence; the selected
            // pattern's XML is copied in only when the control's XML is empty.
            if (String.IsNullOrEmpty(_importPatternUCViewModel.XML) && _importPattern != null)
            {
                _importPatternUCViewModel.XML = _importPattern.XML;
            }

            // Set through the property, but FullModelName is still empty here, so no model is read
            // yet.
            ShowReleaseGroups = _managementUserSettings.ShowReleaseGroups;
        }
        #endregion

        #region Properties
        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand BrowseCommand
        {
            get { return _browseCommand; }
        }

        public ICommand SearchStructureCommand
        {
            get { return _searchStructureCommand; }
        }

        public ICommand PatternChangedCommand
        {
            get { return _templateChangedCommand; }
        }

        public ListCollectionView AvailablePatterns
        {
            get { return _availablePatterns; }
        }

        public MgmtScheme ImportPattern
        {
            get { return _importPattern; }
            set { Set(ref _importPattern, value, "ImportPattern"); }
        }

        public bool CopyModelFilesOnly
        {
            get { return _copyModelFilesOnly; }
            set { Set(ref _copyModelFilesOnly, value, "CopyModelFilesOnly"); }
        }

        /// <summary>
        /// Turning the move on needs the user's confirmation; if the warning is declined, the value
        /// stays false and no change is raised.
        /// </summary>
        public bool MoveModel
        {
            get { return _moveModel; }
            set
            {

                if (_moveModel != value)
                {
                    if (value)
                    {
                        // Confirm that the user wants to move the model.
                        if (MessageBoxEx.ShowWarningMessage(Resource.ImportModel_MoveModelMessage) == MessageBoxEx.ResultValue.Yes)
                        {
                            _moveModel = value;
                            OnPropertyChanged(() => MoveModel);
                        }
                    }
                    else
                    {
                        _moveModel = value;
                        OnPropertyChanged(() => MoveModel);
                    }
                }
            }
        }

        public bool CanImportFromMaster
        {
            get { return ApplicationModel.SystemSetting.EnableImportComponent; }
        }

        public ImportPatternUCViewModel ImportPatternUCViewModel
        {
            get { return _importPatternUCViewModel; }
        }

        public string FullModelName
        {
            get { return _fullModelName; }
            set
            {
                // ModelName and OkCommandEnabled are derived from FullModelName, so they are
                // notified together with it.
                if (Set(ref _fullModelName, value, "FullModelName"))
                {
                    OnPropertyChanged(() => ModelName);
                    OnPropertyChanged(() => OkCommandEnabled);
                }
            }
        }

        public string ModelName
        {
            // For example, a FullModelName of C:\models\pump.ext gives pump.
            get { return Path.GetFileNameWithoutExtension(FullModelName); }
        }

        public ImportGroupNode ReleaseGroupsNode
        {
            get { return _releaseGroupsNode; }
            private set
            {
                if (Set(ref _releaseGroupsNode, value, "ReleaseGroupsNode"))
                {
                    // LevelsNode is derived from the release groups node, so it is refreshed with
                    // it.
                    OnPropertyChanged("LevelsNode");
                }
            }
        }

        public ImportGroupNode LevelsNode
        {
            // The last child of the release groups node, cast to ImportGroupNode; the result is
            // null when there is no release groups node or when that child is not an
            // ImportGroupNode.
            get { return _releaseGroupsNode?.ChildImportTemplateNodes[_releaseGroupsNode.ChildImportTemplateNodes.Count - 1] as ImportGroupNode; }
        }
        
        public ImportGroupNode BOMShoppingCartsNode
        {
            get { return _bomShoppingCartsNode; }
            private set { Set(ref _bomShoppingCartsNode, value, "BOMShoppingCartsNode"); }
        }

        public Structure Structure
        {
            get { return _structure; }
        }

        public string SaveToLocation
        {
            get
            {
                // No existing model, so there is no folder to compare against.
                if (_modelFilePath == null)
                {
                    return string.Empty;
                }

                return Path.GetDirectoryName(_modelFilePath);
            }
        }

        public bool OkCommandEnabled
        {
            get
            {
                // Requires a non-blank file name whose folder differs from the existing model's
                // folder, compared case-insensitively. With the existing model in C:\A, choosing
                // C:\A\new.ext disables OK and C:\B\new.ext enables it.
                return _structure != null && !string.Equals(FullModelName, null)
                && FullModelName.Trim().Length > 0
                && !String.Equals(SaveToLocation, Path.GetDirectoryName(FullModelName), StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public bool ShowReleaseGroups 
        {
            get { return _showReleaseGroups; }
            set
            {
                // The model is read again only when the value actually changes and a file has been
                // chosen.
                if (Set(ref _showReleaseGroups, value, "ShowReleaseGroups") && !String.IsNullOrWhiteSpace(FullModelName))
                {
                    ReadReleaseGroupsAndLevels();
                }
            }
        }
        #endregion

        #region Methods
        private void PatternChanged(MgmtScheme importPattern)
        {
            // Replaces the control's XML with the newly chosen pattern's XML, discarding any edits
            // made in the control.
            ImportPatternUCViewModel.XML = importPattern.XML;
        }

        private void BrowseClicked()
        {
            // Filter offers the model file extension, *.ofs and all files.
            string modelFilter = String.Format(Resource.FileFilter_ImportStructure, "*" + Resource.ImportModel_ModelFileExtension, "*.ofs", "*.*");

            // The dialog opens in the structure's attachment root when there is one; only a true
            // result is accepted.
            if (_commonDialogService.ShowOpenFileDialog(modelFilter, out string modelPath, _structure.AttachmentPath?.RootPath) == true)
            {
                FullModelName = modelPath;

                // The FullModelName setter doesn't read release groups, so it is done here when
                // they are shown.
                if(ShowReleaseGroups)
                {
                    ReadReleaseGroupsAndLevels();
                }
            }
        }

        private void ReadReleaseGroupsAndLevels()
        {
            // Current filter XML is passed by reference so the service can replace it;
            // maximumLevelPerReleaseGroup is filled but not used afterwards.
            string releaseGroupLevelFilterXML = _structure.ReleaseGroupLevelFilterXML;
            string maximumLevelPerReleaseGroup = string.Empty;
            string bomShoppingCartsFilterXML = _structure.BOMShoppingCartsFilterXML;

            // Uses the pattern XML stored on the structure, not the XML in the pattern control.
            StructureService.ReadLevelAndGroupInfoFromModel(FullModelName, _useAlternateDesignPath, _structure.ModelImportPatternXML, ref releaseGroupLevelFilterXML, ref maximumLevelPerReleaseGroup, ref bomShoppingCartsFilterXML);

            // The results are written to the structure at once, not only when OK is clicked.
            _structure.ReleaseGroupLevelFilterXML = releaseGroupLevelFilterXML;
            _structure.BOMShoppingCartsFilterXML = bomShoppingCartsFilterXML;

            // Blank filter XML clears the node, which also clears LevelsNode.
            ReleaseGroupsNode = string.IsNullOrWhiteSpace(_structure.ReleaseGroupLevelFilterXML) ? null : MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(_structure.ReleaseGroupLevelFilterXML);
            BOMShoppingCartsNode = string.IsNullOrWhiteSpace(_structure.BOMShoppingCartsFilterXML) ? null : MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(_structure.BOMShoppingCartsFilterXML);

        }

        private void SearchStructure()
        {
            // Lets the user choose one structure context.
            var contextSelection = _commonDialogService.ShowMultiContextSelectionDialog(BusinessObjectStructure
                , _managementUserSettings
                , ContextSelectionBehaviour.SelectAContext);

            if (contextSelection.HasSelectedEntity)
            {
                StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

                // These defaults are overwritten by the out parameters of the call below.
                Guid shareId = default(Guid);
                long modelStructureId = default(long);
                Guid modelId = default(Guid);
                DateTime uploadedDate = default(DateTime);

                // DatabaseId is read with .Value, so the selected entity must carry a database id.
                structureManagerBC.GetStructureLinkToData(contextSelection.SelectedEntity.Id, contextSelection.SelectedEntity.DatabaseId.Value, out shareId, out modelStructureId, out modelId, out uploadedDate);
                string modelPath = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;

                // Existence check logged under the SearchStructure tag; if the file is missing, a
                // message is shown and the previous FullModelName is kept.
                if (FileSystemLogger.File.Exists(modelPath, "SearchStructure"))
                {
                    // Release groups aren't read again here, unlike in BrowseClicked.
                    FullModelName = modelPath;
                }
                else
                {
                    MessageBoxEx.ShowInformationMessage(string.Format(LormeNix.Fusion.Resources.Resource.FilePath_Is_Not_Available, modelPath));
                }
            }
        }

        private void OkClicked()
        {
            // Without an import pattern, OK does nothing and the dialog stays open.
            if (ImportPattern != null)
            {
                if (ShowReleaseGroups)
                {
                    if (ReleaseGroupsNode != null)
                    {
                        // Both node trees are turned back into XML with the same method.
                        _structure.ReleaseGroupLevelFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(ReleaseGroupsNode);
                    }

                    if (BOMShoppingCartsNode != null)
                    {
                        _structure.BOMShoppingCartsFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(BOMShoppingCartsNode);
                    }
                }

                // Saved so the next dialog starts with these choices; the constructor looks up
                // this pattern id when the structure has no matching pattern name.
                _managementUserSettings.ShowReleaseGroups = ShowReleaseGroups;
                _managementUserSettings.LastSelectedImportModelImportPatternId = ImportPattern.Id;

                // Closes the dialog with a true result.
                OnRequestClose(true);
            }
        }
        #endregion
    }
}
