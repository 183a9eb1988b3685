/*
 * Lets an administrator set, for the current facility and one project category at a time, how the
 * project tree is ordered and shown across seven fixed groups, stored as XML in a
 * FacilityConfiguration's Attributes. RefreshTree rebuilds the groups from the selected category's
 * stored XML or the default XML and gives any empty group one default definition; it may then save
 * at once. When DoSave runs, CreateProjectTreeSettingsXml turns the groups back into XML. Tree
 * selection sets the selected group and definition, which the add, delete and move commands read.
 * A category switch reloads the stored configuration and rebuilds the tree without reloading the
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using Prism.Commands;
using Unity.Resolution;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public partial class FacilityProjectTreeViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
    {
        #region Instances and Variables

        private readonly IAdminController _controller;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly DelegateCommand _createNewProjectTreeDefinitionCommand;
        private readonly DelegateCommand _deleteProjectTreeDefinitionCommand;
        private readonly DelegateCommand _addNewProjectCategoryCommand;
        /// <summary>
        /// Route by which the tree's selection reaches the selected group and definition fields and
        /// refreshes the CanExecute state of every command.
        /// </summary>
        private readonly DelegateCommand<IProjectTreeDefinition> _treeGridViewSelectionChangedCommand;
        private readonly DelegateCommand<IProjectTreeDefinition> _moveUpItemCommand;
        private readonly DelegateCommand<IProjectTreeDefinition> _moveDownItemCommand;
        private readonly DelegateCommand<ConfigurationCategory> _selectedCategoryChangedCommand;

        /// <summary>
        /// Filled and cleared in place by RefreshTree, never replaced, so ProjectTreeGroups keeps
        /// exposing the same instance; after a rebuild it holds the seven groups in a fixed order,
        /// project group first.
        /// </summary>
        private readonly ObservableCollection<ProjectTreeDefinitionGroup> _projectTreeGroups = new ObservableCollection<ProjectTreeDefinitionGroup>();
        /// <summary>
        /// One entry per selection-list item of the project category type, each paired with this
        /// facility's stored configuration or an unsaved new one; cleared and refilled only when
        /// RefreshTree is asked to reload categories.
        /// </summary>
        private EntityCollection<ConfigurationCategory> _categories = new EntityCollection<ConfigurationCategory>();
        private ProjectTreeDefinitionGroup _selectedGroup;
        private ProjectTreeDefinition _selectedRelationshipProjectTreeDefinition;
        private ConfigurationCategory _selectedConfigurationCategory;
        /// <summary>
        /// Sort direction given to every definition created in this class; definitions read from
        /// XML take theirs from the SortDirection element.
        /// </summary>
        private const string DefaultSortDirection = "Ascending";
        /// <summary>
        /// Element names of one definition in the stored XML; CreateProjectTreeSettingsXml writes
        /// them and CreateExistingNodes reads them back, so renaming one stops configurations
        /// already stored from loading.
        /// </summary>
        private const string PropertyValueNodeName = "PropertyValue";
        private const string SelectedOrderNodeName = "SelectedOrder";
        private const string SortDirectionNodeName = "SortDirection";
        private const string DisplayNodeName = "Display";
        private const string BaseNodeName = "Configurations";

        private readonly SystemConfigurationService _systemConfigurationService;
        /// <summary>
        /// Built in the constructor while _projectTreeGroups is still empty, so it holds only an
        /// empty Configurations root; loading it yields no definitions and every group then
        /// receives its single default definition.
        /// </summary>
        private readonly string _defaultXmlString;
        /// <summary>
        /// _facilityConfiguration is the stored, or in-memory, configuration of the selected
        /// category; _facilityConfigurationClone is the copy that DoSave fills with XML and
        /// GetModel returns.
        /// </summary>
        private FacilityConfiguration _facilityConfiguration;
        private FacilityConfiguration _facilityConfigurationClone;
        private Facility _currentFacility;
        /// <summary>
        /// All configurations of the current facility, read again after a save in RefreshTree and
        /// on each category change so lookups by selection-list id see the latest data.
        /// </summary>
        private IList<FacilityConfiguration> _facilityConfigurations = new List<FacilityConfiguration>();
        private TreeListView _projectConfigurationTree;
        #endregion

        #region Properties

        public ICommand SelectedCategoryChangedCommand => _selectedCategoryChangedCommand;

        public ProjectTreeDefinition SelectedRelationshipProjectTree
        {
            get
            {
                return _selectedRelationshipProjectTreeDefinition;
            }
            set
            {
                // Assigning here does not refresh the delete command's CanExecute;
                // TreeGridViewSelectionChanged does that.
                SetObject(ref _selectedRelationshipProjectTreeDefinition, value, "SelectedRelationshipProjectTree");
            }
        }

        public ProjectTreeDefinitionGroup SelectedGroup
        {
            get
            {
                return _selectedGroup;
            }

            set
            {
                SetObject(ref _selectedGroup, value, "SelectedGroup");
            }
        }

        /// <summary>
        /// Shared by the create-definition and add-category commands: both need a group selected in
        /// the tree.
        /// </summary>
        private bool IsAddEnabled()
        {
            return _selectedGroup != null;
        }

        /// <summary>
        /// Delete needs both a definition and its group, since the group decides which list it is
        /// removed from.
        /// </summary>
        private bool IsDeleteEnabled()
        {
            return _selectedRelationshipProjectTreeDefinition != null && _selectedGroup != null;
        }

        public ICommand TreeGridViewSelectionChangedCommand => _treeGridViewSelectionChangedCommand;
        public ICommand CreateNewProjectTreeDefinitionCommand => _createNewProjectTreeDefinitionCommand;
        public ICommand DeleteProjectTreeDefinitionCommand => _deleteProjectTreeDefinitionCommand;
        public ICommand AddNewProjectCategoryCommand => _addNewProjectCategoryCommand;

        public AdminLockingInfo LockingInfo => _lockingInfo;
        public TreeListView ProjectConfigurationTree => _projectConfigurationTree;
        public ObservableCollection<ProjectTreeDefinitionGroup> ProjectTreeGroups => _projectTreeGroups;
        public ListCollectionView CategoriesView { get; private set; }
        public ICommand MoveDownItemCommand => _moveDownItemCommand;

        public ICommand MoveUpItemCommand => _moveUpItemCommand;

        /// <summary>
        /// Gets the Types that are used to queried for
        /// </summary>
        public Type[] EntityTypes => new[]
            {
                typeof (Facility),
                typeof (FacilityConfiguration),
                typeof (ApplicationSelectionListItem),
            };

        /// <summary>
        /// Gets a value indicating whether entities in submitted queries for
        /// the EntityTypes given on this interface.
        /// </summary>
        public bool InclusiveIndication => true;
        #endregion

        #region Methods and Events

        /// <summary>
        /// Expects the controller's current organization to be a Facility, since its Id is read at
        /// once to load that facility's configurations. The tree itself is not built here; Refresh,
        /// DiscardChanges or a category change build it.
        /// </summary>
        public FacilityProjectTreeViewModel(SystemConfigurationService systemConfigurationService, IAdminController controller, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _currentFacility = _controller.CurrentOrganization as Facility;

            _systemConfigurationService = systemConfigurationService;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.FacilityProjectTreeLockingId);

            _facilityConfigurations = ManagerBCMapper.Instance.GetManagerBC<FacilityConfigurationManagerBC, FacilityConfiguration>().GetFacilityConfigurationsByFacilityId(_currentFacility.Id).Cast<FacilityConfiguration>().ToList();
            // Runs before any group exists, so the default XML is only the empty root element.
            _defaultXmlString = CreateProjectTreeSettingsXml();

            _projectConfigurationTree = new TreeListView();

            _createNewProjectTreeDefinitionCommand = new DelegateCommand(CreateNewProjectTreeDefinition, IsAddEnabled);
            _deleteProjectTreeDefinitionCommand = new DelegateCommand(DeleteProjectTreeDefinition, IsDeleteEnabled);
            _addNewProjectCategoryCommand = new DelegateCommand(AddNewProjectCategory, IsAddEnabled);
            _selectedCategoryChangedCommand = new DelegateCommand<ConfigurationCategory>(SelectedCategoryChanged);
            _treeGridViewSelectionChangedCommand = new DelegateCommand<IProjectTreeDefinition>(TreeGridViewSelectionChanged);
            // The move commands take the clicked item as parameter; their CanExecute keeps
            // MoveItem from indexing past either end of the group.
            _moveUpItemCommand = new DelegateCommand<IProjectTreeDefinition>(x => MoveItem(x, true), x => CanMoveProjectConfigurationWithinGroup(x, true));
            _moveDownItemCommand = new DelegateCommand<IProjectTreeDefinition>(x => MoveItem(x, false), x => CanMoveProjectConfigurationWithinGroup(x, false));

            CategoriesView = (ListCollectionView)CollectionViewSource.GetDefaultView(_categories);
        }

        /// <summary>
        /// Looks the selected group up again by name among the current groups (Single throws if
        /// none or several match), widens every existing definition's order choices to cover the
        /// one about to be added, then appends a new definition for the group's default category
        /// with selected order 1.
        /// </summary>
        public void CreateNewProjectTreeDefinition()
        {
            var selectedGroup = _projectTreeGroups.Single(ptg => ptg.Name == _selectedGroup.Name);
            foreach (var projectTreeDefinition in selectedGroup.ProjectTreeDefinitions)
            {
                // Count + 1 leaves room for the new item: with two definitions the choices become
                // an empty entry followed by 1, 2 and 3.
                projectTreeDefinition.OrderSelections = Enumerable.Range(1, selectedGroup.ProjectTreeDefinitions.Count + 1).ToList().ConvertAll(x => x.ToString());
                projectTreeDefinition.OrderSelections.Insert(0, string.Empty);
            }

            // List order is one past the current count, so a third definition gets 3.
            selectedGroup.ProjectTreeDefinitions.Add(new ProjectTreeDefinition(selectedGroup.Id, selectedGroup.GetDefaultCategory(), "1", (selectedGroup.ProjectTreeDefinitions.Count + 1), DefaultSortDirection, true, _selectedGroup.TreeBusinessObjectType.ToString()));
            _moveUpItemCommand.RaiseCanExecuteChanged();
            _moveDownItemCommand.RaiseCanExecuteChanged();
            // Only marks the view model dirty; nothing is stored until a save.
            HasChanges = true;
        }

        /// <summary>
        /// The project categories are the items of their selection list: its editor opens at that
        /// list, and the categories are read again when it closes (a new one starts from the
        /// default tree).
        /// </summary>
        public void AddNewProjectCategory()
        {
            _systemConfigurationService.ShowSelectionListsDialog(ApplicationSelectionListCategoryType.ProjectExpandCollapseCategories);
            // Rebuilds with category reload, which also saves the current tree and picks up any
            // category added in the dialog.
            RefreshTree();
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// Rebuilds with category reload, so unsaved edits are dropped and the reloaded tree is
        /// saved straight away.
        /// </summary>
        public void Refresh()
        {
            RefreshTree();
        }
        public override void DiscardChanges()
        {
            // Discarding is done by rebuilding from the configurations last read, which again ends
            // in a save.
            RefreshTree();
        }
        /// <summary>
        /// With reloadCategoriesAndSave true the category list is rebuilt and a save always
        /// follows; with false, as after a category change, only the tree is rebuilt and a save
        /// happens only when some group had to receive a default definition.
        /// </summary>
        private void RefreshTree(bool reloadCategoriesAndSave = true)
        {
            _projectTreeGroups.Clear();

            if (reloadCategoriesAndSave)
            {
                _categories.Clear();
            }
            // The seven groups get fresh Guids on every rebuild, so their definitions carry new
            // parent ids and a definition selected before the rebuild no longer matches any group
            // by id. Only the project group is built with true as its fifth argument.
            var projectGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_ProjectGroupName, string.Empty, 1,
                                                         true, treeBusinessObjectType: TreeBusinessObjectType.ProjectInformationUpdatePanel);

            var otGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_OtGroupName, string.Empty, 1,
                                                         false, treeBusinessObjectType: TreeBusinessObjectType.OperationTechInformationUpdatePanel);

            var structureGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_StructureGroupName, string.Empty, 1,
                                                         false, treeBusinessObjectType: TreeBusinessObjectType.StructureInformationUpdatePanel);

            var deliveryGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_DeliveryGroupName, string.Empty, 1,
                                                     false, treeBusinessObjectType: TreeBusinessObjectType.DeliveryInformationUpdatePanel);

            var productionGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_ProductionGroupName, string.Empty, 1,
                                                     false, treeBusinessObjectType: TreeBusinessObjectType.ProductionInformationUpdatePanel);


            var invoiceGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_InvoiceGroupName, string.Empty, 1,
                                                         false, treeBusinessObjectType: TreeBusinessObjectType.InvoiceInformationUpdatePanel);


            var supplierGroup = new ProjectTreeDefinitionGroup(Guid.NewGuid(), Resource.Facility_FacilityConfiguration_SupplierGroupName, string.Empty, 1,
                                                         false, treeBusinessObjectType: TreeBusinessObjectType.SupplierInformationUpdatePanel);

            XmlDocument doc = new XmlDocument();

            // XML is read only when the facility already has stored configurations; otherwise
            // every group stays empty and takes its default below, and the categories are filled
            // after the save.
            if (_facilityConfigurations.Any() && _facilityConfigurations.Any(fc => fc.FacilitiesId == _currentFacility.Id))
            {
                if (reloadCategoriesAndSave)
                {
                    foreach (ApplicationSelectionListItem item in _systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.ProjectExpandCollapseCategories))
                    {
                        if (_facilityConfigurations.Any(fc => fc.FacilitiesId == _currentFacility.Id && fc.ApplicationSelectionListsId == item.Id))
                        {
                            // Single allows at most one stored configuration per facility and
                            // selection-list item; two would make it throw.
                            _categories.Add(new ConfigurationCategory(item, _facilityConfigurations.Single(fc => fc.FacilitiesId == _currentFacility.Id && fc.ApplicationSelectionListsId == item.Id)));
                        }
                        else
                        {
                            // Items without a stored configuration get an unsaved one holding the
                            // default XML.
                            _categories.Add(new ConfigurationCategory(item, new FacilityConfiguration(Guid.NewGuid(), _currentFacility.Id, item.Id, _defaultXmlString)));
                        }
                    }
                }

                // The selected category's stored XML is used when one exists; with no category
                // selected yet, or none stored for it, the default XML is loaded.
                if (_selectedConfigurationCategory != null && _facilityConfigurations.Any(fc => fc.ApplicationSelectionListsId == _selectedConfigurationCategory.ReferencedConfiguration.ApplicationSelectionListsId))
                {
                    doc.LoadXml(_facilityConfigurations.Where(fc => fc.FacilitiesId == _currentFacility.Id && fc.ApplicationSelectionListsId == _selectedConfigurationCategory.ReferencedConfiguration.ApplicationSelectionListsId).First().Attributes);
                }
                else
                {
                    doc.LoadXml(_defaultXmlString);
                }

                // The outer loop walks the document's root, the Configurations element, and the
                // inner one its group elements; a group element is matched by its
                // TreeBusinessObjectType name, and elements with any other name are ignored.
                foreach (XmlNode batchRunNode in doc.ChildNodes)
                {
                    foreach (XmlNode groupNode in batchRunNode.ChildNodes)
                    {
                        if (groupNode.Name == TreeBusinessObjectType.ProjectInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(projectGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.OperationTechInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(otGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.StructureInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(structureGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.DeliveryInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(deliveryGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.ProductionInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(productionGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.InvoiceInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(invoiceGroup, groupNode);
                        }
                        else if (groupNode.Name == TreeBusinessObjectType.SupplierInformationUpdatePanel.ToString())
                        {
                            CreateExistingNodes(supplierGroup, groupNode);
                        }
                    }
                }
            }

            // anyNew records whether any group had to be given a default definition, which forces
            // a save even when categories are not reloaded. The groups are appended in this fixed
            // order whether or not they were filled from XML.
            bool anyNew = false;
            if (!projectGroup.ProjectTreeDefinitions.Any())
            {
                // A default definition uses the group's default category, selected order 1 and
                // list order 1.
                var newProjectTreeDefinition = new ProjectTreeDefinition(projectGroup.Id, projectGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.ProjectInformationUpdatePanel.ToString());
                projectGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(projectGroup);
            if (!otGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(otGroup.Id, otGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.OperationTechInformationUpdatePanel.ToString());
                otGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(otGroup);

            if (!structureGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(structureGroup.Id, structureGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.StructureInformationUpdatePanel.ToString());
                structureGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(structureGroup);
            if (!deliveryGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(deliveryGroup.Id, deliveryGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.DeliveryInformationUpdatePanel.ToString());
                deliveryGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(deliveryGroup);
            if (!productionGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(productionGroup.Id, productionGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.ProductionInformationUpdatePanel.ToString());
                productionGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(productionGroup);

            if (!invoiceGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(invoiceGroup.Id, invoiceGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.InvoiceInformationUpdatePanel.ToString());
                invoiceGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(invoiceGroup);

            if (!supplierGroup.ProjectTreeDefinitions.Any())
            {
                var newProjectTreeDefinition = new ProjectTreeDefinition(supplierGroup.Id, supplierGroup.GetDefaultCategory(), "1", 1, DefaultSortDirection, true, TreeBusinessObjectType.SupplierInformationUpdatePanel.ToString());
                supplierGroup.ProjectTreeDefinitions.Add(newProjectTreeDefinition);
                anyNew = true;
            }
            _projectTreeGroups.Add(supplierGroup);

            // DoSave runs before the configurations are read again, so the re-read list includes
            // what it stored.
            if (reloadCategoriesAndSave || anyNew)
            {
                DoSave();
                _facilityConfigurations = ManagerBCMapper.Instance.GetManagerBC<FacilityConfigurationManagerBC, FacilityConfiguration>().GetFacilityConfigurationsByFacilityId(_currentFacility.Id).Cast<FacilityConfiguration>().ToList();

                if (reloadCategoriesAndSave)
                {
                    // Categories are still empty here when the facility had no stored
                    // configuration before the save; they are then built with XML made from the
                    // tree just filled, not from the default string.
                    if (!_categories.Any())
                    {
                        foreach (ApplicationSelectionListItem item in _systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.ProjectExpandCollapseCategories))
                        {
                            if (_facilityConfigurations.Any(fc => fc.FacilitiesId == _currentFacility.Id && fc.ApplicationSelectionListsId == item.Id))
                            {
                                _categories.Add(new ConfigurationCategory(item, _facilityConfigurations.Single(fc => fc.FacilitiesId == _currentFacility.Id && fc.ApplicationSelectionListsId == item.Id)));
                            }
                            else
                            {
                                _categories.Add(new ConfigurationCategory(item, new FacilityConfiguration(Guid.NewGuid(), _currentFacility.Id, item.Id, CreateProjectTreeSettingsXml())));
                            }
                        }
                    }

                    // The first category becomes current, and the clone is taken from it only if
                    // none exists yet; First throws when the selection list has no category items.
                    CategoriesView = (ListCollectionView)CollectionViewSource.GetDefaultView(_categories);
                    CategoriesView.MoveCurrentToFirst();
                    if (_facilityConfigurationClone == null)
                    {
                        _facilityConfigurationClone = _categories.First().ReferencedConfiguration;
                    }
                }
            }
        }

        /// <summary>
        /// Each child element of a group element becomes one definition, read from its
        /// PropertyValue, SelectedOrder, SortDirection and Display children. A missing child makes
        /// the element indexer return null and the read throw, and Display must parse as a boolean
        /// such as True or False, else Convert throws.
        /// </summary>
        private void CreateExistingNodes(ProjectTreeDefinitionGroup definitionGroup, XmlNode groupNode)
        {
            foreach (var node in groupNode.ChildNodes)
            {
                var projectTreeDefinition = new ProjectTreeDefinition(definitionGroup.Id, ((XmlNode)node)[PropertyValueNodeName].InnerText, ((XmlNode)node)[SelectedOrderNodeName].InnerText, groupNode.ChildNodes.Count, ((XmlNode)node)[SortDirectionNodeName].InnerText, Convert.ToBoolean(((XmlNode)node)[DisplayNodeName].InnerText), groupNode.Name);
                definitionGroup.ProjectTreeDefinitions.Add(projectTreeDefinition);
            }
        }

        private void MoveItem(IProjectTreeDefinition trackingDefinition, bool moveUp)
        {
            // Items that are not a ProjectTreeDefinition, such as a group, are ignored; after a
            // move both move commands are re-evaluated because the item's neighbours changed.
            if (trackingDefinition is ProjectTreeDefinition projectTreeDefinition)
            {
                MoveProjectConfigurationWithinGroup(projectTreeDefinition, moveUp);
                _moveUpItemCommand.RaiseCanExecuteChanged();
                _moveDownItemCommand.RaiseCanExecuteChanged();
                HasChanges = true;
            }
        }

        /// <summary>
        /// A null selection is ignored. Otherwise the stored configuration is fetched by id, the
        /// facility's configurations are re-read and the tree is rebuilt without reloading
        /// categories.
        /// </summary>
        private void SelectedCategoryChanged(ConfigurationCategory selectedConfigurationCategory)
        {
            if (selectedConfigurationCategory != null)
            {
                // With unsaved changes, a true result from CancelChanges puts the view's current
                // item back on the previous category and nothing is reloaded.
                if (HasChanges && CancelChanges())
                {
                    CategoriesView.MoveCurrentTo(_selectedConfigurationCategory);
                    return;
                }

                _selectedConfigurationCategory = selectedConfigurationCategory;

                var doBc = ManagerBCMapper.Instance.GetManagerBC<FacilityConfigurationManagerBC, FacilityConfiguration>();
                _facilityConfiguration = doBc.Get(_selectedConfigurationCategory.ReferencedConfiguration.FacilityConfigurationId);

                // A category whose configuration was never stored falls back to the unsaved one
                // made in RefreshTree.
                if (_facilityConfiguration == null)
                {
                    _facilityConfiguration = _selectedConfigurationCategory.ReferencedConfiguration;
                }

                // The clone is replaced only once RefreshTree has set one, so the first category
                // change cannot create it.
                if (_facilityConfigurationClone != null)
                {
                    _facilityConfigurationClone = (FacilityConfiguration)_facilityConfiguration.Clone();
                }
                _facilityConfigurations = doBc.GetFacilityConfigurationsByFacilityId(_currentFacility.Id).Cast<FacilityConfiguration>().ToList();

                RefreshTree(false);
            }
        }

        /// <summary>
        /// Swaps ListOrder with the neighbour and then moves the item, so order values and
        /// positions stay in step: A, B, C with orders 1, 2, 3, moving B up, gives B(1), A(2),
        /// C(3). Works on _selectedGroup and has no bounds check of its own;
        /// CanMoveProjectConfigurationWithinGroup guards the indices.
        /// </summary>
        private void MoveProjectConfigurationWithinGroup(ProjectTreeDefinition trackingPointToMove, bool moveUp)
        {
            int selectedIndex = _selectedGroup.ProjectTreeDefinitions.IndexOf(trackingPointToMove);
            int newIndex = moveUp ? selectedIndex - 1 : selectedIndex + 1;
            byte tmpInt = _selectedGroup.ProjectTreeDefinitions[newIndex].ListOrder;
            _selectedGroup.ProjectTreeDefinitions[newIndex].ListOrder = trackingPointToMove.ListOrder;
            trackingPointToMove.ListOrder = tmpInt;
            _selectedGroup.ProjectTreeDefinitions.Move(selectedIndex, newIndex);
        }

        /// <summary>
        /// True only for a ProjectTreeDefinition found in the selected group that has a neighbour
        /// in the asked direction: index above 0 to move up, below Count - 1 to move down. With
        /// three items, the first can only move down and the last only up.
        /// </summary>
        private bool CanMoveProjectConfigurationWithinGroup(IProjectTreeDefinition configurationNodeToMove, bool moveUp)
        {
            bool returnBool = false;
            if (_selectedGroup != null && configurationNodeToMove is ProjectTreeDefinition)
            {
                int currentIndex = _selectedGroup.ProjectTreeDefinitions.IndexOf((ProjectTreeDefinition)configurationNodeToMove);
                if (currentIndex >= 0)
                {
                    if (moveUp && currentIndex > 0)
                    {
                        returnBool = true;
                    }
                    else if (!moveUp && currentIndex < _selectedGroup.ProjectTreeDefinitions.Count - 1)
                    {
                        returnBool = true;
                    }
                }
            }

            return returnBool;
        }

        private void DeleteProjectTreeDefinition()
        {
            // The group is matched by its TreeBusinessObjectType name, not by reference or id.
            var ptg = _projectTreeGroups.First(g => g.TreeBusinessObjectType.ToString() == _selectedGroup.TreeBusinessObjectType.ToString());
            ptg.ProjectTreeDefinitions.Remove(_selectedRelationshipProjectTreeDefinition);

            foreach (var definition in ptg.ProjectTreeDefinitions)
            {
                // Choices are rebuilt for the smaller count: three definitions less one leaves an
                // empty entry, 1 and 2.
                definition.OrderSelections = Enumerable.Range(1, ptg.ProjectTreeDefinitions.Count).ToList().ConvertAll(x => x.ToString());
                definition.OrderSelections.Insert(0, string.Empty);
            }

            _moveUpItemCommand.RaiseCanExecuteChanged();
            _moveDownItemCommand.RaiseCanExecuteChanged();
            HasChanges = true;
        }

        /// <summary>
        /// Selecting a group clears the definition; selecting a definition finds its group by
        /// ParentsId among the current groups, giving null if none matches. The fields are assigned
        /// directly, bypassing the property setters, and all five commands are then re-evaluated.
        /// </summary>
        private void TreeGridViewSelectionChanged(IProjectTreeDefinition selectedDefinition)
        {
            if (selectedDefinition is ProjectTreeDefinitionGroup)
            {
                _selectedGroup = selectedDefinition as ProjectTreeDefinitionGroup;
                _selectedRelationshipProjectTreeDefinition = null;
            }
            else if (selectedDefinition is ProjectTreeDefinition)
            {
                _selectedRelationshipProjectTreeDefinition = selectedDefinition as ProjectTreeDefinition;

                _selectedGroup = _projectTreeGroups.FirstOrDefault(ptg => ptg.Id == _selectedRelationshipProjectTreeDefinition.ParentsId);
            }

            _moveUpItemCommand.RaiseCanExecuteChanged();
            _moveDownItemCommand.RaiseCanExecuteChanged();
            _deleteProjectTreeDefinitionCommand.RaiseCanExecuteChanged();
            _addNewProjectCategoryCommand.RaiseCanExecuteChanged();
            _createNewProjectTreeDefinitionCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Writes a Configurations root, one element per group named by its TreeBusinessObjectType,
        /// and inside each one element per definition named by its Name, holding PropertyValue,
        /// SelectedOrder, SortDirection and Display. With no groups only the empty root is
        /// produced.
        /// </summary>
        private string CreateProjectTreeSettingsXml()
        {
            XElement baseNode = new XElement(BaseNodeName);

            foreach (var ptg in _projectTreeGroups)
            {
                XElement batchRunNode = new XElement(ptg.TreeBusinessObjectType.ToString());

                foreach (var nodeItem in ptg.ProjectTreeDefinitions)
                {
                    XElement item = new XElement(nodeItem.Name);

                    item.Add(new XElement(PropertyValueNodeName, nodeItem.SelectedPropertyValue));
                    item.Add(new XElement(SelectedOrderNodeName, nodeItem.SelectedOrder));
                    item.Add(new XElement(SortDirectionNodeName, nodeItem.SelectedSortDirection));
                    item.Add(new XElement(DisplayNodeName, nodeItem.Display));

                    batchRunNode.Add(item);
                }

                baseNode.Add(batchRunNode);
            }

            return baseNode.ToString();
        }
        #endregion


        protected override object GetModel()
        {
            // The clone, not _facilityConfiguration, is the model returned to the base class.
            return _facilityConfigurationClone;
        }

        /// <summary>
        /// Actual deletion
        /// </summary>
        /// <returns>ResultInfo containing status of the deletion</returns>
        protected override ResultInfo DoDelete()
        {
            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// Additional actions performed after delete.
        /// </summary>
        /// <param name="resultInfo">ResultInfo containing status of the delete</param>
        protected override void PostDelete(ResultInfo resultInfo)
        {
        }

        /// <summary>
        /// Additional actions performed after save.
        /// </summary>
        /// <param name="resultInfo">ResultInfo containing status of the save</param>
        protected override void PostSave(ResultInfo resultInfo)
        {
            base.PostSave(resultInfo);
        }

        /// <summary>
        /// Actual Save
        /// </summary>
        protected override ResultInfo DoSave()
        {
            // The clone gets the current tree's XML and the selected category's IsActive flag
            // before the base save.
            if (_facilityConfigurationClone != null)
            {
                _facilityConfigurationClone.Attributes = CreateProjectTreeSettingsXml();
                _facilityConfigurationClone.IsActive = _selectedConfigurationCategory.IsActive;
            }

            // A clone missing from the FacilityConfiguration cache is saved as new; every other
            // case, including no clone at all, is saved in Edit mode.
            if (_facilityConfigurationClone != null && EntityCacheFactory.Instance.GetCache<FacilityConfiguration>().GetValue(_facilityConfigurationClone.Id) == null)
            {
                Mode = Mode.AddNew;
            }
            else
            {
                Mode = Mode.Edit;
            }

            // HasChanges is cleared before base.DoSave runs, whatever result that returns.
            HasChanges = false;
            return base.DoSave();
        }

        /// <summary>
        /// validate
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> dependencyBrokenRules = new List<BrokenRule>();

            foreach (var ptg in _projectTreeGroups)
            {
                // Each group whose SelectedPropertyValue values are not all distinct adds one
                // broken rule: values A, B, A give 2 distinct of 3 and fail, and two such groups
                // add two rules.
                if (ptg.ProjectTreeDefinitions.Select(d => d.SelectedPropertyValue).Distinct().Count() != ptg.ProjectTreeDefinitions.Count)
                {
                    dependencyBrokenRules.Add(new BrokenRule(Resource.Facility_ProjectTreeConfigurationHasDuplicate, null));
                }
            }

            // Rules found here come before those of the base validation.
            return dependencyBrokenRules.Concat(base.Validate()).ToList();
        }
    }
}
