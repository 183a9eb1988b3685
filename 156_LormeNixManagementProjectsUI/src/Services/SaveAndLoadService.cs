/*
 * Tracks which entity is open in the shell and coordinates saving and reloading it. LoadNewEntity
 * records the Guid, database id and type of a navigation node, calls SaveChanges, then raises
 * OnReload with the new values. Reload and CancelChanges raise OnReload with the current values
 * and do not save. SaveChanges removes the selected order transaction and its project from the
 * entity caches, raises OnSave so savable services persist, then writes the last opened entity to
 * the user settings. IsRestricted reports the restriction flag of the selected navigation node.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Shell;
using LormeNix.Management.Projects.UI.Shell.Navigation;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using StructureModel = LormeNix.Management.Projects.EntityFramework.Models.StructureModel;

namespace LormeNix.Management.Projects.UI.Services
{
    public sealed class SaveAndLoadService : ObservableObject, ISaveAndLoadService
    {
        private readonly INavigationSelectionService _selectionService;
        private readonly ManagementUserSettingsManager _userSettingsManager;
        /// <summary>
        /// Guid of the current node, null when nothing is loaded. Together with CurrentType it
        /// decides whether SaveChanges does anything.
        /// </summary>
        private Guid? _currentId;

        public SaveAndLoadService(INavigationSelectionService selectionService, ManagementUserSettingsManager userSettingsManager)
        {
            _selectionService = selectionService;
            _userSettingsManager = userSettingsManager;
        }

        public event EventHandler<ReloadShellEventArgs> OnReload;

        public event EventHandler OnSave;

        public long? CurrentDatabaseId { get; private set; }

        public BusinessObjectType? CurrentType { get; private set; }

        public bool IsRestricted
        {
            get
            {
                if (_selectionService.SelectedNavigationNode == null)
                {
                    return false;
                }

                // Only a StructureModel node carries a restriction; any other node type is not
                // restricted.
                return (object)_selectionService.SelectedNavigationNode is StructureModel structure && structure.IsRestricted;
            }
        }

        public void CancelChanges()
        {
            // Unlike LoadNewEntity, this raises OnReload without calling SaveChanges first.
            OnReload?.Invoke(this, new ReloadShellEventArgs(_currentId, CurrentDatabaseId, CurrentType));
        }

        public void LoadNewEntity(INavigationNode navigationNode)
        {
            if (navigationNode != null)
            {
                CurrentDatabaseId = navigationNode.DatabaseId;
                _currentId = navigationNode.Id;
                CurrentType = GetBusinessObjectType(navigationNode.TreeBusinessObjectType);
            }
            else
            {
                CurrentDatabaseId = null;
                _currentId = null;
                CurrentType = null;
            }

            // The fields are updated before saving, so SaveUserSettings records the newly chosen
            // entity. For a null node the fields are cleared, so SaveChanges returns at once and
            // only the reload with null values is raised.
            SaveChanges();
            OnReload?.Invoke(this, new ReloadShellEventArgs(_currentId, CurrentDatabaseId, CurrentType));
        }

        public void Reload()
        {
            OnReload?.Invoke(this, new ReloadShellEventArgs(_currentId, CurrentDatabaseId, CurrentType));
        }

        public void SaveChanges()
        {
            // With no entity loaded there is no cache removal, no OnSave and no settings write.
            if (_currentId == null || CurrentType == null)
            {
                return;
            }

            // Clears the cached order transaction and its parent project so later reads get fresh
            // data. This is skipped when no order transaction is selected.
            if (_selectionService.SelectedOrderTransaction != null)
            {
                EntityCacheFactory.Instance.GetCache<OrderTransaction>().Remove(_selectionService.SelectedOrderTransaction.Id);
                EntityCacheFactory.Instance.GetCache<Project>().Remove(_selectionService.SelectedOrderTransaction.ParentId);
            }

            // Raised after the cache removal and before the user settings are written.
            OnSave?.Invoke(this, EventArgs.Empty);
            SaveUserSettings();
        }

        private BusinessObjectType GetBusinessObjectType(TreeBusinessObjectType treeType)
        {
            // Every tree type yields Structure; the OrderTransaction branch assigns that same
            // value.
            BusinessObjectType businessObjectType = BusinessObjectType.Structure;
            if (treeType == TreeBusinessObjectType.OrderTransaction)
            {
                businessObjectType = BusinessObjectType.Structure;
            }

            return businessObjectType;
        }

        private void SaveUserSettings()
        {
            if (CurrentDatabaseId == null || _currentId == null || CurrentType == null)
            {
                return;
            }

            // Stays empty when the type is not Structure, or when there is neither a structure
            // node nor a project node. In those cases the current Guid and database id are written
            // unchanged.
            string entityType = string.Empty;
            ManagementUserSettings userSettings = _userSettingsManager.CurrentUserSettings;
            long databaseId = CurrentDatabaseId.Value;
            Guid id = _currentId.Value;
            if (CurrentType.Value == BusinessObjectType.Structure)
            {
                // For a structure node, the stored entity is its order transaction with the parent
                // database id. Otherwise the first project node is used, if one exists.
                if (_selectionService.SelectedNavigationNode is IStructureNavigationNode structureNode)
                {
                    entityType = typeof(OrderTransaction).FullName;
                    id = structureNode.OrderTransaction.Id;
                    databaseId = structureNode.ParentDbId;
                }
                else
                {
                    IProjectNavigationNode projectNode = _selectionService.ProjectNavigationNodes.FirstOrDefault();
                    if (projectNode != null)
                    {
                        entityType = typeof(Project).FullName;
                        id = projectNode.Id;
                        databaseId = projectNode.DatabaseId;
                    }
                }
            }

            // The three settings fields are set together and then persisted in one call to
            // UpdateCurrentUserSettings.
            userSettings.LastClosedEntitydbId = databaseId;
            userSettings.LastClosedEntityId = id;
            userSettings.LastClosedEntityTypeName = entityType;
            _userSettingsManager.UpdateCurrentUserSettings();
        }
    }
}
