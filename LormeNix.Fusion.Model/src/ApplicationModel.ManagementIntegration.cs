using LormeNix.Common;
using LormeNix.Common.SyncService;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// What the management integration APIs (part 153) use of the model: a model made for a process
    /// that runs without the management program, the registration of the application's model, and the
    /// synchronisation manager that company imports hand to the company block relations.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        private static IAdminSyncManager _syncManager;

        /// <summary>
        /// Registers the application's model (<see cref="Instance"/>) where no model is registered yet;
        /// a registered model of another kind stays (the registration is once per process).
        /// </summary>
        public static void Init()
        {
            if (AppModel.Instance == null)
            {
                AppModel.RegisterAppModel(Instance);
            }
        }

        /// <summary>
        /// The synchronisation manager of the administration entities, made at first use.
        /// </summary>
        public static IAdminSyncManager SyncManager
        {
            get { return _syncManager ?? (_syncManager = new AdminSyncManager()); }
            set { _syncManager = value; }
        }
    }
}
