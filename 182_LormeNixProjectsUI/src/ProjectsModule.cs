using System;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.Projects.UI.Shell;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Unity;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// Defines the <see cref="ProjectsModule" /> class.
    /// </summary>
    public sealed class ProjectsModule : IModule
    {
        /// <summary>
        /// Called to initialize the module.
        /// </summary>
        /// <param name="containerProvider"></param>
        /// <exception cref="ArgumentNullException">Thrown when the containerProvider is null.</exception>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            if (containerProvider == null)
                throw new ArgumentNullException("containerProvider");

            // Validation rules are loaded from an embedded resource in this assembly, so the
            // resource name must match the manifest name exactly or loading fails for this module.
            RuleManager.Instance.Load(this.GetType().Assembly, "LormeNix.Projects.UI.Properties.ValidationRules.xml");

            // The launcher is resolved from the container so its dependencies come from the
            // registrations made in RegisterTypes, which Prism runs before OnInitialized.
            ShellManager.ShellLaunchers.Add(containerProvider.Resolve<ProjectShellLauncher>());

            MessageRouter.DefaultInstance.RegisterHandler(containerProvider.Resolve<ProjectMessagesHandler>());
        }

        /// <summary>
        /// Called to register the types with the container.
        /// </summary>
        /// <param name="containerRegistry"></param>
        /// <exception cref="ArgumentNullException">Thrown when the containerRegistry is null.</exception>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            if (containerRegistry == null)
                throw new ArgumentNullException("containerRegistry");

            var container = containerRegistry.GetContainer();
            // The container extension performs the shell's registrations; it needs the Unity
            // container itself, which is why the registry is unwrapped here.
            container.AddNewExtension<FullProjectShellConfigurator>();
        }

        /// <summary>
        /// The name of the shell this module opens: the project shell's name (ShellNames).
        /// </summary>
        public static string ProjectShellName => LormeNix.Common.UI.ShellNames.ProjectShell;
    }
}
