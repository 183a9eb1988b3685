/*
 * Lets an administrator pick, for each kind of business object, which tracking point definition
 * the current facility's production schedule uses for production file delivery. The constructor
 * loads the facilities, finds the current one, keeps the object types that are neither excluded
 * nor suppressed, and builds one list of display tracking points per type, preselecting the
 * definition already stored on the facility. Changing SelectedBusinessObject swaps which prepared
 * list is shown, and the command moves the selection within that list. Validate asks for a choice
 * in every nonempty list, and DoSave copies each choice onto the facility before updating it.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs
{
    public class ProductionFileDeliveryTrackingPointViewModel : SavableBaseViewModel
    {
        private readonly IAdminController _controller;
        /// <summary>
        /// Matched by Id against the freshly loaded facilities and so not the controller's own
        /// object. It is null when the current organization is not a Facility or no Id matches, and
        /// then every tracking point list stays empty.
        /// </summary>
        private readonly Facility _facility;

        private BusinessObjectType _selectedBusinessObject;
        private ObservableCollection<DisplayProductionFileDeliveryTrackingPoint> _availableTrackingPointsForSelectedObject;

        private readonly DelegateCommand<DisplayProductionFileDeliveryTrackingPoint> _selectedTrackingPointChangedCommand;

        private readonly List<BusinessObjectType> _businessObjects = new List<BusinessObjectType>();
        private readonly Dictionary<BusinessObjectType, string> _businessObjectNames = new Dictionary<BusinessObjectType, string>();
        private readonly List<Facility> _facilities = new List<Facility>();        
        /// <summary>
        /// Built once in the constructor. The UI shows and edits these same collection instances,
        /// so Validate and DoSave see the selections made in the dialog.
        /// </summary>
        private readonly Dictionary<BusinessObjectType, ObservableCollection<DisplayProductionFileDeliveryTrackingPoint>> _allBusinessObjectTrackingPoints = 
            new Dictionary<BusinessObjectType, ObservableCollection<DisplayProductionFileDeliveryTrackingPoint>>();


        public ProductionFileDeliveryTrackingPointViewModel(IAdminController controller, SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _controller = controller;

            _selectedTrackingPointChangedCommand = new DelegateCommand<DisplayProductionFileDeliveryTrackingPoint>(SelectedTrackingPointChanged);

            // Fills _facilities from a clone of the operating company. The lookups below depend on
            // this list being loaded before anything else.
            ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetAllFacilities(ApplicationModel.OperatingCompany.Clone() as Business, _facilities, true);

            if (_controller.CurrentOrganization is Facility currentFacility)
            {
                _facility = _facilities.FirstOrDefault(f => f.Id == currentFacility.Id);
            }

            // The order matters: CreateAllBusinessObjectTrackingPoints walks _businessObjects, and
            // both it and the lists it builds rely on the names that
            // PrepareBusinessObjectTypeLists stores.
            PrepareBusinessObjectTypeLists();
            CreateAllBusinessObjectTrackingPoints();

            SelectedBusinessObject = BusinessObjects.FirstOrDefault();
            // The setter reloads the list only on a change, so this explicit call covers a first
            // value equal to the field's default, such as when no type was kept at all.
            GetAvailableTrackingPointsForCurrentBusinessObject();
        }

        public BusinessObjectType SelectedBusinessObject
        {
            get => _selectedBusinessObject;
            set
            {
                // The shown list is swapped only when SetProperty reports that the value really
                // changed.
                if (SetProperty(ref _selectedBusinessObject, value))
                {
                    GetAvailableTrackingPointsForCurrentBusinessObject();
                }
            }
        }

        public IEnumerable<BusinessObjectType> BusinessObjects => _businessObjects;

        public ObservableCollection<DisplayProductionFileDeliveryTrackingPoint> AvailableTrackingPointsForSelectedObject
        {
            get => _availableTrackingPointsForSelectedObject;
            private set => SetProperty(ref _availableTrackingPointsForSelectedObject, value);
        }

        public ICommand SelectedTrackingPointChangedCommand => _selectedTrackingPointChangedCommand;

        /// <summary>
        /// Only types with at least one available point are checked. For example, if ProductionPlan
        /// offers three points and none is selected, while JobProductionStage offers none, the
        /// message names only ProductionPlan's display name. Several names are joined with ", ".
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            var brokenRules = base.Validate();
            var missingTpsForBo = new List<string>();

            foreach (var boType in _allBusinessObjectTrackingPoints.Keys)
            {
                if (_allBusinessObjectTrackingPoints[boType].Any())
                {
                    if (!_allBusinessObjectTrackingPoints[boType].Any(tp => tp.IsSelected))
                    {
                        missingTpsForBo.Add(_businessObjectNames[boType]);
                    }
                }
            }

            if (missingTpsForBo.Any())
            {
                var message = string.Format(Resource.ConfigureProductionFileDeliveryTrackingPoints_TPsNotSelected, string.Join(", ", missingTpsForBo));
                brokenRules.Add(new BrokenRule(message, null, null));
            }

            return brokenRules;
        }

        /// <summary>
        /// Each nonempty list must hold a selected point, which Validate's rule requires; First
        /// picks it. The result returned is the one from the facility update.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            ResultInfo result = ResultInfo.ValidResult;

            foreach (var boType in _allBusinessObjectTrackingPoints.Keys)
            {
                if (_allBusinessObjectTrackingPoints[boType].Any())
                {
                    var selectedPoint = _allBusinessObjectTrackingPoints[boType].First(dtp => dtp.IsSelected);
                    // A stored schedule tracking point for this type is edited in place; when
                    // there is none, the manager creates one for this facility, type and
                    // definition.
                    var pstp = _facility.ProductionScheduleTrackingPoints.FirstOrDefault(tp => tp.BusinessObjectType == boType);

                    if (pstp == null)
                    {
                        ManagerBCMapper.Instance.GetManagerBC<ProductionScheduleTrackingPointManagerBC, ProductionScheduleTrackingPoint>().CreateProductionScheduleTrackingPoint(_facility, boType, selectedPoint.TrackingPointDefinitionId);
                    }
                    else
                    {
                        pstp.TrackingPointDefinitionId = selectedPoint.TrackingPointDefinitionId;
                    }
                }
            }

            // Persists the facility with the definition ids changed above.
            result = new CommonService().Update(_facility);

            return result;
        }

        /// <summary>
        /// Since we can't have an actual Production File Delivery tracking point for the each of the below business objects, these are omitted:
        /// Production Delivery Schedule, Production File Delivery Group, Production File Delivery Point, Plant Production Schedule Planning
        /// </summary>
        private void PrepareBusinessObjectTypeLists()
        {
            // Every value of the enum is considered; the listed types and None are skipped before
            // the suppression check.
            foreach (BusinessObjectType boType in Enum.GetValues(typeof(BusinessObjectType)))
            {
                switch (boType)
                {
                    case BusinessObjectType.ProductionDeliverySchedule:
                    case BusinessObjectType.ProductionFileDeliveryGroup:
                    case BusinessObjectType.ProductionFileDeliveryPoint:
                    case BusinessObjectType.PlantProductionSchedulePlanning:
                    case BusinessObjectType.None:
                        continue;
                }

                // ProductionPlanningCycle is checked under ProductionPlan's name, so hiding
                // production plans at the EnableReadOnly level also hides planning cycles. Each
                // other type is checked under its own name.
                var isBoTypeSuppressed = new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(_controller.CurrentOrganization.Id, _controller.SuppressibleFeatures, 
                    boType == BusinessObjectType.ProductionPlanningCycle ? BusinessObjectType.ProductionPlan.ToString() : boType.ToString(), FeatureSuppressionLevel.EnableReadOnly);

                if (isBoTypeSuppressed)
                    continue;

                _businessObjects.Add(boType);
            }

            // Get all strings at once due to expensive lookups
            foreach (var boType in _businessObjects)
            {
                _businessObjectNames.Add(boType, EnumToDisplayConverter.ToDisplayString(boType));
            }
        }

        /// <summary>
        /// Each type offers points from ProductionFileDesign plus further levels leading to it, in
        /// that order. For example, ProductionPlan offers design points, then assembly work order
        /// points, then plan points. A kept type with no case here gets an empty list, which
        /// Validate and DoSave then skip.
        /// </summary>
        private void CreateAllBusinessObjectTrackingPoints()
        {
            foreach (var businessObject in _businessObjects)
            {
                var availablePoints = new ObservableCollection<DisplayProductionFileDeliveryTrackingPoint>();

                switch (businessObject)
                {
                    case BusinessObjectType.ProductionFileDesign:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign);

                        break;
                    case BusinessObjectType.ProductionFileAssemblyWorkOrder:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.ProductionFileAssemblyWorkOrder);

                        break;
                    case BusinessObjectType.ProductionPlan:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.ProductionFileAssemblyWorkOrder, BusinessObjectType.ProductionPlan);

                        break;
                    case BusinessObjectType.ProductionPlanningCycle:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.ProductionFileAssemblyWorkOrder, BusinessObjectType.ProductionPlanningCycle);

                        break;
                    case BusinessObjectType.ProductionFilePlanningWorkOrder:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.ProductionFileAssemblyWorkOrder, BusinessObjectType.ProductionFilePlanningWorkOrder);

                        break;
                    case BusinessObjectType.ProductionFileShippingWorkOrder:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.ProductionFileAssemblyWorkOrder, BusinessObjectType.ProductionFileShippingWorkOrder);

                        break;
                    case BusinessObjectType.JobProductionStage:

                        availablePoints = CreateTrackingPointsForBusinessObjects(BusinessObjectType.ProductionFileDesign, BusinessObjectType.JobProductionStage);

                        break;
                }

                // Preselects the definition already stored for this type. If that definition is no
                // longer offered, for instance because it is inactive or does not show a date,
                // nothing is preselected and Validate will ask for a choice.
                if (_facility != null)
                {
                    var pstp = _facility.ProductionScheduleTrackingPoints.FirstOrDefault(tp => tp.BusinessObjectType == businessObject);

                    if (pstp != null)
                    {
                        var defaultSelectedTp = availablePoints.FirstOrDefault(dtp => dtp.TrackingPointDefinitionId == pstp.TrackingPointDefinitionId);

                        if (defaultSelectedTp != null)
                            defaultSelectedTp.IsSelected = true;
                    }
                }

                // Each type appears once in _businessObjects, so each key is added once.
                _allBusinessObjectTrackingPoints.Add(businessObject, availablePoints);
            }
        }

        /// <summary>
        /// Joins the points of the given levels in argument order. Only active definitions that
        /// show a date and belong to a group are included, each labelled with its level's display
        /// name and group names. With no facility the result is an empty list.
        /// </summary>
        private ObservableCollection<DisplayProductionFileDeliveryTrackingPoint> CreateTrackingPointsForBusinessObjects(params BusinessObjectType[] businessObjectList)
        {
            var trackingPointsForBusinessObject = new ObservableCollection<DisplayProductionFileDeliveryTrackingPoint>();

            if (_facility == null)
            {
                return trackingPointsForBusinessObject;
            }

            foreach (var businessObject in businessObjectList)
            {
                // A level passed in may not have been kept by PrepareBusinessObjectTypeLists. That
                // happens when ProductionFileDesign or ProductionFileAssemblyWorkOrder is
                // suppressed but a later object still lists it as a source level. Its name is then
                // looked up directly.
                var displayBusinessObjectName = _businessObjectNames.TryGetValue(businessObject, out string cachedName)
                    ? cachedName
                    : EnumToDisplayConverter.ToDisplayString(businessObject);

                // Definitions are read per level for this facility; the IsDateShown filter keeps
                // only those shown with a date.
                foreach (var trackingPointDefinition in ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, ProjectManagement.BusinessEntities.TrackingPoints.TrackingPoint>().GetActiveTrackingPointDefinitionsForLevel(businessObject, _facility).Where(tp => tp.IsDateShown))
                {
                    // Definitions whose group cannot be found are dropped from the list.
                    if (GetGroupNamesForTrackingPointDefinition(trackingPointDefinition, out string groupName, out string subGroupName))
                    {
                        trackingPointsForBusinessObject.Add(new DisplayProductionFileDeliveryTrackingPoint(trackingPointDefinition.Id, trackingPointDefinition.Name, displayBusinessObjectName, groupName, subGroupName, false));
                    }
                }
            }
            return trackingPointsForBusinessObject;
        }

        /// <summary>
        /// Resolves the group that a tracking point definition belongs to, returning false with
        /// empty names when the group lookup gives null. A top-level group yields its own name and
        /// an empty sub-group; a nested one yields the parent's name as the group and its own name
        /// as the sub-group. For example, Cutting under Fabrication gives groupName Fabrication and
        /// subGroupName Cutting.
        /// </summary>
        private bool GetGroupNamesForTrackingPointDefinition(TrackingPointDefinition tpDefinition, out string groupName, out string subGroupName)
        {
            var tpdGroup = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>().Get(tpDefinition.TrackingPointDefinitionGroupId);

            if (tpdGroup == null)
            {
                groupName = string.Empty;
                subGroupName = string.Empty;
                return false;
            }

            if (tpdGroup.Parent == null)
            {
                groupName = tpdGroup.Name;
                subGroupName = string.Empty;
            }
            else
            {
                groupName = tpdGroup.Parent.Name;
                subGroupName = tpdGroup.Name;
            }

            return true;
        }

        private void GetAvailableTrackingPointsForCurrentBusinessObject()
        {
            // TryGetValue leaves null when the selected type has no entry, for example when no
            // types were kept, so the shown list then becomes null.
            _allBusinessObjectTrackingPoints.TryGetValue(SelectedBusinessObject, out ObservableCollection<DisplayProductionFileDeliveryTrackingPoint> trackingPointsForBusinessObject);
            AvailableTrackingPointsForSelectedObject = trackingPointsForBusinessObject;
        }

        /// <summary>
        /// Handles a pick in the shown list. It clears every point there and then marks the chosen
        /// one, leaving exactly one selection for that type. Lists of other types are not touched
        /// and keep their own selections.
        /// </summary>
        private void SelectedTrackingPointChanged(DisplayProductionFileDeliveryTrackingPoint selectedTrackingPoint)
        {
            // A null argument leaves all selections unchanged.
            if (selectedTrackingPoint == null)
            {
                return;
            }

            foreach (var trackingPoint in AvailableTrackingPointsForSelectedObject)
            {
                trackingPoint.IsSelected = false;
            }

            selectedTrackingPoint.IsSelected = true;
        }
    }
}
