/*
 * View model for a tab that lists every piece of the item currently selected in the projects
 * controller, and tracks one selected piece, cost visibility and lock state. The constructor
 * subscribes to data-changed, structure-synced and archive/purge/restore events, plus the
 * controller's selection change. Data and sync events rebuild the piece list in place.
 * Lock-related events only re-raise IsLockedOrRestricted, which is recomputed on every read.
 * Component items supply their pieces directly, other items through a composite hierarchy. Each
 * rebuild also refreshes every piece's special-order flag from the facility's part codes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Prism.Events;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Management.Common.UI;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.MaterialManagement.BusinessModel;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Projects.UI.Events;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.ProjectManagement.Resources.Resource;
using LormeNix.Projects.UI.Services;
using Item = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Materials.API;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Its model is the parent item returned by GetModel. Cleanup must run when the tab closes.
    /// </summary>
    public sealed class MemberListTabViewModel : DeletableBaseViewModel, ICleanupable
    {
        #region Fields

        /// <summary>
        /// Readonly and refilled in place by CreatePiecesView, so bindings always see the same
        /// collection instance.
        /// </summary>
        private readonly ObservableCollection<Piece> _piecesView = new ObservableCollection<Piece>();
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly IStructureService _structureService;
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        /// <summary>
        /// The same object appears three times: as an Item, and in the two typed fields below. Each
        /// typed field is null when the parent is not of that type.
        /// </summary>
        private readonly Item _parentItem;
        private readonly ComponentItem _componentItem;
        private readonly CompositeItem _compositeItem;
        private readonly string _title;
        private readonly bool _isCostVisible;
        private readonly SubscriptionToken _dataChangedEventToken;
        private readonly SubscriptionToken _modelSyncToken;
        private readonly SubscriptionToken _entityArchivedPurgedOrRestoredToken;
        private readonly DelegateCommand _loadedCommand;
        private readonly IStructureManagerBC _structureManagerBC;
        private Piece _selectedPiece;
        private bool _selectedPieceHasValidGeometryDetails;
        /// <summary>
        /// Piece paired with a hierarchy string. It is only filled when the parent is not a
        /// component item.
        /// </summary>
        private List<KeyValuePair<Piece, string>> _compositeItemPiecesWithHierarchy;
        private bool _selectedPieceIsMemberOrPlate;
        #endregion

        #region Default constructor

        public MemberListTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, SavableViewModelDependencies dependencies, IStructureManagerBC structureManagerBC)
            : base(dependencies)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _loadedCommand = new DelegateCommand(Loaded);
            // Reacts only to events from this controller's shell whose Data equals the parent
            // item, so changes to other items are ignored.
            _dataChangedEventToken = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(HandleDataChanged, ThreadOption.UIThread, false, 
                args => args.ShellId == _controller.ShellId && ParentItem == args.Data);
            _modelSyncToken = _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(HandleModelSync, ThreadOption.UIThread, false, 
                args => args.StructureId == ParentItem.StructureId);
            _structureManagerBC = structureManagerBC;
            _structureService = structureService;
            // The cast throws if the selected entity is not an Item.
            _parentItem = (Item)_controller.ClonedSelectedEntity;
            _componentItem = _parentItem as ComponentItem;
            _compositeItem = _parentItem as CompositeItem;
            // A non-component item named "A" with description "Roof" gives "A - Roof". A blank
            // name gives just "Roof".
            _title = String.Format(Resource.Item_ItemList_DisplayName, BuildName(ParentItem));

            var facility = _businessOrganizationConfigurationService.GetFacility(ApplicationModel.GetOrderTransactionFromChild(ParentItem));
            var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.MemberAccess, facility);
            // The privilege is a flag set, so masking keeps only the Read bit. For example, Read
            // combined with Write still counts as visible.
            _isCostVisible = (privilege & Privilege.Read) == Privilege.Read;

            // Pieces must exist before the first one can be selected. An empty list leaves the
            // selection null.
            CreatePiecesView();
            SelectedPiece = PiecesView.FirstOrDefault();

            // A selection change in the controller can change the lock level, so it re-raises the
            // lock property.
            _controller.SelectedObjectChanged += ChangeCurrentLevelLock;
            _entityArchivedPurgedOrRestoredToken = _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread, false);
        }
        #endregion

        #region Public properties

        public ICommand LoadedCommand
        {
            get { return _loadedCommand; }
        }

        public string Title
        {
            get { return _title; }
        }

        public Item ParentItem
        {
            get { return _parentItem; }
        }

        public Piece SelectedPiece
        {
            get { return _selectedPiece; }
            set
            {
                // Set returns true only when the value actually changed, so the derived flags are
                // recomputed only then.
                if (Set(ref _selectedPiece, value))
                {
                    // True when the piece has a component member whose type is not Blank.
                    SelectedPieceIsAMemberOrPlate = _selectedPiece != null && _selectedPiece.ComponentMember != null && _selectedPiece.ComponentMember.ComponentPieceType != ComponentPieceType.Blank;
                    // Geometry details count as valid for any piece of a composite parent, even
                    // without a member.
                    SelectedPieceHasValidGeometryDetails = _selectedPieceIsMemberOrPlate || _compositeItem != null;
                }
            }
        }

        public bool SelectedPieceIsAMemberOrPlate
        {
            get { return _selectedPieceIsMemberOrPlate; }
            private set { Set(ref _selectedPieceIsMemberOrPlate, value); }
        }

        public ObservableCollection<Piece> PiecesView
        {
            get { return _piecesView; }
        }
        
        public List<KeyValuePair<Piece, string>> CompositeItemPiecesWithHierarchy
        {
            get
            {
                return _compositeItemPiecesWithHierarchy;
            }
            set
            {
                SetObject(ref _compositeItemPiecesWithHierarchy, value);
            }
        }

        public bool IsCostVisible
        {
            get { return _isCostVisible; }
        }

        public bool SelectedPieceHasValidGeometryDetails
        {
            get { return _selectedPieceHasValidGeometryDetails; }
            private set { Set(ref _selectedPieceHasValidGeometryDetails, value); }
        }
        public ComponentItem ComponentItem
        {
            get { return _componentItem; }
        }

        public CompositeItem CompositeItem
        {
            get { return _compositeItem; }
        }

        /// <summary>
        /// Recomputed on every read from the controller's current lock level. Change notification
        /// comes only from the two handlers below.
        /// </summary>
        public bool IsLockedOrRestricted
        {
            get
            {
                bool isLocked = false;
                // If the manager finds no structure for the selected entity, the service's
                // existing structure is tried instead.
                Structure structure = _structureManagerBC.GetStructure(_controller.ClonedSelectedEntity);
                if (structure == null)
                {
                    structure = _structureService.GetExistingStructure();
                }

                if (structure != null)
                {
                    isLocked = RestrictionService.Instance.IsLockedOrRestricted(_controller.CurrentLevelLock, structure, _controller.CachedCurrentOrderTransaction);
                }
                else
                {
                    // With no structure found at all, only the plain lock check applies and
                    // restrictions are not considered.
                    isLocked = RestrictionService.Instance.IsLocked(_controller.CurrentLevelLock, _controller.CachedCurrentOrderTransaction);
                }
                return isLocked;
            }
        }
        private void ChangeCurrentLevelLock(object sender, SelectedItemChangedEventArgs args)
        {
            OnPropertyChanged(() => IsLockedOrRestricted);
        }

        private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
        {
            OnPropertyChanged(() => IsLockedOrRestricted);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Removes all four subscriptions made in the constructor. The controller's C# event holds
        /// a strong reference to this view model until the handler is removed.
        /// </summary>
        public void Cleanup()
        {
            _controller.SelectedObjectChanged -= ChangeCurrentLevelLock;
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_dataChangedEventToken);
            _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_modelSyncToken);
            _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Unsubscribe(_entityArchivedPurgedOrRestoredToken);
        }

        #endregion

        #region Protected overrides

        protected override object GetModel()
        {
            return _parentItem;
        }

        #endregion

        #region Private methods

        private string BuildName(Item item)
        {
            // Component items show only their name. Other items combine name and description.
            if (item is ComponentItem)
            {
                return item.Name;
            }
            return !String.IsNullOrWhiteSpace(item.Name) ? item.Name + " - " + item.Description : item.Description;
        }

        /// <summary>
        /// Re-raising the property when the view loads makes the already-fixed cost visibility
        /// reach bindings created after construction.
        /// </summary>
        private void Loaded()
        {
            OnPropertyChanged(() => IsCostVisible);
        }

        private void HandleDataChanged(DataChangedEventArgs args)
        {
            ParentItemDataChanged();
        }

        private void HandleModelSync(StructureSyncedWithModelEventArgs eventArgs)
        {
            ParentItemDataChanged();
        }

        /// <summary>
        /// Notifying ParentItem makes bindings on the item re-read its changed values after the
        /// pieces are rebuilt.
        /// </summary>
        private void ParentItemDataChanged()
        {
            CreatePiecesView();
            OnPropertyChanged(() => ParentItem);
        }
        private void CreatePiecesView()
        {
            _piecesView.Clear();
            if (ComponentItem != null)
            {
                foreach (Piece piece in ComponentItem.GetAllPieces())
                {
                    _piecesView.Add(piece);
                }
            }
            else
            {
                // The hierarchy is fetched through the mapped composite manager. Its keys become
                // the pieces, in the order the manager returns them.
                CompositeItemPiecesWithHierarchy = ManagerBCMapper.Instance.GetManagerBC<CompositeItemManagerBC, CompositeItem>()
                    .GetHierarchyForCompositeItem(CompositeItem);
                List<Piece> pieces = new List<Piece>();
                foreach (KeyValuePair<Piece, string> kvp in this.CompositeItemPiecesWithHierarchy)
                {
                    pieces.Add(kvp.Key);
                }
                foreach (Piece piece in pieces)
                {
                    _piecesView.Add(piece);
                }
            }
            // A piece is special order when any special-order part code of the project's facility
            // has the same material and either no stock length, an undefined stock length, or a
            // length equal to the piece's within tolerance. For example, a piece of stock length
            // 144 matches a code of length 144 but not one of 120. With no cached project, the
            // flags keep their previous values.
            if (_piecesView.Any())
            {
                    Project project = _controller.CachedCurrentProject;
                    if (project != null)
                    {
                        var specialOrderFacilityPartCodes = DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(project.FacilityId)
                            .Where(fpc => fpc.PartCode.IsSpecialOrder.Value).ToList();
                        foreach (var piece in _piecesView)
                        { 
                        piece.IsSpecialOrder = specialOrderFacilityPartCodes.Any(y => y.MaterialKey.EntityID == piece.MaterialId
                                            && (y.StockLength == null || !y.StockLength.IsDefinedLength || Geometry.Utilities.Tolerance.IsNearZero(piece.StockLength - y.StockLength.Length)));
                        }
                    }
            }
        }
        #endregion
    }
}
