using System;
using System.ComponentModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using Prism.Events;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The RestrictableViewModel must be inherited by any View Models inside the Projects module that has the possibility to be restricted or have a level lock on them.
    /// </summary>
    public class RestrictableViewModel : ValidatableViewModel, ICleanupable
    {
        #region Fields
        private readonly IProjectsController _controller;
        private readonly IStructureService _structureService;
        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken _entityArchivedPurgedOrRestoredToken;
        private readonly EntityLockToBooleanConverter _entityLockToBooleanConverter = new EntityLockToBooleanConverter();
        private Structure _structure;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RestrictableViewModel"/> class.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="structureService"></param>
        /// <param name="eventAggregator"></param>
        public RestrictableViewModel(IProjectsController controller, IStructureService structureService, IEventAggregator eventAggregator)
        {
            _controller = controller;
            _structureService = structureService;
            _eventAggregator = eventAggregator;

            // The structure may not exist yet. When it is null, a handler on selection changes
            // keeps checking for it until one appears.
            _structure = structureService.GetExistingStructure();

            if (_structure != null)
                _structure.PropertyChanged += StructureIsRestrictedChanged;
            else
                _controller.SelectedObjectChanged += UpdateCommands;

            // Lock state follows the controller's selection, so both lock-dependent properties are
            // raised again on every selection change.
            _controller.SelectedObjectChanged += ChangeCurrentLevelLock;

            // The null-conditional leaves the token null when no event is returned. Subscribing
            // with keepSubscriberReferenceAlive false keeps only a weak reference, so Cleanup is
            // still the place that ends the subscription explicitly.
            _entityArchivedPurgedOrRestoredToken = _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>()?.Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread, false);
        }
        #endregion Constructor

        #region Properies
        /// <summary>
        /// The project controller.  This is the Model.
        /// </summary>
        public IProjectsController Controller
        {
            get { return _controller; }
        }

        /// <summary>
        /// This structure service
        /// </summary>
        public IStructureService StructuresService
        {
            get { return _structureService; }
        }

        /// <summary>
        /// The current lock
        /// </summary>
        public EntityLock CurrentLevelLock
        {
            get { return _controller.CurrentLevelLock; }
        }

        /// <summary>
        /// The structure.
        /// </summary>
        public virtual Structure Structure
        {
            get { return _structure; }
        }

        /// <summary>
        /// Returns true if the structure, project, or order is archived, purged, or restricted.  Otherwise returns false.
        /// </summary>
        public bool IsArchivedPurgedOrRestricted
        {
            // Every restriction property is computed on each read rather than cached, so bindings
            // refresh only when a change notification for that property is raised.
            get { return RestrictionService.Instance.IsArchivedPurgedOrRestricted(Structure, _controller.CachedCurrentOrderTransaction); }
        }

        /// <summary>
        /// Returns true if the project, order transaction is restricted. Otherwise returns false.
        /// </summary>
        public bool IsLockedOrRestricted
        {
            get { return RestrictionService.Instance.IsLockedOrRestricted(CurrentLevelLock, Structure, _controller.CachedCurrentOrderTransaction); }
        }

        /// <summary>
        /// Returns true if the project is archived or Om Is Purged
        /// </summary>
        public bool IsArchivedOrPurged
        {
            get { return RestrictionService.Instance.IsArchivedOrPurged(_controller.CachedCurrentOrderTransaction); }
        }

        /// <summary>
        /// Returns true if project is locked otherwise returns false
        /// </summary>
        public bool IsLocked
        {
            get { return RestrictionService.Instance.IsLocked(CurrentLevelLock, _controller.CachedCurrentOrderTransaction); }
        }

        /// <summary>
        /// Returns true if the structure is restricted.
        /// </summary>
        public bool IsRestricted
        {
            get { return RestrictionService.Instance.IsRestricted(Structure); }
        }
        #endregion Properties

        #region Implementations
        private void ChangeCurrentLevelLock(object sender, SelectedItemChangedEventArgs args)
        {
            // Only the lock-dependent properties are raised; archived and purged state is not
            // refreshed here.
            OnPropertyChanged(() => IsLockedOrRestricted);
            OnPropertyChanged(() => IsLocked);
        }

        private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
        {
            // The event args are not inspected; any archive, purge or restore refreshes the lock
            // and archived/purged properties.
            OnPropertyChanged(() => IsLockedOrRestricted);
            OnPropertyChanged(() => IsLocked);
            OnPropertyChanged(() => IsArchivedOrPurged);
            OnPropertyChanged(() => IsArchivedPurgedOrRestricted);
        }

        /// <summary>
        /// Cleans up events, relationships, or objects created by this instance
        /// </summary>
        public virtual void Cleanup()
        {
            // The selection handler is removed whether or not a structure was found later;
            // removing a handler that was never added has no effect.
            if (_structure != null)
                _structure.PropertyChanged -= StructureIsRestrictedChanged;
            _controller.SelectedObjectChanged -= UpdateCommands;

            _controller.SelectedObjectChanged -= ChangeCurrentLevelLock;
            _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Unsubscribe(_entityArchivedPurgedOrRestoredToken);
        }

        /// <summary>
        /// Checks for a structure and hooks up the property changed event on it
        /// </summary>
        public void CheckForRestrictions()
        {
            // This can be called repeatedly. Each call that finds a structure removes the handler
            // from the previous structure before adding one, so only one handler stays attached.
            Structure structure = StructuresService.GetExistingStructure();

            if (structure != null)
            {
                if (_structure != null)
                    _structure.PropertyChanged -= StructureIsRestrictedChanged;
                _structure = structure;
                _structure.PropertyChanged += StructureIsRestrictedChanged;
            }
            else if (structure == null && _structure != null)
            {
                _structure.PropertyChanged -= StructureIsRestrictedChanged;
                _structure = null;
            }
        }

        private void StructureIsRestrictedChanged(object sender, PropertyChangedEventArgs e)
        {
            // This compares against the literal property name, so renaming the structure's
            // property silently stops the refresh. Only IsLockedOrRestricted is raised, not
            // IsRestricted.
            if (e.PropertyName.Equals("IsRestricted"))
                OnPropertyChanged("IsLockedOrRestricted");
        }

        /// <summary>
        /// This is only subscribed while no structure existed at construction, so it re-checks for
        /// a structure on each selection change.
        /// </summary>
        private void UpdateCommands(object sender, SelectedItemChangedEventArgs e)
        {
            CheckForRestrictions();
        }
        #endregion Implementation
    }
}
