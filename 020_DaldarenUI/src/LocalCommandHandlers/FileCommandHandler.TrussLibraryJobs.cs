/*
 * Opens a truss library as a job and builds the command objects for file and help menu entries.
 * OpenTrussLibraryDialog fills the library selection dialog from the job's saved truss library
 * settings when a portal is given, shows it, can save the choice as a scheme and make it active,
 * and returns true only when the chosen library passes the editing check. The chosen name,
 * external path and facility come back through out parameters, which are the inputs OpenLibraryJob
 * takes. OpenLibraryJob opens a trusses-only library job through Program.Services while a
 * JobOpened handler is attached, then creates its views and lets the importer update them. The
 * navigation command properties build their command once and keep it in a field; the static
 * command properties build a new Command on every read.
 */
namespace Daldaren.UI.LocalCommandHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Daldaren.Extensibility.Interface;
    using Daldaren.Interfaces;
    using Daldaren.Interfaces.ConfigFile;
    using Daldaren.Interfaces.Resources;
    using Daldaren.JobNavigation;
    using Daldaren.LocalizedStrings;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.ApplicationUI;
    using Daldaren.ServiceInterfaces.ExternalFile;
    using Daldaren.ServiceManager.ApplicationServices.AccessConfig;
    using Daldaren.ServiceManager.Common.Property;
    using Daldaren.ServiceManager.Common.PropertyTypes;
    using Daldaren.ServiceManager.LocalServices.AccessConfig;
    using Daldaren.ServiceManager.LocalServices.Validation;
    using Daldaren.ServiceManager.TrussDesignEngine.Properties;
    using Daldaren.Shared;
    using Daldaren.Shared.BrowserCache;
    using Daldaren.Shared.DebugTools;
    using Daldaren.Shared.DisplayProperties;
    using DisplayProperties;
    using Daldaren.Shared.Objects;
    using Daldaren.Shared.Utility;
    using Settings = LormeNix.Settings;

    public partial class FileCommandHandler : LocalCommandHandlerBase, IFileCommandHandler
    {
        public bool OpenTrussLibraryDialog(bool allowExternalLibrary, IJobPortalEx portal, out string libraryName, out string externalLibraryPath, out Guid facilityID)
        {
            // The out values are set first so every return path, including a false dialog result,
            // leaves them defined: an empty facility and a null name and path.
            facilityID = Guid.Empty;
            libraryName = null;
            externalLibraryPath = null;
            // The null-conditional chain gives null when there is no portal or no truss library
            // settings on the job, and then these default arguments are used unchanged.
            var displayDialogArgs = ServiceManager.TrussLibraries.TrussLibraryDialogDisplayArgs.Default;
            var trussLibrariesJob = portal?.Job.CreatePropertiesType<DisplayTrussLibrariesJobSettings>()?.ContainedProperties;
            if (trussLibrariesJob != null)
            {
                // Preselects the library last saved on the job, together with its external file
                // path.
                displayDialogArgs = ServiceManager.TrussLibraries.TrussLibraryDialogDisplayArgs.InitializeWithDefaultLibrary(trussLibrariesJob.ExternalLibraryAbsoluteFileName, trussLibrariesJob.SelectedTrussLibrary);
            }

            // The utility starts with the still-empty facility and is only pointed at the chosen
            // one through SetFacility after the dialog returns.
            var libraryUtility = new ServiceManager.TrussLibraries.TrussLibraryUtility(facilityID);
            // The extended creation panel is shown only when external libraries are allowed and a
            // portal exists.
            displayDialogArgs.ShowExtendedCreationPanel = allowExternalLibrary && portal != null;
            // These flags set the dialog's starting check box states; the dialog writes the user's
            // choices back into the same arguments object, which is read after it closes.
            displayDialogArgs.SaveAsScheme = false;
            displayDialogArgs.UseLibraries = false;
            displayDialogArgs.ShowNewLibraryOption = false;
            displayDialogArgs.ShowSaveSchemeCheckbox = true;
            displayDialogArgs.ShowUtilizeLibraryCheckbox = true;

            displayDialogArgs.HideExternalLibraryTab = !allowExternalLibrary;

            // The arguments go by ref so the selection comes back in them; a false result skips to
            // returning false with the defaulted out values.
            if (libraryUtility.ShowUserSelectLibraryDialog(ref displayDialogArgs))
            {
                libraryName = displayDialogArgs.SelectedLibraryName;
                externalLibraryPath = displayDialogArgs.ExternalLibraryPath;
                libraryUtility.SetFacility(displayDialogArgs.FacilityID);
                facilityID = displayDialogArgs.FacilityID;
                if (displayDialogArgs.SaveAsScheme)
                {
                    // Copies the job's current truss library settings, replaces the library name,
                    // use flag and external file name, and saves the result as a scheme named by
                    // StripExternalLibraryName applied to the library name.
                    EntityManager.SchemeTemplateManager.SavePropertiesAsScheme(new DisplayTrussLibrariesJobSettings(portal.Job.CreatePropertiesType<DisplayTrussLibrariesJobSettings>().ContainedProperties)
                    {
                        ContainedProperties =
                        {
                            SelectedTrussLibrary = libraryName, UseLibraries = displayDialogArgs.UseLibraries, ExternalLibraryAbsoluteFileName = externalLibraryPath,
                        },
                    }, ServiceManager.TrussLibraries.TrussLibraryUtility.StripExternalLibraryName(libraryName), true, portal.Job.FacilityAccessor);
                }

                if (displayDialogArgs.UseLibraries)
                {
                    // Makes the chosen library the job's active one when the dialog's
                    // use-libraries option came back set.
                    ServiceManager.TrussLibraries.TrussLibraryUtility.SetTrussLibraryAsActive(libraryName, externalLibraryPath, portal);
                }

                // Saving the scheme and activating the library both happen before this check, so
                // they stay in effect even when the library is rejected here.
                if (libraryUtility.IsValidTrussLibraryForEditing(libraryName, facilityID))
                {
                    return true;
                }

                // A rejected library shows an error message and falls through to return false,
                // while the out values still hold the selection.
                string msg = $"{Strings.Text(Strings.ID.IDS_MFRPLANT_NOQUALIFIEDORBEINGPUBLISHED)}";
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, msg, Strings.Text(Strings.ID.IDS_OPEN_ACTIONFAILED), CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.IDS_MFRPLANT_NOQUALIFIEDORBEINGPUBLISHED.ToString());
            }

            return false;
        }

        private IViewRouter OpenLibraryJob(string libraryName, string externalLibPath, Guid facilityID, IStandaloneFileImporter importer)
        {
            // Stays null when the name fails the length check or OpenJob returns no job.
            IViewRouter job = null;
            // The wait cursor and frame refresh come before the blocking open so the frame is
            // repainted first.
            Cursor.Current = Cursors.WaitCursor;
            mainFrame.Refresh();
            if (FileInfoWrapper.CheckFileNameLength(libraryName))
            {
                // Subscribing before OpenJob lets Services_JobOpened receive the event raised for
                // this job; the handler is removed afterwards whether or not a job came back.
                JobOpenedHandler jobOpenedHandler = Services_JobOpened;
                Program.Services.JobOpened += jobOpenedHandler;
                // Opens without an engineering job file, loads only trusses, ignores the lock file
                // and uses the truss library job style for the given facility.
                OpenJobOptions options = new OpenJobOptions()
                {
                    StructureId = structureId, EngineeringJobFile = string.Empty, TrussLibraryName = libraryName, ExternalTrussLibraryPath = externalLibPath,  OpenTrussesOnly = true, IsLockFileIgnored = true, JobStyle = Settings.JobApplicationStyle.TrussLibrary, LibraryFacilityId = facilityID
                };
                // Passed to OpenJob as its progress reporter.
                ProgressBarIncrementor fakeProgress = new ProgressBarIncrementor(100, 10);
                job = Program.Services.OpenJob(fakeProgress, mainFrame.UniqueAppID, libraryName, options);
                if (job != null)
                {
                    StatusListener.UpdateStatus("Creating View");
                    mainFrame.OpenViewsIntoJob(job);

                    // In trial designer views, saving is switched off on the job portal.
                    if (job.ViewType == ViewType.TrialDesigner)
                    {
                        var jobPortal = job.JobPortalEx();

                        if (jobPortal != null)
                        {
                            jobPortal.SavingIsAllowed = false;
                        }
                    }

                    // The importer gets the new view and an empty path map after the views have
                    // been created.
                    var modifiedPaths = new Dictionary<string, string>();
                    importer.UpdateViewAfterOpen(job as IViewRouterEx, modifiedPaths);

                    Cursor.Current = null;
                }

                Program.Services.JobOpened -= jobOpenedHandler;
                // Runs after every open attempt that passed the length check, whether or not a job
                // was returned.
                ClearNewJobProperties();
            }

            return job;
        }

        /// <summary>
        /// Built on first read and stored in fileMenuNavigationCommand, so later reads return the
        /// same instance; it is created with display disallowed.
        /// </summary>
        private Command FileMenuNavigationCommand
        {
            get
            {
                if (fileMenuNavigationCommand == null)
                {
                    CommandDefinition commandDef = new CommandDefinition((int)Commands.FileMenuNavigation, LocalCommands.FileMenu.ToString(), new Guid("603FE512-8347-4833-B43E-9382278F5ED4"), Strings.ID.IDS_815010_CMD_OPEN, "");
                    fileMenuNavigationCommand = new Command(commandDef, ViewType.AllViews, MenuCategories.File, BarCategories.None);
                    fileMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }

                return fileMenuNavigationCommand;
            }
        }

        /// <summary>
        /// Same pattern as the file menu command, cached in helpMenuNavigationCommand, but in the
        /// result menu category with an invisible bar category.
        /// </summary>
        private Command HelpMenuNavigationCommand
        {
            get
            {
                if (helpMenuNavigationCommand == null)
                {
                    CommandDefinition commandDef = new CommandDefinition((int)Commands.HelpMenuNavigation, LocalCommands.HelpMenu.ToString(), new Guid("365EA175-136D-4471-8E9C-9AC8161FAE81"), Strings.ID.IDS_RESOURCES, "");
                    helpMenuNavigationCommand = new Command(commandDef, ViewType.AllViews, MenuCategories.Result, BarCategories.Invisible);
                    helpMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }

                return helpMenuNavigationCommand;
            }
        }

        /// <summary>
        /// Cached in additionalResourcesMenuNavigationCommand; it differs from the help command by
        /// its definition and the extra position argument passed to Command.
        /// </summary>
        private Command AdditionalResourcesMenuNavigationCommand
        {
            get
            {
                if (additionalResourcesMenuNavigationCommand == null)
                {
                    CommandDefinition commandDef = new CommandDefinition((int)Commands.HelpAdditionalResourcesMenu, LocalCommands.HelpAdditionalResourcesMenu.ToString(), new Guid("29023A84-5822-417F-8A3C-F5A81273F463"), Strings.ID.IDS_ADDITIONALRESOURCESMENU_ITEM, "");
                    additionalResourcesMenuNavigationCommand = new Command(commandDef, ViewType.AllViews, MenuCategories.Result, BarCategories.Invisible, 1);
                    additionalResourcesMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }

                return additionalResourcesMenuNavigationCommand;
            }
        }

        /// <summary>
        /// Cached in licenseMenuNavigationCommand and built with two extra position arguments.
        /// </summary>
        private Command LicenseMenuNavigationCommand
        {
            get
            {
                if (licenseMenuNavigationCommand == null)
                {
                    CommandDefinition commandDef = new CommandDefinition((int)Commands.HelpLicenseMenu, LocalCommands.HelpLicenseMenu.ToString(), new Guid("D7E78B23-AB68-4C96-A227-99B4330BAAB2"), Strings.ID.IDS_INFO_OPENLIC, "");
                    licenseMenuNavigationCommand = new Command(commandDef, ViewType.AllViews, MenuCategories.Result, BarCategories.Invisible, 1, 2);
                    licenseMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }

                return licenseMenuNavigationCommand;
            }
        }

        /// <summary>
        /// Not cached: each read creates a new Command and adds the Ctrl+N shortcut to it.
        /// </summary>
        internal static Command NewJobCommand
        {
            get
            {
                var ncmd = new Command(new CommandDefinition((int)Commands.NewJob, LocalCommands.NewJob.ToString(), new Guid("6925AF06-C883-4e73-8993-FCD1AC329766"), Strings.ID.IDS_NEWJOB, @"standard.newJob.ico"), ViewType.AllViews, MenuCategories.File, BarCategories.None, 0, 1);
                ncmd.AddShortcut(ShortcutPicker.ValidShortcuts.CtrlN);
                return ncmd;
            }
        }

        /// <summary>
        /// Each read returns a new Command that supports all input modes.
        /// </summary>
        internal static Command SaveJobAsCommand
        {
            get
            {
                return new Command(new CommandDefinition((int)Commands.SaveJobAs, LocalCommands.SaveJobAs.ToString(), new Guid("56DBC229-5924-4a26-987D-4F037CB129DF"), Strings.ID.IDS_SAVEAS, @"standard.save.ico"), ViewType.AllViews, MenuCategories.File, BarCategories.Invisible, 1, 1) { SupportedInputModes = Settings.InputMode.AllInputModesSupported };
            }
        }

        /// <summary>
        /// Each read returns a new Command with the Ctrl+O shortcut added.
        /// </summary>
        internal static Command NewFileCommand
        {
            get
            {
                var ncmd = new Command(new CommandDefinition((int)Commands.NewFile, LocalCommands.NewFile.ToString(), new Guid("3F4AF5BD-63B6-4a04-AF56-78299BAC22CB"), Strings.ID.IDS_NEWFILE, @"standard.newfile.ico"), ViewType.AllViews, MenuCategories.File, BarCategories.None);
                ncmd.AddShortcut(ShortcutPicker.ValidShortcuts.CtrlO);
                return ncmd;
            }
        }
    }
}
