using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Projects.UI.Services
{
    public abstract class BaseProjectService : ObservableObject, IBaseProjectService
    {
        protected abstract Task ReloadService(
            Guid? id,
            long? databaseId,
            BusinessObjectType? type);

        /// <summary>
        /// The set of views that are currently visible. Reloading only does real work while at
        /// least one view is registered.
        /// </summary>
        protected HashSet<Type> RegisteredTypes { get; } = new HashSet<Type>();

        protected BaseProjectService(
            ISaveAndLoadService saveAndLoadService)
        {
            SaveAndLoadService = saveAndLoadService;
            SaveAndLoadService.OnReload += SaveAndLoadService_OnReload;
        }

        /// <summary>
        /// Gets the current id.
        /// </summary>
        protected Guid? CurrentId { get; private set; }

        /// <summary>
        /// Gets the current database id.
        /// </summary>
        protected long? CurrentDatabaseId { get; private set; }

        /// <summary>
        /// Gets the current business object type.
        /// </summary>
        protected BusinessObjectType? CurrentType { get; private set; }

        /// <summary>
        /// Determines if the job information is restricted for editing.
        /// </summary>
        public bool IsRestricted => SaveAndLoadService.IsRestricted;

        protected ISaveAndLoadService SaveAndLoadService { get; }

        /// <summary>
        /// Registers the view.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        public async Task RegisterView(Type viewType)
        {
            // A reload is replayed only when the first view registers (0 to 1). Registering the
            // same type twice does not count.
            int countBeforeNewViewType = RegisteredTypes.Count;
            RegisteredTypes.Add(viewType);

            if (countBeforeNewViewType == 0 && RegisteredTypes.Any())
            {
                // The pending state is the one a Reload saved while no view was visible. It needs
                // an id or database id and a type to be replayed.
                if (CurrentId.HasValue || CurrentDatabaseId.HasValue)
                {
                    if (CurrentType.HasValue)
                    {
                        await Reload(CurrentId, CurrentDatabaseId, CurrentType);
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters the view.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        public void UnregisterView(Type viewType)
        {
            RegisteredTypes.Remove(viewType);
        }

        /// <summary>
        /// Reloads the information window.
        /// </summary>
        protected async Task Reload(
            Guid? id,
            long? databaseId,
            BusinessObjectType? type)
        {
            // The pending state is cleared before the await, so a reload that is already running
            // is not replayed again when another view registers.
            if (RegisteredTypes.Any())
            {
                CurrentId = null;
                CurrentDatabaseId = null;
                CurrentType = null;

                // Only refresh if we have at least one visible view
                await ReloadService(id, databaseId, type);
            }
            else
            {
                // With no view visible, the request is only recorded. The last request overwrites
                // any earlier pending one.
                CurrentId = id;
                CurrentDatabaseId = databaseId;
                CurrentType = type;
            }

            OnPropertyChanged(nameof(IsRestricted));
        }

        /// <summary>
        /// The handler is async void, so exceptions thrown by ReloadService are raised on the
        /// synchronization context instead of returning to the caller.
        /// </summary>
        private async void SaveAndLoadService_OnReload(object sender, ReloadShellEventArgs e)
        {
            await Reload(e.BusinessObjectId, e.BusinessObjectDatabaseId, e.BusinessObjectType);
        }
    }
}
