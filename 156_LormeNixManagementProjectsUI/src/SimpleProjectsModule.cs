using System;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Shell;
using Prism.Ioc;
using Prism.Modularity;

namespace LormeNix.Management.Projects.UI
{
	/// <summary>
	/// Module entry point that hooks the simple project view into the shell manager and the message
	/// router.
	/// </summary>
	public sealed class SimpleProjectsModule : IModule
	{
		#region Implementation of IModule

		/// <summary>
		/// Notifies the module that it has been initialized.
		/// </summary>
		public void OnInitialized(IContainerProvider containerProvider)
		{
			if (containerProvider == null)
			{
				throw new ArgumentNullException("containerProvider");
			}
			// Registered so the shell manager can open project shells through this launcher.
			ShellManager.ShellLaunchers.Add(containerProvider.Resolve<ProjectsShellLauncher>());

			// Model-saved messages reach this view only through this registration with the default
			// router.
			MessageRouter.DefaultInstance.RegisterHandler(containerProvider.Resolve<ProjectMessagesHandler>());
		}

		/// <summary>
		/// Registers the types in the <see cref="IContainerRegistry"/> m_Container that need to be registered.
		/// </summary>
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}

		#endregion

	}
}
