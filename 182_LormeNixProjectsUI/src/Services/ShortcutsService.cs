/*
 * Opens the shortcut dialogs and launches shortcuts as external processes. Dialog views are built
 * by the Unity container, with per-call values such as the shell id and shortcut passed as
 * constructor parameter overrides. Running a shortcut first resolves its command-line template
 * against the controller's current selection. It then starts, in order of preference, the mapped
 * program for the shortcut's logical output program, the shortcut's own program, or the resolved
 * command line itself. Caught resolve and launch failures are shown in error message boxes and end
 * the call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Shell;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessManagers.Shortcuts;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Infrastructure.LogonComponent;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Services
{
    public class ShortcutsService
    {
        /// <summary>
        /// Builds every dialog view, so each view's constructor dependencies come from this
        /// container unless a parameter override replaces them.
        /// </summary>
        private readonly IUnityContainer _container;

        public ShortcutsService(IUnityContainer container)
        {
            _container = container;
        }

        public void ShowConfigureShortcutsDialog(Guid shellId)
        {
            var view = _container.Resolve<ConfigureShortcutsView>(new ParameterOverride("shellId", shellId));
            view.ShowDialog();
        }

        public bool? ShowAddShortcutDialog(Guid shellId, out ShortcutEntity newShortcut)
        {
            AddEditShortcutView view;
            // In a ProjectsShell the container supplies the controller; in any other shell the
            // controller parameter is overridden with null, so the view gets no projects
            // controller.
            if (ShellManager.GetShellById(shellId) is ProjectsShell)
            {
                // The null shortcut leaves the view to create one; the result is read back from
                // its view model after the dialog closes.
                view = _container.Resolve<AddEditShortcutView>(
                    new ParameterOverride("shellId", shellId),
                    new ParameterOverride("shortcut", new InjectionParameter<ShortcutEntity>(null)));
            }
            else
            {
                view = _container.Resolve<AddEditShortcutView>(
                    new ParameterOverride("shellId", shellId),
                    new ParameterOverride("shortcut", new InjectionParameter<ShortcutEntity>(null)),
                    new ParameterOverride("controller", new InjectionParameter<IProjectsController>(null)));
            }

            bool? result = view.ShowDialog();
            // Assigned whatever the dialog returns, including cancel or null, so callers should
            // check the result before using the shortcut.
            newShortcut = view.ViewModel.Shortcut;
            return result;
        }

        public bool? ShowEditShortcutDialog(ShortcutEntity shortcut, Guid shellId)
        {
            AddEditShortcutView view;
            // Same shell check as in the add dialog: only a ProjectsShell lets the container
            // supply the controller.
            if (ShellManager.GetShellById(shellId) is ProjectsShell)
            {
                view = _container.Resolve<AddEditShortcutView>(
                    new ParameterOverride("shellId", shellId),
                    new ParameterOverride("shortcut", shortcut));
            }
            else
            {
                view = _container.Resolve<AddEditShortcutView>(
                    new ParameterOverride("shellId", shellId),
                    new ParameterOverride("shortcut", shortcut),
                    new ParameterOverride("controller", new InjectionParameter<IProjectsController>(null)));
            }
            
            return view.ShowDialog();
        }

        /// <summary>
        /// A null shortcut does nothing. A null controller passes a null tree view model and a null
        /// selected object to the resolver.
        /// </summary>
        public void ExecuteShortcut(ShortcutEntity shortcut, IProjectsController controller)
        {
            string commandLine;
            if (shortcut != null)
            {
                try
                {
                    // Placeholders in the command line are filled from the selected tree item and
                    // the cached object; a failed resolve shows the reason and nothing is
                    // launched.
                    commandLine = ShortcutEntityManagerBC.ResolveCommandLine(shortcut.CommandLine,
                        controller?.SelectedTreeViewModel,
                        controller?.CachedSelectedObject as BaseEntity, shortcut.BusinessObjectMetadataId);
                }
                catch (ResolveShortcutCommandLineException ex)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.Shortcut_ResolvingError,
                        new[] { ex.Message });
                    return;
                }

                // A logical output program takes precedence even when Program is also set; an
                // unmapped one is reported as an error and does not fall back to Program.
                if (shortcut.OutputLogicalProgramId.HasValue)
                {
                    string programPath;
                    Guid userId = LogonAPI.Instance.CurrentlyLoggedInUserId;
                    // The bool result of TryGetBestProgramPath is ignored; only whether
                    // programPath ends up blank decides the outcome. The lookup is keyed by the
                    // current user and that user's facility.
                    ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>()
                        .TryGetBestProgramPath(shortcut.OutputLogicalProgramId.Value, 
                            userId, LoggedInUserHelper.FacilityIdFromUserId(userId), out programPath);
                    if (!string.IsNullOrWhiteSpace(programPath))
                    {
                        ProcessStart(programPath, commandLine);
                    }
                    else
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.Shortcut_Error,
                            new[] { Resource.Shortcut_LogicalProgramError });
                    }
                }
                else if (!string.IsNullOrWhiteSpace(shortcut.Program))
                {
                    ProcessStart(shortcut.Program, commandLine);
                }
                else if (!string.IsNullOrWhiteSpace(commandLine))
                {
                    // With neither a program nor a logical program, the resolved command line
                    // itself is started as the file name with no arguments.
                    ProcessStart(commandLine, null);
                }
                else
                {
                    MessageBoxEx.ShowErrorMessages(Resource.Shortcut_Error,
                        new[] { Resource.Shortcut_NoProgramOrCommand });
                }
            }
        }

        /// <summary>
        /// Only Win32Exception is caught and reported. Any other exception thrown by Process.Start
        /// propagates to the caller.
        /// </summary>
        private void ProcessStart(string fileName, string arguments)
        {
            try
            {
                Process.Start(fileName, arguments);
            }
            catch (Win32Exception e)
            {
                // The message includes the system error text, the file name and the arguments, so
                // the user can see what was tried.
                MessageBoxEx.ShowErrorMessages(Resource.Shortcut_Error,
                    new[] { string.Format(Resource.Shortcut_LaunchError, e.Message, fileName, arguments) });
            }
        }
    }
}
