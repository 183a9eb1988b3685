/*
 * Backs an editing view for a schedulable group (structure or project production and delivery
 * groups, and banding packs), loading its option lists once in the constructor and writing user
 * choices back into the group entity. For structure groups the constructor first resolves the
 * owning structure and container project group. It then builds a sorted work-station view for
 * production groups and asks AssociatesProvider for labor cost and cutting schemes, placing each
 * view on the id the group already stores. A DataChangedEvent subscription, filtered to the
 * embedded scheduling grid, marks the view model dirty, and Cleanup must run to drop it and clean
 * up the grid. Two commands copy the structure's labor cost scheme into the group and react to a
 * new work-station choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Groups
{
    public abstract class SchedulableGroupViewModel : GroupViewModel, ICleanupable
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly OrderTransaction _orderTransaction;
        /// <summary>
        /// Set only for structure delivery and production groups; null for every other group type.
        /// </summary>
        private readonly Structure _structure;
        private readonly IProjectsController _controller;
        private readonly SchedulingDetailsGridUCViewModel _schedulingDetailsGridUCViewModel;
        private readonly DelegateCommand _inheritLaborCostSchemeCommand;
        private readonly DelegateCommand<IdValuePair> _workStationSelectionChangedCommand;
        private readonly Prism.Events.SubscriptionToken _tokenSchedulingDetailsChangeEvent;
        /// <summary>
        /// Project group that contains a structure group; left null for other group types, and also
        /// when no container is found.
        /// </summary>
        private readonly ProjectGroup _projectGroup;
        private readonly Facility _facility;
        /// <summary>
        /// Category list items for structure groups, led by a blank entry with an empty id; null
        /// for other group types.
        /// </summary>
        private readonly IEnumerable<ApplicationSelectionListItem> _selectionListItems;
        private bool _isLaborCostSchemeInherited;
        private ListCollectionView _laborCostSchemes;
        private bool _isStructureProdGroupAssignedToProjectProdGroup;
        private bool _enableCuttingSchemeSelection;
        private ListCollectionView _workStations;
        private readonly bool _hasSortProvider;
        private string _workStationNameString;
        private ICollectionView _cuttingSchemes;
        /// <summary>
        /// Backing list for the LaborCostSchemes view, filled once by InitializeAssociates.
        /// </summary>
        private readonly List<IdValuePair> _laborCostSchemesIdValuePairs = new List<IdValuePair>();
        /// <summary>
        /// Backing list for the CuttingSchemes view; the nullable id lets the leading blank entry
        /// carry null, which stands for no cutting scheme.
        /// </summary>
        private readonly List<Tuple<Guid?, string>> _cuttingSchemesIdValuePairs = new List<Tuple<Guid?, string>>();

        #endregion

        #region Constructor

        public SchedulableGroupViewModel(IProjectsController controller, IStructureService structureService, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, IProjectsDialogService projectsDialogService, NewService newService, SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel, string availableGroupsHeader, string assignedGroupsHeader, UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService, AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger)
            : base(controller, structureService, eventAggregator, commonDialogService, projectsDialogService, newService, availableGroupsHeader, assignedGroupsHeader, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;

            _schedulingDetailsGridUCViewModel = schedulingDetailsGridUCViewModel;
            // The filter passes only events raised in this controller's shell whose sender is this
            // instance's scheduling grid, so changes in other grids or shells do not mark this
            // group dirty; Cleanup removes the subscription through the stored token.
            _tokenSchedulingDetailsChangeEvent = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged, ThreadOption.UIThread, false, args => args.ShellId == controller.ShellId && ReferenceEquals(_schedulingDetailsGridUCViewModel, args.Sender));

            _workStationSelectionChangedCommand = new DelegateCommand<IdValuePair>(WorkStationSelectionChanged);
            _orderTransaction = _controller.ClonedCurrentOrderTransaction;
            _hasSortProvider = ProductionService.HasProductionSortProvider();
            _facility = _controller.CachedCurrentProject.Facility;

            // Only structure groups need the structure entity, the category list and the inherit
            // command, so those three are built here and stay null otherwise.
            if (Group.GroupType == GroupType.StructureDeliveryGroup || Group.GroupType == GroupType.StructureProductionGroup)
            {
                _structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(Group.GroupContainerId, Group.GroupContainerDbId);
                // The blank item with Guid.Empty is placed before the stored categories so the
                // list offers an empty choice; production groups read the production category and
                // delivery groups the delivery category.
                _selectionListItems = new List<ApplicationSelectionListItem>
                                        {
                                            new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty)
                                        }
                                    .Concat(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(Group.GroupType == GroupType.StructureProductionGroup ? ApplicationSelectionListCategoryType.StructureProdCategory : ApplicationSelectionListCategoryType.StructureDlvyCategory, false))
                                    .ToList();

                var structureGroup = (StructureGroup)Group;
                _projectGroup = GroupManagerBC.GetContainerProjectGroup(structureGroup);
                _inheritLaborCostSchemeCommand = new DelegateCommand(OnInheritLaborCostScheme);
                InitializeWorkStations();

                if (Group.GroupType == GroupType.StructureDeliveryGroup)
                {
                    // A shallow-loaded delivery structure has its job site information filled in
                    // on the spot, so the delivery view can show it.
                    if (_structure != null && _structure.ShallowLoaded)
                    {
                        ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().RealizeJobSiteInfo(_structure);
                    }
                }
            }
            else
            {
                // Project production groups still need the work-station list, even though they
                // have no structure, category list or inherit command.
                if (Group.GroupType == GroupType.ProjectProductionGroup)
                {
                    InitializeWorkStations();
                }
            }

            // Runs after InitializeWorkStations because the associate query for structure
            // production groups reads _structure, and the project-group check reads _projectGroup,
            // both set above.
            InitializeAssociates();
            _schedulingDetailsGridUCViewModel.UpdateSchedulingUnitWrappers();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Display name of the group's stored work station, filled by InitializeWorkStations; stays
        /// null when the group has no station or no lookup finds its id.
        /// </summary>
        public string WorkStationNameString 
        {
            get { return _workStationNameString; }
            private set { Set(ref _workStationNameString, value); }
        }

        public SchedulingDetailsGridUCViewModel SchedulingDetailsGridUCViewModel
        {
            get { return _schedulingDetailsGridUCViewModel; }
        }

        public ProjectGroup ProjectGroup
        {
            get { return _projectGroup; }
        }

        public bool IsBandingPackView
        {
            get { return Group.GroupType == GroupType.BandingPack; }
        }

        public bool IsStructureProductionView
        {
            get { return Group.GroupType == GroupType.StructureProductionGroup; }
        }

        public bool IsStructureProductionViewAndProjectGroupsVisible
        {
            // True only for structure production groups when the controller has project groups
            // switched on.
            get { return Group.GroupType == GroupType.StructureProductionGroup && _controller.UseProjectGroups; }
        }

        public bool IsStructureDeliveryGroupView
        {
            get { return Group.GroupType == GroupType.StructureDeliveryGroup; }
        }

        public bool IsStructureDeliveryOrProductionGroupView
        {
            get { return Group.GroupType == GroupType.StructureDeliveryGroup || Group.GroupType == GroupType.StructureProductionGroup; }
        }

        public bool IsLaborCostSchemeInherited
        {
            get { return _isLaborCostSchemeInherited; }
            set { Set(ref _isLaborCostSchemeInherited, value); }
        }

        public bool EnableCuttingSchemeSelection
        {
            get { return _enableCuttingSchemeSelection; }
            set { Set(ref _enableCuttingSchemeSelection, value); }
        }

        public IEnumerable<ApplicationSelectionListItem> SelectionListItems
        {
            get { return _selectionListItems; }
        }

        public ListCollectionView LaborCostSchemes
        {
            get { return _laborCostSchemes; }
            set { SetObject(ref _laborCostSchemes, value); }
        }

        /// <summary>
        /// Null for groups other than structure and project production groups, since only those
        /// build the view.
        /// </summary>
        public ListCollectionView WorkStations
        {
            get { return _workStations; }
        }

        /// <summary>
        /// The setter stores the view without raising a change notification, so it is meant to be
        /// assigned while the constructor runs.
        /// </summary>
        public ICollectionView CuttingSchemes
        {
            get { return _cuttingSchemes; }
            private set { _cuttingSchemes = value; }
        }

        /// <summary>
        /// Null unless the group is a structure delivery or production group.
        /// </summary>
        public ICommand InheritLaborCostSchemeCommand
        {
            get { return _inheritLaborCostSchemeCommand; }
        }

        public ICommand WorkStationSelectionChangedCommand
        {
            get { return _workStationSelectionChangedCommand; }
        }

        public bool HasSortProvider
        {
            get { return _hasSortProvider; }
        }

        #endregion

        #region ICleanupable members

        /// <summary>
        /// The base class is cleaned up first, then the grid subscription is removed, and last the
        /// grid view model is cleaned up.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_tokenSchedulingDetailsChangeEvent);
            _schedulingDetailsGridUCViewModel.Cleanup();
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Builds the work-station view and resolves the name of the stored station for production
        /// groups; other group types leave both untouched.
        /// </summary>
        private void InitializeWorkStations()
        {
            if (Group.GroupType == GroupType.StructureProductionGroup || Group.GroupType == GroupType.ProjectProductionGroup)
            {
                var workStationManager = ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, FacilityWorkStation>();
                var productionGroup = Group as IProductionDetail;
                // The first query, with only the first flag set, supplies the choices shown in the
                // WorkStations view.
                IEnumerable<IdValuePair> workStations = workStationManager.GetFacilityWorkStationIdAndNames(_facility.Id, true, false, false, false, false);

                _workStations = new ListCollectionView(workStations.ToList());
                // Sorting by Value orders the choices by name, so MoveCurrentToFirst below selects
                // the alphabetically first station.
                _workStations.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));

                if (!productionGroup.WorkStationsId.HasValue)
                {
                    // When the group has no stored station, the first sorted entry becomes current
                    // and no name is resolved.
                    _workStations.MoveCurrentToFirst();
                    return;
                }
                else
                {
                    IdValuePair itemWorkstation = workStations.FirstOrDefault(idPair => idPair.Id == productionGroup.WorkStationsId.Value);
                    if (itemWorkstation != null)
                    {
                        WorkStationNameString = itemWorkstation.Value;
                    }
                    else
                    {
                        // When the stored id is missing from the displayed list, the query runs
                        // again with the next three flags also set, and only the name is taken
                        // from that result; the WorkStations view keeps the first list.
                        workStations = workStationManager.GetFacilityWorkStationIdAndNames(_facility.Id, true, true, true, true, false);
                        itemWorkstation = workStations.FirstOrDefault(idPair => idPair.Id == productionGroup.WorkStationsId.Value);
                        if (itemWorkstation != null)
                        {
                            WorkStationNameString = itemWorkstation.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches labor cost and cutting schemes in one AssociatesProvider call, builds both views
        /// and places each on the value the group already stores.
        /// </summary>
        private void InitializeAssociates()
        {
            var itemTypes = new[] { typeof(LaborCostScheme), typeof(CuttingScheme) };

            // The parameter tells the provider which group type and facility to fetch schemes for;
            // it comes back null for group types the method does not list.
            var supplyAssociatesParameter = GetSupplyAssociatesParameter();

            var associatedItems = AssociatesProvider.GetAssociates(itemTypes, supplyAssociatesParameter);

            foreach (var pair in associatedItems)
            {
                if (pair.Key == typeof(LaborCostScheme))
                {
                    var laborCostSchemesIdValuePairs = pair.Value as IEnumerable<IdValuePair>;
                    _laborCostSchemesIdValuePairs.AddRange(laborCostSchemesIdValuePairs);                    
                    // The view is assigned through the property so that SetObject raises a change
                    // notification for the new collection.
                    LaborCostSchemes = new ListCollectionView(_laborCostSchemesIdValuePairs);

                    var productionGroup = Group as IProductionDetail;
                    if (productionGroup != null)
                    {
                        if (Group.GroupType == GroupType.StructureProductionGroup)
                        {
                            if (productionGroup.LaborCostSchemesId.HasValue)
                            {
                                // Written to the field rather than the property, so no change
                                // notification is raised here; it is true only when the group's
                                // scheme matches the structure's.
                                _isLaborCostSchemeInherited = _structure.LaborCostSchemeId == productionGroup.LaborCostSchemesId;
                            }                            

                            // Each time the current labor cost scheme changes, the inherited flag
                            // is worked out again by comparing the group's stored scheme id with
                            // the structure's.
                            _laborCostSchemes.CurrentChanged += 
                                (obj, sender) => IsLaborCostSchemeInherited = productionGroup.LaborCostSchemesId == _structure.LaborCostSchemeId;
                        }

                        // When no pair matches the stored id, for example when the group has no
                        // scheme, MoveCurrentTo receives null and the view is left with no current
                        // item.
                        IdValuePair selectedLaborCostScheme =
                                _laborCostSchemesIdValuePairs.FirstOrDefault(lcs => lcs.Id == productionGroup.LaborCostSchemesId);

                        _laborCostSchemes.MoveCurrentTo(selectedLaborCostScheme);
                    }
                }
                else if (pair.Key == typeof(CuttingScheme))
                {
                    IEnumerable<IdValuePair> cuttingSchemes = pair.Value as IEnumerable<IdValuePair>;
                    // The leading entry with a null id gives the list an empty choice and matches
                    // groups whose CuttingSortsId is null.
                    _cuttingSchemesIdValuePairs.Add(new Tuple<Guid?, string>(null, string.Empty));

                    foreach (var item in cuttingSchemes)
                    {
                       _cuttingSchemesIdValuePairs.Add(new Tuple<Guid?, string>(item.Id, item.Value));
                    }
                    

                    CuttingSchemes = new ListCollectionView(_cuttingSchemesIdValuePairs);

                    var productionGroup = Group as IProductionDetail;
                    if (Group.GroupType == GroupType.StructureProductionGroup || Group.GroupType == GroupType.ProjectProductionGroup)
                    {
                        var noCuttingSchemes = false;
                        noCuttingSchemes = _cuttingSchemesIdValuePairs.Count <= 0;

                        // A structure production group whose container project group was found in
                        // the constructor counts as assigned to a project production group.
                        if (Group.GroupType == GroupType.StructureProductionGroup && _projectGroup != null)
                        {

                            _isStructureProdGroupAssignedToProjectProdGroup = true;
                        }

                        // Selection is enabled when the list counts as empty or when the structure
                        // group sits inside a project production group.
                        _enableCuttingSchemeSelection = noCuttingSchemes || _isStructureProdGroupAssignedToProjectProdGroup ? true : false ;
                        
                        // Null equals null for Guid?, so a group with CuttingSortsId null lands on
                        // the blank entry at index 0; for example, a stored id that is in the list
                        // selects that entry instead.
                        Tuple<Guid?, string> selectedCuttingScheme = _cuttingSchemesIdValuePairs.FirstOrDefault(cs => cs.Item1 == productionGroup.CuttingSortsId);
                        _cuttingSchemes.MoveCurrentTo(selectedCuttingScheme);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the provider parameter for the current group type, with OwnerType set to the
        /// matching entity type and the facility scope set for the business level.
        /// </summary>
        private ISupplyAssociatesParameter GetSupplyAssociatesParameter()
        {
            ISupplyAssociatesParameter associatesParameter = null;

            if (Group.GroupType == GroupType.ProjectProductionGroup)
            {
                var groupAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.GroupAssociatesParameter();
                groupAssociatesParameter.OwnerType = typeof(ProjectProductionGroup);
                groupAssociatesParameter.BusinessLevelParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                {
                    FacilityId = _facility.Id
                };

                associatesParameter = groupAssociatesParameter;
            }
            else if (IsStructureProductionView)
            {
                // For structure production groups the facility is the structure's manufacturing
                // facility; when the structure is null, an empty business-level parameter is kept
                // instead.
                var businessLevelAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter();
                if (_structure != null)
                {
                    businessLevelAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                    {
                        FacilityId = _structure.ManufacturingFacilityId
                    };
                }

                var groupAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.GroupAssociatesParameter();
                groupAssociatesParameter.OwnerType = typeof(StructureProductionGroup);
                groupAssociatesParameter.BusinessLevelParameter = businessLevelAssociatesParameter;

                associatesParameter = groupAssociatesParameter;
            }
            else if (IsBandingPackView)
            {
                var groupAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.GroupAssociatesParameter();
                groupAssociatesParameter.OwnerType = typeof(BandingPack);
                groupAssociatesParameter.BusinessLevelParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                {
                    FacilityId = _facility.Id
                };

                associatesParameter = groupAssociatesParameter;
            }
            else if (Group.GroupType == GroupType.ProjectDeliveryGroup)
            {
                var groupAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.GroupAssociatesParameter();
                groupAssociatesParameter.OwnerType = typeof(ProjectDeliveryGroup);
                groupAssociatesParameter.BusinessLevelParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                {
                    FacilityId = _facility.Id
                };

                associatesParameter = groupAssociatesParameter;
            }
            else if (IsStructureDeliveryGroupView)
            {
                var groupAssociatesParameter = new Management.ApplicationFramework.AssociateParameters.GroupAssociatesParameter();
                groupAssociatesParameter.OwnerType = typeof(StructureDeliveryGroup);
                groupAssociatesParameter.BusinessLevelParameter = new Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                {
                    FacilityId = _facility.Id
                };

                associatesParameter = groupAssociatesParameter;
            }

            return associatesParameter;
        }

        /// <summary>
        /// Copies the structure's labor cost scheme into the group when the inherit flag is set and
        /// clears the group's scheme when it is not; nothing changes if the structure has no
        /// scheme.
        /// </summary>
        private void OnInheritLaborCostScheme()
        {
            var productionGroup = Group as IProductionDetail;
            if (productionGroup != null)
            {
                if (_structure.LaborCostSchemeId.HasValue)
                {
                    productionGroup.LaborCostSchemesId = IsLaborCostSchemeInherited ? _structure.LaborCostSchemeId : null;
                }
            }
        }

        /// <summary>
        /// Every accepted change raised by the scheduling grid marks the group as changed, whatever
        /// the event carries.
        /// </summary>
        private void OnDataChanged(DataChangedEventArgs args)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Reacts to a new work-station choice for structure groups; a null item or the empty id is
        /// ignored.
        /// </summary>
        private void WorkStationSelectionChanged(IdValuePair ws)
        {
            if (ws == null || ws.Id == Guid.Empty) { return;}
            var structureGroup = Group as StructureGroup;
            if (structureGroup == null) return;

            if (Group is StructureProductionGroup)
            {
                // Production groups update the assembly workstation of their GroupItem entries,
                // passing the group's WorkStationsId as it stands when the command runs together
                // with the group's ParentId.
                SetAssemblyWorkstationForItem(((Group as StructureProductionGroup).WorkStationsId), Group.ParentId, (structureGroup.GroupItems).OfType<GroupItem>());
            }
            var fws = _facility.FacilityWorkStations.FirstOrDefault(w => w.WorkStationID == ws.Id);
            // When the chosen facility work station has a production group type that differs from
            // the group's current selection list id, the group's category is switched to that
            // type's entry in the category list.
            if (fws != null && fws.ProductionGroupTypeID.HasValue && structureGroup.SelectionListsId != fws.ProductionGroupTypeID.Value)
            {
                structureGroup.SelectionListItem = _selectionListItems.First(item => item.Id == fws.ProductionGroupTypeID.Value);
            }
        }
        #endregion
    }
}
