using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Foundation.Utilities;
using System.Windows;
using LormeNix.Foundation.UI.Common.Dialog;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Common.BusinessManagers;
using Prism.Events;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Integration
{
    /// <summary>
    /// Provides a base class for clients derived from the Management Platform and which integrates the
    /// Management Platform to its application.
    /// </summary>
    public abstract class BaseManagementAPI
    {
        #region Fields

        /// <summary>
        /// Shared by every subclass and instance in the process, so the model is initialized at
        /// most once through the default path, whichever client type is constructed first.
        /// </summary>
        private static bool _isInitialized;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes the administration and project management components and, when the product is fully licensed,
        /// the management model.
        /// </summary>
        /// <param name="manualInitialization">if True, <see cref="ManualInitialization"/> is called instead of the default model initialization.</param>
        protected BaseManagementAPI(bool manualInitialization = false)
        {
            // These two initializers run on every construction, licensed or not, before the
            // license check is read.
            SystemInitializer.Initialize<Administration.BusinessManagers.Initializer>();
            SystemInitializer.Initialize<ProjectManagement.BusinessManagers.Initializer>();

            // Without a full license neither model initialization nor ManualInitialization runs.
            if (ManagementLicenseManager.Instance.IsFullyLicensed)
            {
                if (manualInitialization)
                {
                    // This path leaves _isInitialized unchanged, so a later default construction
                    // still runs the model initializer.
                    ManualInitialization();
                }
                else
                {
                    if (!_isInitialized)
                    {
                        ManagementModelInitializerAPI.Instance.Initialize();
                        // Set only after Initialize returns, so if it throws, the next
                        // construction tries again.
                        _isInitialized = true;
                    }
                }
            }
        }

        #endregion Constructors

        /// <summary>
        /// Performs a manual initialization of the management system.
        /// </summary>
        protected virtual void ManualInitialization()
        {
        }
    }
}
