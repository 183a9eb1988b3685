/*
 * Declares the state of ProjectsController, a partial class, in fields only. Two static fields
 * hold data shared by every instance: a lookup from entity type names to localized display names,
 * and a Guid-keyed store of Project objects. The remaining fields are per instance: injected
 * business managers and services, cached and cloned current entities, the current lock and last
 * lock result, flags, facility lists, and a map from names to entity-opening functions. Most
 * dependencies are readonly, so only a declaration or constructor can set them, while the mutable
 * fields carry working state between calls. The single event passes an IFileAttachable to its
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.ContactConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Admin.UI;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers.Estimating;
using LormeNix.Common.BusinessManagers.MaterialOrderConfiguration;
using LormeNix.Common.BusinessManagers.SchedulingOptimization;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Columns;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.Shell;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Exceptions;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.SoftLocking.Interfaces;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.NotifyPropertyChangedControls;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Login.UI.Prism.Regions;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Settings;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.MaterialChange;
using LormeNix.MaterialManagement.BusinessModel.MaterialChange.OrderChange;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.Import;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.Delivery;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Services.ImportSync.GroupCreator;
using LormeNix.Projects.UI.Shell;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Estimating;
using LormeNix.ProjectManagement.BusinessEntities.Financials;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Shipping;
using LormeNix.ProjectManagement.BusinessEntities.TrackingAndTrace;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Estimating;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Estimating;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProjectMgmtOrderMaterial;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Shipping;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.SortEngine;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Unity;
using Product = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Product;
using TransactionType = LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders.TransactionType;
using Resource = LormeNix.Fusion.Resources.Resource;
using LormeNix.Administration.BusinessManagers.ItemLP;
using LormeNix.Foundation.Threading;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Management.Common.UI.Common;
using LormeNix.IntegrationMessaging.Messages.Product;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.Projects.UI.Services.ServiceCoordinator;
using LormeNix.Projects.UI.Services.ServiceCoordinator.Utilities;
using LormeNix.Projects.UI.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Base;
using LormeNix.ProjectManagement.BusinessManagers.Packing;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Validators;
using Shell = LormeNix.Projects.UI.Shell.Shell;
using ShellViewMode = LormeNix.Projects.UI.Shell.ShellViewMode;
using Financials = LormeNix.Projects.UI.Shell.Financials;
using LormeNix.Infrastructure.UI.NotifyPropertyChangedControls.Event;
using LormeNix.Management.Common.UI.Common.Commands;
using LormeNix.ProjectManagement.BusinessEntities.BrokenTransaction;
using DevExpress.Xpf.Core.ServerMode;
using LormeNix.Common.UI.Columns.PivotGrid;

namespace LormeNix.Projects.UI
{
    public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer, IShellController, ISelectionContainer, INotifyPropertyChanged, ITrackingPointAssociateNameResolver
    {
        #region Fields

        /// <summary>
        /// Maps an entity type name to its display text, read from resource classes once, when the
        /// class's static fields are initialized, and stored as strings. Lookups use the default
        /// string comparer, so they are case-sensitive: "project" does not match "Project". For a
        /// name not listed, the indexer throws KeyNotFoundException, while TryGetValue returns
        /// false. "BaseEntity" maps to a generic object label. Keys must stay distinct, because a
        /// duplicate in the collection initializer makes Add throw and the type fail to initialize.
        /// </summary>
        private static readonly Dictionary<string, string> _entityNameMapper =
              new Dictionary<string, string>
              {
                    {
                          "Project",
                          Resource.Project_TypeName
                    },
                    {
                          "OrderTransaction",
                          Resource.OrderTransaction_TypeName
                    },
                    {
                          "Structure",
                          ProjectManagement.Resources.Resource.Structure_TypeName
                    },
                    {
                          "Item",
                          ProjectManagement.Resources.Resource.Item_DisplayName
                    },
                    {
                          "Group",
                          ProjectManagement.Resources.Resource.Group_DisplayName
                    },
                    {
                          "ProjectGroup",
                          ProjectManagement.Resources.Resource.ProjectGroup_DisplayName
                    },
                    {
                          "ProjectDeliveryGroup",
                          ProjectManagement.Resources.Resource.Project_DeliveryGroup_DisplayName
                    },
                    {
                          "ProjectProductionGroup",
                          ProjectManagement.Resources.Resource.Project_ProductionGroup_DisplayName
                    },
                    {
                          "StructureGroup",
                          ProjectManagement.Resources.Resource.StructureGroup_DisplayName
                    },
                    {
                          "StructureDeliveryGroup",
                          ProjectManagement.Resources.Resource.Structure_DeliveryGroup_DisplayName
                    },
                    {
                          "StructureProductionGroup",
                          ProjectManagement.Resources.Resource.Structure_ProductionGroup_DisplayName
                    },
                    {
                          "InvoiceGroup",
                          ProjectManagement.Resources.Resource.InvoiceGroup_DisplayName
                    },
                    {
                          "BandingPack",
                          ProjectManagement.Resources.Resource.BandingPack_DisplayName
                    },
                    {
                          "SupplierGroup",
                          ProjectManagement.Resources.Resource.SupplierGroup_DisplayName
                    },
                    {
                          "MultiFamilyPhase",
                          ProjectManagement.Resources.Resource.MultiFamily_Phase_DisplayName
                    },
                    {
                          "MultiFamilyLevel",
                          ProjectManagement.Resources.Resource.MultiFamily_Level_DisplayName
                    },
                    {
                          "BaseEntity",
                          ProjectManagement.Resources.Resource.Generic_Object
                    }
              };

        /// <summary>
        /// Static, so a single dictionary keyed by Guid is shared by every ProjectsController
        /// instance and lives as long as the type. A Project stored by one instance is visible to
        /// all the others. Calling Add with an existing Guid throws ArgumentException, whereas
        /// assigning through the indexer replaces the stored Project.
        /// </summary>
        private static readonly Dictionary<Guid, Project> _projectShellDictionary = new Dictionary<Guid, Project>();

        /// <summary>
        /// Unlike the manager fields that follow, this one is not readonly, so it can be reassigned
        /// after construction and is null until set.
        /// </summary>
        private IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IMultiQuoteManagerBC _multiQuoteManagerBC;
        private readonly ITransactionMultiQuoteManagerBC _transactionMultiQuoteManagerBC;
        private readonly IItemManagerBC _itemManagerBC;
        private readonly ISchedulingUnitManagerBC _schedulingUnitManagerBC;
        private readonly IAssignedContactManagerBC _assignedContactManagerBC;
        private readonly ITractQuoteManagerBC _tractQuoteManagerBC;
        private readonly IJobSiteInfoManagerBC _jobSiteInfoManagerBC;
        private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
        private readonly ITripManagerBC _tripManagerBC;
        /// <summary>
        /// The dependencies from here down are readonly, so each reference is fixed once the
        /// constructor finishes, although the objects they point to may still change internally.
        /// </summary>
        private readonly IEntityCacheFactory _entityCacheFactory;
        private readonly IImportSyncService _importSyncService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
        private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IDeliveryCostCalculationFactory _deliveryCostCalculationFactory;
        private readonly ITrackingPointUpdater _trackingPointUpdater;
        private readonly IPurchaseOrderNumberManagerBC _purchaseOrderNumberManagerBC;
        private readonly ProductPropertyManagerBC _productPropertyManagerBC;
        /// <summary>
        /// A Guid value type, so it defaults to Guid.Empty unless the constructor assigns it, and
        /// it cannot change afterwards.
        /// </summary>
        private readonly Guid _shellId;
        private readonly DelegateCommand _unlockCommand;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly ProjectShellViewMapper _projectShellViewMapper;
        private readonly DelegateCommand _saveCommand;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        /// <summary>
        /// Maps a string key to a function that takes a Guid, an optional long and an
        /// OrderTransaction and returns a BaseEntity. Only the field reference is readonly; the
        /// dictionary itself can still gain or lose entries after construction.
        /// </summary>
        private readonly Dictionary<string, Func<Guid, long?, OrderTransaction, BaseEntity>> _openEntityMapper;
        /// <summary>
        /// Created at its declaration, so it is non-null from construction onward, and being
        /// readonly the reference can never be replaced.
        /// </summary>
        private readonly TractContext _tractContext = new TractContext();

        private readonly ImportExportServiceProjectsControllerHelper _importExportServiceProjectsControllerHelper;
        /// <summary>
        /// Not readonly, so it can be assigned outside the constructor; it stays null until
        /// something sets it.
        /// </summary>
        private IGroupCreatorUpdater _groupCreatorUpdater;

        /// <summary>
        /// The explicit null matches the default for a reference field, and since the field is not
        /// readonly it can be assigned later.
        /// </summary>
        private IUnityContainer _container = null;

        private IRegionManager _regionManager;
        private IRegion _mainWorkingRegion;
        private PresentationManager _presentationManager;
        /// <summary>
        /// From here the fields hold mutable working state for one controller instance. The bools
        /// start false and the references start null until assigned.
        /// </summary>
        private bool _currentLevelHasChanges;
        private Project _cachedCurrentProject;
        private OrderTransaction _cachedCurrentOrderTransaction;
        /// <summary>
        /// Kept in a field separate from _cachedCurrentOrderTransaction, so a cached reference and
        /// a cloned copy can be held at the same time.
        /// </summary>
        private OrderTransaction _clonedCurrentOrderTransaction;
        private object _cachedSelectedObject;
        /// <summary>
        /// Mirrors the pairing above for the selection: _cachedSelectedObject is typed object,
        /// while this clone is held as a BaseEntity.
        /// </summary>
        private BaseEntity _clonedSelectedEntity;
        private EntityLock _currentLevelLock;
        /// <summary>
        /// Nullable, so null distinguishes "no result recorded yet" from every actual LockResult
        /// value.
        /// </summary>
        private LockResult? _previousLockResult;
        private TreeViewModel _selectedTreeViewModel;
        
        /// <summary>
        /// This flag and the three list references below are readonly, fixed at construction. The
        /// lists' contents can still change, with one list of IdValuePair entries for each of
        /// design, manufacturing and shipping facilities.
        /// </summary>
        private readonly bool _hasMultipleFacilities;
        private readonly List<IdValuePair> _availableDesignFacilities;
        private readonly List<IdValuePair> _availableManufacturingFacilities;
        private readonly List<IdValuePair> _availableShippingFacilities;
        /// <summary>
        /// Not readonly, so the pricing engine can be swapped after construction and is null until
        /// assigned.
        /// </summary>
        private IPricingEngine _pricingEngine;
        /// <summary>
        /// These flags default to false, so every flag reads as off until code sets it.
        /// </summary>
        private bool _isAutoPopulatingSdg;
        private bool _entitySwitched;
        private bool _isNewEntity;
        private Employee _loginUser;
        

        #endregion Fields

        #region Events
        /// <summary>
        /// A field-like event that is null while nothing is subscribed, so raising it needs a null
        /// check such as ?.Invoke. Each handler receives the sender and an IFileAttachable as its
        /// argument.
        /// </summary>
        public event EventHandler<IFileAttachable> OnSourceChange;
        #endregion
    }
}
