using System;
using System.Windows;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Admin.UI.Shell;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.MaterialManagement.BusinessManagers.SecurityLogic;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Unity;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Class AdminModule to inject Admin services
    /// </summary>
    public sealed class AdminModule : IModule
    {
        /// <summary>
        /// Notifies the module that it has been initialized.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Checking first means a null provider fails right away with a clear parameter name,
            // instead of causing a NullReferenceException later when the launcher is resolved.
            if (containerProvider == null)
            {
                throw new ArgumentNullException("containerProvider");
            }

            // The module is registered before validation rules load and before the launcher check,
            // so it is known to the presentation layer even for users who get no admin shell.
            PresentationManager.RegisterModule(this);

            InitializeValidation();

            // Add the shell launchers if the user has the necessary permissions.
            if (HasSystemAdminPrivileges())
            {
                // The launcher is added only when a privilege check passes. Users with no admin
                // and no user-defined-fields privilege never see the admin shell, although the
                // module is still registered.
                ShellManager.ShellLaunchers.Add(containerProvider.Resolve<AdminShellLauncher>());
            }
        }

        /// <summary>
        /// Register the module's types with the specified container.
        /// </summary>
        /// <param name="containerRegistry">The container to register types with.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Prism calls RegisterTypes before OnInitialized, so the types the configurator adds
            // are already in place when the launcher is resolved.
            if (containerRegistry == null)
            {
                throw new ArgumentNullException("containerRegistry");
            }

            // The configurator is added as a Unity container extension, so registration works
            // directly against the underlying Unity container rather than through Prism's registry
            // abstraction.
            containerRegistry.GetContainer().AddNewExtension<AdminConfigurator>();
        }

        /// <summary>
        /// Determines whether the user has the given admin or user defined security privileges.
        /// </summary>
        /// <returns>True, if the user has any admin privileges; otherwise, false.</returns>
        private static bool HasSystemAdminPrivileges()
        {
            // Either functional area is enough to pass. A privilege for material user-defined
            // fields alone also opens the admin shell.
            string adminFunctionalArea = SecurityLogicAPI.GetResourceKey(AdministrationFunctionalArea.SystemAdmin);
            string materialFunctionalArea = SecurityLogicAPI.GetResourceKey(MaterialSecurityRegistrar.MaterialFunctionalArea.UserDefinedFields);

            // The check short-circuits, so the second area is queried only when the first one
            // fails.
            return SecurityAPI.Instance.CheckIfUserHasAnyPrivilegeForGivenFunctionalArea(adminFunctionalArea) ||
                   SecurityAPI.Instance.CheckIfUserHasAnyPrivilegeForGivenFunctionalArea(materialFunctionalArea);
        }

        /// <summary>
        /// Initializes the validation rules.
        /// </summary>
        private void InitializeValidation()
        {
            // Load the validation rules xml file for this assembly.
            RuleManager.Instance.Load(GetType().Assembly, "LormeNix.Admin.UI.Properties.ValidationRules.xml");
        }
    }
}
