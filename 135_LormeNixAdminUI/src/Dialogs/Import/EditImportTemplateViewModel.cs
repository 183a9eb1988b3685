using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using MTAdmin = LormeNix.Administration.BusinessEntities;
using MTMgmtImport = LormeNix.Administration.BusinessEntities.Integration;
using MTMgmtImportMgrBC = LormeNix.Administration.BusinessManagers.Integration.MgmtSchemeManagerBC;
using MTMgmtUCVM = LormeNix.Management.Common.UI.UserControls;
using MTSysConfig = LormeNix.Common.BusinessEntities.SystemConfiguration;
using MTSysConfigMgrBC = LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Admin.UI.Dialogs.Import
{
    /// <summary>
    /// View model for EditImportTemplate.
    /// </summary>
    public class EditImportTemplateViewModel : ValidatableViewModel, ICleanupable
    {
        #region Fields

        /// <summary>
        /// Holds the EditImportTemplate view.
        /// </summary>
        private readonly IEditImportTemplate _iView;

        /// <summary>
        /// Holds the import template being edited.
        /// </summary>
        private MTMgmtImport.MgmtScheme _importTemplateBeingEdited;

        /// <summary>
        /// Holds the list of existing import templates.
        /// </summary>
        private EntityCollection<MTMgmtImport.MgmtScheme> _allImportTemplates;

        /// <summary>
        /// Holds the local store of all set types to be used for lookup for each
        /// node added and the localized node names.
        /// </summary>
        private EntityCollection<DisplayImportPatternSetType> _allSetTypes;

        /// <summary>
        /// Holds the local store of all application categories to be used for lookup for each
        /// node added and the localized node names.
        /// </summary>
        private EntityCollection<DisplayImportPatternAppCat> _allAppCats;

        /// <summary>
        /// ListCollectionView for SetTypes.
        /// </summary>
        private ListCollectionView _setTypesView;

        /// <summary>
        /// ListCollectionView for ApplicationCategories.
        /// </summary>
        private ListCollectionView _appCatsView;

        /// <summary>
        /// Holds the template name.
        /// </summary>
        private string _templateName;

        /// <summary>
        /// Default Structure Category Id
        /// </summary>
        private Guid? _templateDefaultStructureCategoryId;

        /// <summary>
        /// Holds the import pattern user control view model.
        /// </summary>
        private readonly MTMgmtUCVM.ImportPatternUCViewModel _importPatternUCViewModel;

        /// <summary>
        /// Indicates if add nodes from the SetTypesListBox is desired; otherwise, node(s) from AppCatListBox is desired.
        /// </summary>
        private bool _addingSetTypes;

        /// <summary>
        /// Holds the tool tip for AddNodeCommand when adding SetTypes.
        /// </summary>
        private string _addSetTypesNodeCommandToolTip;

        /// <summary>
        /// Holds the tool tip for AddNodeCommand when adding ApplicationCategories.
        /// </summary>
        private string _addAppCatsNodeCommandToolTip;

        /// <summary>
        /// Holds the tool tip for RemoveNodeCommand.
        /// </summary>
        private string _removeNodeCommandToolTip;

        /// <summary>
        /// Indicates if all the name is selected when view is loaded.
        /// </summary>
        private bool _selectAllNameTextOnStartup;

        /// <summary>
        /// Holds the structure categories available.
        /// </summary>
        private ObservableCollection<ApplicationSelectionListItem> _structureCategories;

        /// <summary>
        /// Holds AddNodeCommand.
        /// </summary>
        private readonly DelegateCommand _addNodeCommand;

        /// <summary>
        /// Holds RemoveNodeCommand.
        /// </summary>
        private readonly DelegateCommand _removeNodeCommand;

        /// <summary>
        /// Holds OKCommand.
        /// </summary>
        private readonly DelegateCommand _okCommand;

        #endregion  // Fields

        #region Constructor

        /// <summary>
        /// Constructs an EditImportTemplateViewModel.
        /// </summary>
        public EditImportTemplateViewModel(IEditImportTemplate view, Prism.Events.IEventAggregator eventAggregator)
        {
            _iView = view;
            _okCommand = new DelegateCommand(OnOK);
            _addNodeCommand = new DelegateCommand(OnAddNode);
            _removeNodeCommand = new DelegateCommand(OnRemoveNode);
            // Guid.Empty is passed as the id; the real template is supplied later in Initialize.
            _importPatternUCViewModel = new MTMgmtUCVM.ImportPatternUCViewModel(eventAggregator, System.Guid.Empty);
            _importPatternUCViewModel.ShowImportPatternName = false;
        }

        #endregion  // Constructor

        #region Properties

        /// <summary>
        /// Gets the ImportTemplateBeingEdited.
        /// </summary>
        public MTMgmtImport.MgmtScheme ImportTemplateBeingEdited
        {
            get { return _importTemplateBeingEdited; }
            private set { _importTemplateBeingEdited = value; }
        }

        /// <summary>
        /// Gets a collection of the existing import templates.
        /// </summary>
        public EntityCollection<MTMgmtImport.MgmtScheme> AllImportTemplates
        {
            get { return _allImportTemplates; }
            private set { _allImportTemplates = value; }
        }

        /// <summary>
        /// Gets the import pattern user control view model.
        /// </summary>
        public MTMgmtUCVM.ImportPatternUCViewModel ImportPatternUCViewModel
        {
            get { return _importPatternUCViewModel; }
        }

        /// <summary>
        /// Gets and Sets the ListCollectionView for SetType.
        /// </summary>
        public ListCollectionView SetTypesView
        {
            get
            {
                return _setTypesView;
            }
            set
            {
                Set(ref _setTypesView, value, "SetTypesView");
            }
        }

        /// <summary>
        /// Gets and Sets the ListCollectionView for ApplicationCategory.
        /// </summary>
        public ListCollectionView AppCatsView
        {
            get
            {
                return _appCatsView;
            }
            set
            {
                Set(ref _appCatsView, value, "AppCatsView");
            }
        }

        /// <summary>
        /// Gets and Sets the template name.
        /// </summary>
        public string TemplateName
        {
            get { return _templateName; }
            set { Set(ref _templateName, value, "TemplateName"); }
        }

        /// <summary>
        /// Gets and Sets the TemplateDefaultStructureCategoryId.
        /// </summary>
        public Guid? TemplateDefaultStructureCategoryId
        {
            get { return _templateDefaultStructureCategoryId; }
            set { Set(ref _templateDefaultStructureCategoryId, value, "TemplateDefaultStructureCategoryId"); }
        }

        /// <summary>
        /// Gets the XML structure.
        /// </summary>
        public string TemplateStructure
        {
            get
            {
                // The structure is read live from the pattern control, so it reflects every node
                // added or removed up to OK.
                return ImportPatternUCViewModel != null ? ImportPatternUCViewModel.XML : string.Empty;
            }
        }

        /// <summary>
        /// Gets the tool tip for AddNodeCommand.
        /// </summary>
        public string AddNodeCommandToolTip
        {
            get
            {
                return AddingSetTypes ? _addSetTypesNodeCommandToolTip : _addAppCatsNodeCommandToolTip;
            }
        }

        /// <summary>
        /// Gets the tool tip for RemoveNodeCommand.
        /// </summary>
        public string RemoveNodeCommandToolTip
        {
            get { return _removeNodeCommandToolTip; }
        }

        /// <summary>
        /// Gets the command to add the selected node(s).
        /// </summary>
        public System.Windows.Input.ICommand AddNodeCommand
        {
            get { return _addNodeCommand; }
        }

        /// <summary>
        /// Gets the command to remove the selected node.
        /// </summary>
        public System.Windows.Input.ICommand RemoveNodeCommand
        {
            get { return _removeNodeCommand; }
        }

        /// <summary>
        /// Gets the command to OK out.
        /// </summary>
        public System.Windows.Input.ICommand OKCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// Gets and Sets the indication to add nodes from the SetTypesListBox is desired; otherwise, node(s) from AppCatListBox is desired.
        /// </summary>
        private bool AddingSetTypes
        {
            get
            {
                return _addingSetTypes;
            }
            set
            {
                // The add tool tip depends on which list is active, so it is only re-announced
                // when the mode actually changes.
                if (Set(ref _addingSetTypes, value, "AddingSetTypes"))
                {
                    OnPropertyChanged<string>(() => this.AddNodeCommandToolTip);
                }
            }
        }

        /// <summary>
        /// Gets if all the name should be selected when view is loaded.
        /// </summary>
        public bool SelectAllNameTextOnStartup
        {
            get { return _selectAllNameTextOnStartup; }
        }

        /// <summary>
        /// Gets the structure categories.
        /// </summary>
        public ObservableCollection<ApplicationSelectionListItem> StructureCategories
        {
            get { return _structureCategories; }
            private set { SetObject(ref _structureCategories, value, "StructureCategories"); }
        }
        #endregion  // Properties

        #region Methods

        /// <summary>
        /// Cleans up items that should be cleaned up when the ViewModel is done being used.
        /// </summary>
        public void Cleanup()
        {
            ImportPatternUCViewModel.Cleanup();
        }

        /// <summary>
        /// Initializes the view (i.e. text fields) from the supplied import template.
        /// </summary>
        /// <param name="importTemplate">The import template that we're editing.</param>
        /// <param name="allImportTemplates">The collection of all import templates that exist already.</param>
        /// <param name="selectAllNameTextOnStartup">Indicates if we should select all the name text when we're loaded.</param>
        /// <param name="isReportGroupsAvailable">Indicates if report groups feature is available.</param>
        /// <param name="facility">The facility.</param>
        public void Initialize(MTMgmtImport.MgmtScheme importTemplate, EntityCollection<MTMgmtImport.MgmtScheme> allImportTemplates,
            bool selectAllNameTextOnStartup, bool isReportGroupsAvailable, MTAdmin.BusinessOrganizationConfiguration.Facility facility)
        {
            // A null template throws at once, before any state is changed.
            ImportTemplateBeingEdited = (importTemplate != null) ? importTemplate : throw new ArgumentNullException("importTemplate");
            AllImportTemplates = allImportTemplates;

            TemplateName = _importTemplateBeingEdited.Name;
            TemplateDefaultStructureCategoryId = _importTemplateBeingEdited.DefaultStructureCategoryId;

            // These are categories already used as the default by other templates, excluding this
            // template's own, so each category can be the default of at most one template.
            IEnumerable<Guid?> categoryIds = (from i in allImportTemplates select i.DefaultStructureCategoryId).Distinct()
                                                .Where(id => id != null && id != importTemplate.DefaultStructureCategoryId);
            // The Application_Global type is never offered as a default structure category.
            StructureCategories = new ObservableCollection<ApplicationSelectionListItem>(
                                    MTSysConfigMgrBC.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Application, false)
                                        .Where(nt => !categoryIds.Contains(nt.Id) && nt.ApplicationSelectionListItemType != MTSysConfig.ApplicationSelectionListItemType.Application_Global)
                                    .OrderBy(nt => nt.ItemOrder));
            // Guid.Empty is inserted first so that "no default category" can be chosen; its order
            // -1 marks it as the leading entry.
            StructureCategories.Insert(0, new ApplicationSelectionListItem(Guid.Empty, string.Empty, -1,Guid.Empty));

            ImportPatternUCViewModel.Initialize(_importTemplateBeingEdited, isReportGroupsAvailable, facility);

            // Initialize our collection of all set types which will be use by our list.
            _allSetTypes = new EntityCollection<DisplayImportPatternSetType>();
            MTMgmtImportMgrBC mgrBC = ManagerBCMapper.Instance.GetManagerBC<MTMgmtImportMgrBC, MTMgmtImport.MgmtScheme>();
            // Lumber, Plate, PlateConfig and Zones set types are left out, so they can never be
            // added as nodes from this dialog.
            foreach (MTSysConfig.ApplicationSelectionListItem setType in MTSysConfigMgrBC.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.ImportScheme_SetTypes, false)
                .Where(a => (a.ApplicationSelectionListItemType != MTSysConfig.ApplicationSelectionListItemType.ImportScheme_SetType_Lumber
                            && a.ApplicationSelectionListItemType != MTSysConfig.ApplicationSelectionListItemType.ImportScheme_SetType_Plate
                            && a.ApplicationSelectionListItemType != MTSysConfig.ApplicationSelectionListItemType.ImportScheme_SetType_PlateConfig
                            && a.ApplicationSelectionListItemType != MTSysConfig.ApplicationSelectionListItemType.ImportScheme_SetType_Zones)))
            {
                _allSetTypes.Add(new DisplayImportPatternSetType(setType.Id, setType.Value, mgrBC.GetImportPatternSetTypeNodeNameFromSetType(setType),
                    setType.ItemOrder));
            }

            // Set sorting.
            SetTypesView = new ListCollectionView(_allSetTypes);
            // Sorting is done by the view, so _allSetTypes keeps the order the manager returned.
            SetTypesView.SortDescriptions.Add(new SortDescription("ItemOrder", ListSortDirection.Ascending));

            // Initialize our collection of all application categories which will be use by our list.
            _allAppCats = new EntityCollection<DisplayImportPatternAppCat>();
            foreach (KeyValuePair<Guid, string> cat in mgrBC.GetAllApplicationCategories())
            {
                _allAppCats.Add(new DisplayImportPatternAppCat(cat.Key, cat.Value));
            }

            // Set sorting.
            AppCatsView = new ListCollectionView(_allAppCats);
            // Application categories are sorted by their localized name, not by id.
            AppCatsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // Set our tool tips.
            _addSetTypesNodeCommandToolTip = LormeNix.Administration.Resources.Resource.Facility_ImportTemplates_Edit_AddSetTypesNode_ToolTip;
            _addAppCatsNodeCommandToolTip = LormeNix.Administration.Resources.Resource.Facility_ImportTemplates_Edit_AddAppCatsNode_ToolTip;
            _removeNodeCommandToolTip = LormeNix.Administration.Resources.Resource.Facility_ImportTemplates_Edit_RemoveNode_ToolTip;

            _selectAllNameTextOnStartup = selectAllNameTextOnStartup;

            // The SetTypeListBox is the one with focus to start.
            AddingSetTypes = true;
            // Selecting the first set type lets Add work immediately; with an empty list, index 0
            // is not a valid selection.
            _iView.SelectFirstSetType();
        }

        /// <summary>
        /// Handles OnSetTypesListGotFocus.
        /// </summary>
        internal void OnSetTypesListGotFocus()
        {
            // Only one list may hold a selection, so Add knows unambiguously which source to use.
            _iView.ClearAppCatSelections();
            AddingSetTypes = true;
        }

        /// <summary>
        /// Handles OnAppCatsListGotFocus.
        /// </summary>
        internal void OnAppCatsListGotFocus()
        {
            _iView.ClearSetTypeSelection();
            AddingSetTypes = false;
        }

        /// <summary>
        /// Handles OKCommand.
        /// </summary>
        private void OnOK()
        {
            // The pattern selection is cleared before validation.
            ImportPatternUCViewModel.ClearSelectedNode();
            List<LormeNix.Foundation.Validation.BrokenRule> brokenRules = new List<LormeNix.Foundation.Validation.BrokenRule>();
            IList<LormeNix.Foundation.Validation.BrokenRule> importTemplateRules = Validate();
            if (importTemplateRules != null && importTemplateRules.Count > 0)
            {
                brokenRules.AddRange(importTemplateRules);
            }

            IList<LormeNix.Foundation.Validation.BrokenRule> patternRules = ImportPatternUCViewModel.Validate();
            if (patternRules != null && patternRules.Count > 0)
            {
                brokenRules.AddRange(patternRules);
            }

            if (brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Administration.Resources.Resource.Edit_ImportTemplate_ValidationProblemsMessage, brokenRules);
                // When validation fails the dialog stays open and focus returns to the name field.
                _iView.FocusOnName();
            }
            else
            {
                // The dialog closes with a true result only when both the template rules and the
                // pattern rules pass.
                OnRequestClose(true);
            }
        }

        /// <summary>
        /// Handles AddNode.
        /// </summary>
        private void OnAddNode()
        {
            if (AddingSetTypes)
            {
                DisplayImportPatternSetType setType = _iView.GetSetTypeSelection() as DisplayImportPatternSetType;
                if (setType != null && VerifyPosition(setType))
                {
                    // Bill-of-materials set types get a dedicated container node class; every
                    // other set type gets a plain ContainerNode.
                    if (MTMgmtImportMgrBC.IsBillOfMaterials(setType.Id))
                    {
                        ImportPatternUCViewModel.AddNodeToCurrentContainer(new MTMgmtImport.BillOfMaterialsContainerNode(setType.Id, setType.DefaultNodeName, true));
                    }
                    else
                    {
                        ImportPatternUCViewModel.AddNodeToCurrentContainer(new MTMgmtImport.ContainerNode(setType.Id, setType.DefaultNodeName, true));
                    }
                }
            }
            else
            {
                // Iterates the live selection; adding nodes here does not change the app category
                // list, so the enumeration stays valid.
                System.Collections.IList appCats = _iView.GetAppCatSelections();
                if (appCats != null)
                {
                    MTMgmtImportMgrBC mgrBC = ManagerBCMapper.Instance.GetManagerBC<MTMgmtImportMgrBC, MTMgmtImport.MgmtScheme>();
                    // Each selected category is checked on its own, so a refused one shows a
                    // warning and the rest are still added; three manual components refused would
                    // show three warnings.
                    foreach (DisplayImportPatternAppCat cat in appCats)
                    {
                        if (VerifyPosition(cat))
                        {
                            MTMgmtImport.ApplicationCategoryNode node = mgrBC.CreateApplicationCategoryNode(cat.Id, cat.Name);
                            ImportPatternUCViewModel.AddNodeToCurrentContainer(node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validate the (setType) position in the current hierachy of the import template.
        /// </summary>
        /// <param name="setType">The set type to verify.</param>
        private bool VerifyPosition(DisplayImportPatternSetType setType)
        {
            // A bill of materials is refused under any selected node that has a level among its
            // parents.
            if (MTMgmtImportMgrBC.IsBillOfMaterials(setType.Id) && MTMgmtUCVM.ImportPatternUCViewModel.HasLevelInParents(this._importPatternUCViewModel.SelectedNode))
            {
                MessageBoxEx.ShowWarningMessage(LormeNix.Administration.Resources.Resource.ImportPattern_BillOfMaterialsWarning, string.Empty, MessageBoxEx.MessageBoxExButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate the (cat) position in the current hierachy of the import template.
        /// </summary>
        /// <param name="cat">The manual component to verify.</param>
        private bool VerifyPosition(DisplayImportPatternAppCat cat)
        {
            // A manual component is refused under a level, by the same rule as a bill of
            // materials.
            if (MTMgmtImportMgrBC.IsManualComponent(cat.Id) && MTMgmtUCVM.ImportPatternUCViewModel.HasLevelInParents(this._importPatternUCViewModel.SelectedNode))
            {
                MessageBoxEx.ShowWarningMessage(LormeNix.Administration.Resources.Resource.ImportPattern_ManualTrussesWarning, string.Empty, MessageBoxEx.MessageBoxExButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles RemoveNode.
        /// </summary>
        private void OnRemoveNode()
        {
            ImportPatternUCViewModel.RemoveSelectedNode();
        }

        #endregion Methods
    }
}
