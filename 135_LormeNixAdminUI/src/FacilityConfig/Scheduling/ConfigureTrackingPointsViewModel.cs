/*
 * Holds the state of a sealed partial view model for configuring tracking point definitions. It
 * keeps fixed index constants, readonly service and manager references, mutable selection and flag
 * fields, readonly lookup lists and DevExpress command objects. Other parts of the partial class
 * share these fields. The readonly fields can be assigned only in a declaration or a constructor,
 * so every instance keeps the same references for its lifetime.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.ReportEngine;
using Prism.Events;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>
    {
        /// <summary>
        /// Public cap of 32. The counter _numberOfOptimizedTrackingPoints is a byte, so this limit
        /// fits well inside its 0–255 range.
        /// </summary>
        public const int MaxNumberOfOptimizedTrackingPoints = 32;


        /// <summary>
        /// Four consecutive constants (0 to 3) name tab positions. As compile-time constants they
        /// are inlined wherever they are used, so renumbering them changes every comparison built
        /// on them.
        /// </summary>
        private const int Parents = 0;
        private const int Children = 1;
        private const int Predecessors = 2;
        private const int AdvancedRules = 3;
        /// <summary>
        /// An int field starts at 0, so until it is assigned it equals the Parents constant rather
        /// than being unset.
        /// </summary>
        private int _selectedTabIndex;

        /// <summary>
        /// Two constants (0 and 1) name positions of the advanced rules area, separate from the tab
        /// constants above even though the values overlap.
        /// </summary>
        private const int AdvancedRulesAdd = 0;
        private const int AdvancedRulesOption = 1;
        /// <summary>
        /// Defaults to 0, so before any assignment it matches AdvancedRulesAdd.
        /// </summary>
        private int _advancedRulesIndex;

        /// <summary>
        /// Collaborators are readonly and can be set only here or in a constructor. Two managers
        /// below are held as concrete types rather than interfaces, so replacing them means
        /// changing those field types.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminController _controller;
        private readonly ICalendarManagerBC _calendarManagerBC;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IAdminDialogService _adminDialogService;
        private readonly IConfigureTrackingPoints _view;
        private readonly ITrackingPointDefinitionManagerBC _trackingPointDefinitionManagerBC;
        private readonly IWorkDayScheduleManagerBC _workDayScheduleManagerBC;
        private readonly TrackingPointDefinitionGroupManagerBC _tpdgManagerBC;
        private readonly TrackingPointManagerBC _tpManagerBC;
        /// <summary>
        /// The selection fields are mutable, with no readonly, and start as null or as each enum's
        /// zero value until assigned.
        /// </summary>
        private Facility _facility;
        private ITrackingDefinition _selectedDefinition;
        private TrackingPointDefinition _selectedTrackingPointDefinition;
        private TrackingPointFacility _selectedTrackingPointFacility;
        private BusinessObjectType _selectedBusinessObject;
        private ParentCompleteType _parentCompleteType;
        private ParentDateType _parentDateType;
        private AddChildToCompleteParentType _addChildToCompleteParentType;
        private bool _isNameTextBoxFocused;
        private bool _isAddingNewEntity;
        private bool _isRelationshipEditVisible;
        private bool _isParentChildOptionsVisible;
        private bool _isDefinitionGridTransparent;
        private bool _isChildIncompleteParentComplete;
        private bool _isChildIncompleteParentIncomplete;
        private bool _isChildCompleteParentComplete;
        private bool _hasMultipleChildren;
        private bool _isTrackingPointMoved;
        private bool _isAdvancedRulesFacilitySpecific;
        private bool _isSetInitialValueChecked;
        /// <summary>
        /// A byte wraps from 255 to 0 in unchecked arithmetic, so any increment past that range
        /// would not fail by itself.
        /// </summary>
        private byte _numberOfOptimizedTrackingPoints;
        private bool _isRequireSyncMsgDisplayed;
        /// <summary>
        /// Only the list references are fixed. The contents of each list can still be added to,
        /// removed or cleared.
        /// </summary>
        private readonly List<TransactionStatus> _transactionStatuses;
        private readonly List<ApplicationSelectionListCategory> _applicationSelectionListCategories;
        private readonly List<ApplicationSelectionListItem> _productionTrackingPointStatuses;
        private readonly List<ApplicationSelectionListItem> _productionTrackingPointStatusesAndDates;
        private readonly List<ApplicationSelectionListItem> _productionDates;
        private readonly List<ApplicationSelectionListItem> _scheduledDates;
        private readonly List<TrackedProducts> _productsTrackedList;
        private readonly List<ProductionCustomTrackingOptions> _productionCustomTrackingOptionsList;
        /// <summary>
        /// Nullable, so it defaults to null. This differs from _selectedBusinessObject, which
        /// defaults to the enum's zero value.
        /// </summary>
        private BusinessObjectType? _selectedLevel;
        private TrackingPointDefinitionGroup _selectedGroup;
        private TrackingPointDefinitionGroup _selectedSubGroup;
        private TrackingPointDefinition _selectedRelationshipTrackingPoint;
        /// <summary>
        /// A Tuple cannot be changed once built. Changing either definition means assigning a new
        /// Tuple, and Item1 and Item2 must be read by position.
        /// </summary>
        private Tuple<TrackingPointDefinition, TrackingPointDefinition> _parentChildRelationship;
        /// <summary>
        /// Not readonly, unlike the lists above, so the whole list reference can be replaced.
        /// </summary>
        private List<TrackingPointRelationships> _parentChildRelationships;
        private TrackingPointDefinition _parent;
        private TrackingPointDefinition _child;
        /// <summary>
        /// The generic argument is the command parameter type. This command takes an object array,
        /// so several values arrive in one call.
        /// </summary>
        private readonly DevExpress.Mvvm.DelegateCommand<Object[]> _checkBoxCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<object> _dateCheckBoxChangedCommand;
        /// <summary>
        /// AsyncCommand runs a Task-returning delegate, while DelegateCommand runs synchronously.
        /// Swapping one kind for the other changes how the handler must be written.
        /// </summary>
        private readonly DevExpress.Mvvm.AsyncCommand<BusinessObjectType?> _changeBusinessLevelCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<ITrackingDefinition> _treeGridViewSelectionChangedCommand;
        private readonly DevExpress.Mvvm.AsyncCommand<ITrackingDefinition> _createNewGroupingCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<ITrackingDefinition> _deleteItemCommand;
        private readonly DevExpress.Mvvm.AsyncCommand<ITrackingDefinition> _createNewSubGroupingCommand;
        private readonly DevExpress.Mvvm.AsyncCommand<ITrackingDefinition> _createNewTrackingPointDefinitionCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<ITrackingDefinition> _moveUpItemCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<ITrackingDefinition> _moveDownItemCommand;
        /// <summary>
        /// Async command typed to TrackingPointDefinition, so its parameter must be that type and
        /// not the broader ITrackingDefinition.
        /// </summary>
        private readonly DevExpress.Mvvm.AsyncCommand<TrackingPointDefinition> _removeRelationshipCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<object> _productsTrackedCheckedCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<object> _productionCustomTrackingOptionCheckedCommand;
        /// <summary>
        /// The non-generic commands here take no typed parameter.
        /// </summary>
        private readonly DevExpress.Mvvm.AsyncCommand _addTrackingPointRelationshipCommand;
        private readonly DevExpress.Mvvm.AsyncCommand _showAddRelationshipCommand;
        private readonly DevExpress.Mvvm.AsyncCommand _hideAddRelationshipCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<TrackingPointDefinition> _showRelationshipOptionCommand;
        private readonly DevExpress.Mvvm.DelegateCommand _okRelationshipOptionCommand;
        private readonly DevExpress.Mvvm.DelegateCommand _cancelRelationshipOptionCommand;
        private readonly DevExpress.Mvvm.DelegateCommand _showExternalTrackingPointRelationshipsCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<object> _selectionListCategoryChangedCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<ApplicationSelectionListItem> _scheduledDateChangedCommand;
        private readonly DevExpress.Mvvm.DelegateCommand _viewTrackingPointUsageCommand;
        /// <summary>
        /// These flags are readonly, so their values are fixed at construction and cannot reflect
        /// later changes for the life of the instance.
        /// </summary>
        private readonly Boolean _isProductionCommunicationAvailable;
        private readonly Boolean _hasProductionTrackingPointStatusesToShow;
        private readonly Boolean _hasProductionDatesToShow;
    }
}
