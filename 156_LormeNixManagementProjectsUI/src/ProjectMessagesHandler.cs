using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.Management.Common.UI.Ribbons.Actions.Events;
using LormeNix.Management.Projects.UI.Shell;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using System;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI;

namespace LormeNix.Management.Projects.UI
{
	/// <summary>
	/// This class is used to process the incoming messages.
	/// </summary>
	public sealed class ProjectMessagesHandler:IMessageHandler
	{
		#region Constructors

		/// <summary>
		/// Both subscriptions are made here, so they exist as soon as the router resolves the
		/// handler.
		/// </summary>
		public ProjectMessagesHandler(ICommonDialogService commonDialogService, IEventAggregator eventAggregator, ProjectsShellLauncher launcher, ManagementUserSettings userSettings, IFacilityManagerBC facilityManagerBC)
		{
			_commonDialogService = commonDialogService;
			_eventAggregator = eventAggregator;
			_launcher = launcher;
			_userSettings = userSettings;
			_facilityManagerBC = facilityManagerBC;

			// Handlers run on the UI thread because they open dialogs and shells.
			_eventAggregator.GetEvent<OpenEntityEvent>().Subscribe(OpenEntity,ThreadOption.UIThread);
			_eventAggregator.GetEvent<OpenProductionGroupWindowEvent>().Subscribe(OpenProductionGroupsWindow, ThreadOption.UIThread);
		}

		#endregion Constructors

		#region Fields

		private readonly ICommonDialogService _commonDialogService;
		private readonly IEventAggregator _eventAggregator;
		private readonly ProjectsShellLauncher _launcher;
		private readonly ManagementUserSettings _userSettings;
		private readonly IFacilityManagerBC _facilityManagerBC;

		#endregion Fields

		#region Public API

		/// <summary>
		/// This method is used to process the incoming messages.
		/// </summary>
		/// <param name="message">The message to Process.</param>
		/// <returns>A <see cref="object"/>.</returns>
		public object HandleMessage(object message)
		{
			// Callers must check IsMessageHandled first; for any other message type modelSaved is
			// null and the next line throws.
			var modelSaved = message as IModelSavedMessage;

			// Re-publishes the save as an aggregator event so views can react without knowing
			// about the router.
			_eventAggregator.GetEvent<ModelSavedEvent>().Publish(new ModelSavedEventArgs(modelSaved.ModelId, modelSaved.SmartSyncExcludedStructureIds));

			return true;
		}

		/// <summary>
		/// This method is used to test if the incoming message is to be handled.
		/// </summary>
		/// <param name="message">The message to test.</param>
		/// <returns>True if handled, False if not.</returns>
		public bool IsMessageHandled(object message)
		{
			return message is IModelSavedMessage;
		}
		#endregion

		#region Methods

		/// <summary>
		/// This method Opens a entity within the management application.
		/// </summary>
		/// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OpenEntity(OpenEntityEventArgs args)
		{
			// A value of -1 means there is nothing to open. Requests that do not ask for the
			// simple project shell are left to other handlers.
			if (args.Data.Value == -1 || args.OpenSimpleProjectShell == false)
			{
				return;
			}

			// Work assignments open in a dialog, not in a project shell.
			if (args.EntityName == "WorkAssignment")
			{
				var shellId = args.ShellId;
				// With no shell given, the dialog is attached to the dashboard shell.
				if (args.ShellId == Guid.Empty)
				{
					var dashboardShell = ShellManager.GetShell(ShellNames.DashboardShell);
					shellId = dashboardShell.ShellId;
				}

				// The home facility must be an Organization, or this cast throws.
				var homeFacilityId = ((Organization)_facilityManagerBC.GetHomeFacility()).Id;
				_commonDialogService.ShowWorkAssignmentDialogById(args.Data.Value, homeFacilityId, shellId);
			}
            else if (args.EntityName != "Trip")
			{
				// Trips are ignored here. When OpenInNewWindow is unset, the shell opens in a new
				// window.
				_launcher.OpenShell(args.Data.Key, args.EntityName, args.OpenInNewWindow.GetValueOrDefault(true), args.ShellId);
			}
		}
		#endregion

        #region Events Handling
		private void OpenProductionGroupsWindow(EventArgs args)
		{
            // The shell registered under ProjectSimpleShell must be a ProjectsShell, or this cast
            // throws.
            var simpleShell = (ProjectsShell)ShellManager.GetShell(ShellNames.ProjectSimpleShell);
			simpleShell.OpenProductionGroupsWindow();
		}
        #endregion
    }
}
