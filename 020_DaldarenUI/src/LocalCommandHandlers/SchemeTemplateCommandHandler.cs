/*
 * Provides the command handler behind the Settings menu. It builds the menu entries for job,
 * facility, library, program and combined settings, materials management, activation reset and
 * quick input customization, and it toggles the structure user modes. The host routes a command
 * here through RouteCommand, which records it in the static currentCommand. GetNextCommandStep
 * then fills a CommandStep with a property grid, and CommandStepUserResults applies what the user
 * edited. The Library Manager takes its own path: it can be suspended while a Write or Assign view
 * is open and resumed later, with its step kept in SuspendedStep. The color and shortcut
 * categories are added to the program settings grid here and taken back out before the rest of the
 * grid is applied.
 */
namespace Daldaren.UI.LocalCommandHandlers
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using DevComponents.DotNetBar;
  using LormeNix.DisplayProperties;
  using LormeNix.Settings;
  using Daldaren.Configuration;
  using Daldaren.Materials;
  using Daldaren.Security;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties;
  using Daldaren.Shared.DrawingPrimitives;
  using Daldaren.Shared.UI;
  using Daldaren.Shared.UI.QuickInputForm;
  using Daldaren.Utilities;
  using Daldaren.Interfaces;
  using Daldaren.ServiceInterfaces;
  using Daldaren.Structure.Interfaces;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Infrastructure.SecurityFramework.SecurityLogic.Entity;
  using LormeNix.Common.SecurityLogic;
  using LormeNix.Foundation.Utilities;
  using LormeNix.Infrastructure.LogonComponent;
  // The command views are read as ControllersFactory.ViewType: ViewType is in Daldaren.Shared.
  using ControllersFactory = Daldaren.Shared;

  /// <summary>
  /// Handles the Settings menu commands. The command being run is held in a static field, so every
  /// instance of this handler shares it.
  /// </summary>
  public class SchemeTemplateCommandHandler : LocalCommandHandlerBase, ICommandHandler
  {
    #region Fields

    /// <summary>
    /// Static, so the command recorded by one handler instance is seen by every instance.
    /// RouteCommand sets it, and AbortCommand, ClearCurrentCommandState, UpdateAllViews and some
    /// CommandStepUserResults branches reset it to NoCommand.
    /// </summary>
    private static LocalCommands currentCommand = LocalCommands.NoCommand;

    private static readonly Guid Group1ID = new Guid("74F119BF-51B3-4d14-A901-FFFB395F8671");
    private static readonly Guid ManageJobSettingsID = new Guid("43E2EB7C-12A2-4c22-B346-D6EEBB32A4E4");
    private static readonly Guid LibraryManagerID = new Guid("BBBE42EB-373F-4388-8430-1EF233FD5AE2");

    private static readonly Guid Group2ID = new Guid("B6BEFCF2-6350-472a-8413-EA4385575011");
    private static readonly Guid ProgramSettingsID = new Guid("4E91AD3C-E225-4c43-817E-01D524C2C59B");
    private static readonly Guid MaterialsManagementID = new Guid("0048BFE9-A79E-4f5f-BAE4-9FBC00909109");
    private static readonly Guid ResetActivationID = new Guid("DB09FDF2-594F-498f-8534-EC8BA1B9A941");
    /// <summary>
    /// Read from ApplicationModeSettings once, when the handler is built. After that only the mode
    /// toggles in RouteCommand change it, and they push each new value to
    /// Program.Services.CurrentUserMode.
    /// </summary>
    private UserMode currentUserMode = ApplicationModeSettings.CurrentUserMode;
    private MainFrame mainFrame = null;
    private DotNetBarManager dotNetBarManager = null;
    /// <summary>
    /// Created in GetNextCommandStep for ManageJobSettings and used once in CommandStepUserResults,
    /// which sets it back to null.
    /// </summary>
    private VisibilitySwitches.SwitchSchemeHelper switchSchemeHelper;

    /// <summary>
    /// Backing field of IsDialogSuspended. OnDialogSuspended writes it directly, while the property
    /// setter also updates the MainFrame statics.
    /// </summary>
    private bool isDialogSuspended;

    /// <summary>
    /// The file name of the Material Manager executable.
    /// </summary>
    private string materialsManagementExe = "Materials.exe";

    /// <summary>
    /// Created lazily by the SetupMenuNavigationCommand property, so every AddCommands call adds
    /// its sub-commands to the same parent command.
    /// </summary>
    private Command setupMenuNavigationCommand; // A group of commands that open their own windows

    #endregion

    /// <summary>
    /// Keeps the frame and, when the frame has a CommandUI, its bar manager. With a null frame both
    /// fields stay null.
    /// </summary>
    public SchemeTemplateCommandHandler(MainFrame frame)
    {
      if (frame != null)
      {
        this.mainFrame = frame;
        if (frame.CommandUI != null)
        {
          this.dotNetBarManager = frame.CommandUI.BarManager;
        }
      }
    }

    /// <summary>
    /// The Library Manager step kept between runs. DoLibraryManagerCommand reuses it so edits made
    /// before a suspension carry over, and ClearCurrentCommandState drops it.
    /// </summary>
    private CommandStep SuspendedStep { get; set; }

    /// <summary>
    /// Mirrors the flag into the static MainFrame.IsDialogSuspended. Clearing the flag also sets
    /// MainFrame.ActionTrigger to null, so the frame-wide state follows this handler's Library
    /// Manager state.
    /// </summary>
    private bool IsDialogSuspended
    {
      get { return this.isDialogSuspended; }
      set
      {
        MainFrame.IsDialogSuspended = this.isDialogSuspended = value;
        if (!this.isDialogSuspended)
        {
          MainFrame.ActionTrigger = null;
        }
      }
    }

    /// <summary>
    /// Saves the parked Library Manager grid, if there is one, and marks the dialog as suspended.
    /// Because it writes the field and not the property, MainFrame.IsDialogSuspended and
    /// ActionTrigger are left as they are.
    /// </summary>
    internal void OnDialogSuspended()
    {
      if (SuspendedStep != null)
      {
        Program.Services.SaveLibraryManagerPropertyGrid(SuspendedStep);
      }
      isDialogSuspended = true;
    }

    #region ICommandHandler Members

    /// <summary>
    /// Handler asked to generate a system dialog (Serial Number, LogInBox)
    /// </summary>
    /// <param name="type"></param>
    public override void RequestSystemDialog(SystemDialogType type)
    {
      // A serial number request is answered by running the LibraryManager command through the
      // application portal. Every other dialog type is ignored.
      if (type == SystemDialogType.SerialNumber)
      {
        Program.AppPortal.DoCommand((int)LocalCommands.LibraryManager);
      }
    }

    /// <summary>
    /// If commandID matches one of the commands in this handler return true, otherwise false
    /// </summary>
    /// <param name="commandID"></param>
    /// <returns></returns>
    public override bool IsMyCommand(int commandID)
    {
      // The check goes by enum order. Any LocalCommands value that falls between SettingsMenu and
      // MaterialsManagement, or between CustomizeQuickInput and ResetActivation, is claimed by
      // this handler. Reordering or inserting enum members therefore changes which commands get
      // routed here.
      var command= ((LocalCommands)commandID);
      if ((command >= LocalCommands.SettingsMenu && command <= LocalCommands.MaterialsManagement) || (command >= LocalCommands.CustomizeQuickInput && command <= LocalCommands.ResetActivation))
      {
        return true;
      }

      return false;
    }

    public override LicenseCategory GetCommandLicense(int commandID)
    {
        // SettingsMenu and ProgramSettings need the Customization license. Every other command ID
        // uses the license the base class returns.
        if (((LocalCommands)commandID) == LocalCommands.SettingsMenu || ((LocalCommands)commandID) == LocalCommands.ProgramSettings)
        {
            return LicenseCategory.Customization;
        }
        else
            return base.GetCommandLicense(commandID);
    }

    /// <summary>
    /// Update the clues on the menu commands in response to a current context change in this or other processors
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="args"></param>
    public override void UpdateUIClues(Command cmd, IUICommandArgs args)
    {
      // Reads the handler's own copy of the user mode. The copy changes only through the toggles
      // in RouteCommand.
      UserMode mode = this.currentUserMode;
      // Every command starts out enabled. The cases below may disable it or change its Checked
      // state, and unlisted commands return with Enabled left true.
      cmd.Enabled = true;

      switch ((LocalCommands)cmd.CommandID)
      {
        case LocalCommands.Joist_Mode:
          // A mode shows as checked when all of its bits are set in the current mode. For example,
          // with Joist_Layout | Truss_Layout set, Joist_Mode and Truss_Mode are checked and
          // WoodWall_Mode is not.
          cmd.Checked = ((mode & StructureUserMode.Joist_Layout) == StructureUserMode.Joist_Layout);
          break;
        case LocalCommands.Truss_Mode:
          cmd.Checked = ((mode & StructureUserMode.Truss_Layout) == StructureUserMode.Truss_Layout);
          break;
        case LocalCommands.WoodWall_Mode:
          cmd.Checked = ((mode & StructureUserMode.Wood_Wall) == StructureUserMode.Wood_Wall);
          break;
        case LocalCommands.WallPanelization_Mode:
          cmd.Checked = ((mode & StructureUserMode.Wall_Panelization) == StructureUserMode.Wall_Panelization);
          break;
        case LocalCommands.LibraryManager:
          // The Library Manager entry is disabled while its dialog is suspended, so a second
          // instance cannot be started over the parked one.
          cmd.Enabled = !this.IsDialogSuspended;
          break;
        case LocalCommands.FacilitySettings:
          cmd.Visible = true;
          cmd.Enabled = true;
          break;
        case LocalCommands.AllSettings:
          cmd.Visible = true;
          cmd.Enabled = true;
          break;
        case LocalCommands.MaterialsManagement:
        case LocalCommands.CompareJobSettings:
        case LocalCommands.CustomizeQuickInput:
        case LocalCommands.UserWorkingModes:
          break;
        default:
          return;
      }
    }

    /// <summary>
    /// SupportedInputModes provides a bit pattern of supported input modes.
    /// This hander supports all input modes
    /// </summary>
    public override InputMode SupportedInputModes
    {
      get
      {
        return InputMode.AllInputModesSupported;
      }
    }

    /// <summary>
    /// Abort the command for this command handler
    /// </summary>
    /// <returns></returns>
    public override bool AbortCommand()
    {
       // While a Library Manager dialog is suspended, the abort is ignored. currentCommand keeps
       // its value and HasActiveCommand stays true, but the method still reports success.
       if(!MainFrame.IsDialogSuspended)
        currentCommand = LocalCommands.NoCommand; 
      return true;
    }

    /// <summary>
    /// Command route from the frame to the command handler.
    /// </summary>
    /// <param name="command">command information</param>
    /// <param name="viewType"></param>
    /// <returns>true for null command</returns>
    public override bool RouteCommand(Command command, ViewType viewType)
    {
      bool result = false;
      // Recorded before the switch, so even an ID that no case handles replaces the current
      // command and leads to a false return.
      currentCommand = (LocalCommands)command.CommandID;

      switch (currentCommand)
      {
        case LocalCommands.LibraryManager:
          result = false;
          // The Library Manager runs right away, inside DoLibraryManagerCommand, and does not go
          // through the GetNextCommandStep path, so the route result is false.
          DoLibraryManagerCommand();
          break;
        case LocalCommands.ProgramSettings:
        case LocalCommands.ManageJobSettings:
        case LocalCommands.FacilitySettings:
        case LocalCommands.AllSettings:
        case LocalCommands.MaterialsManagement:
        case LocalCommands.CustomizeQuickInput:
        case LocalCommands.ResetActivation:
          // These commands build their dialog or action later, in GetNextCommandStep, which
          // switches on the currentCommand stored above.
          result = true;
          break;

        case LocalCommands.Joist_Mode:
        case LocalCommands.Truss_Mode:
        case LocalCommands.WoodWall_Mode:
        case LocalCommands.WallPanelization_Mode:
          // The toggle state is read from the registered menu command. If that command is not
          // found, the mode stays unchanged but the route still returns true.
          Command menuCommand = AllValidCommands.FindID(command.CommandID);

          if (menuCommand != null)
          {
            bool curCheckState = menuCommand.Checked;
            UserMode namedMode = null;
            switch ((LocalCommands)command.CommandID)
            {
              case LocalCommands.Joist_Mode:
                namedMode = LormeNix.Settings.StructureUserMode.Joist_Layout;
                break;
              case LocalCommands.Truss_Mode:
                namedMode = LormeNix.Settings.StructureUserMode.Truss_Layout;
                break;
              case LocalCommands.WoodWall_Mode:
                namedMode = LormeNix.Settings.StructureUserMode.Wood_Wall;
                break;
              case LocalCommands.WallPanelization_Mode:
                namedMode = LormeNix.Settings.StructureUserMode.Wall_Panelization;
                break;
              default:
                namedMode = null;
                break;
            }

            if (namedMode != null)
            {
              // Clicking a checked mode clears it from the current set, leaving the other modes.
              // Clicking an unchecked mode ORs it into the current set.
              if (curCheckState)
              {
                // Example: with Joist_Layout | Truss_Layout set, clicking the checked Truss_Mode
                // leaves Joist_Layout alone. Clicking the unchecked WoodWall_Mode instead gives
                // Joist_Layout | Truss_Layout | Wood_Wall.
                this.currentUserMode &= ~namedMode;
              }
              else
              {
                this.currentUserMode |= namedMode;
              }
              // The menu state, the service-wide mode and the frame's command UI are all updated.
              // UpdateUIClues then recomputes Checked for each mode from the new bits.
              menuCommand.Checked = !curCheckState;
              Program.Services.CurrentUserMode = this.currentUserMode;
              this.mainFrame.UpdateUICommands();
            }
          }

          result = true;
          break;
      }
      return result;
    }

    /// <summary>
    /// Property that returns true if there is an active command.  Basically, if there is a command where you are
    /// expecting a command step or group of command steps to complete.  For example, Select is an "Active" command, but
    /// many others are not.  These "other commands" such as Show ObjectInfo, are considered by definition to be "Passive"
    /// </summary>
    /// <returns></returns>
    public override bool HasActiveCommand()
    {
      // Mode toggles also leave currentCommand set to their ID, so this stays true until something
      // resets the command to NoCommand.
      return (currentCommand != LocalCommands.NoCommand);
    }

    /// <summary>
    /// Builds the parent Settings command once per handler instance. It is marked not to be
    /// displayed as a command of its own, and it serves only as the holder of the sub-commands
    /// added in AddCommands.
    /// </summary>
    private Command SetupMenuNavigationCommand
    {
      get
      {
        if (this.setupMenuNavigationCommand == null)
        {
          CommandDefinition definition = new CommandDefinition((int)LocalCommands.SettingsMenu, LocalCommands.SettingsMenu.ToString(),
                                                              new Guid("41903757-BCC7-4575-A7C2-D2E351D268A1"), LocalizedStrings.Strings.ID.MENU_SETTINGS, string.Empty);
          this.setupMenuNavigationCommand = new Command(definition, ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 0, 0);
          this.setupMenuNavigationCommand.AllowCommandToBeDisplayed = false;
        }

        return this.setupMenuNavigationCommand;
      }
    }

    /// <summary>
    /// Add our commands to the application global CommandArray collection
    /// </summary>
    public override void AddCommands()
    {
      // The viewer application gets this entry without a privilege check. Otherwise the user needs
      // Update or Administrator rights on ManageJobDefaults. The same pattern guards the Library
      // Manager, Program Settings and Facility Settings entries.
      bool hasPermission = SecurityChecker.IsViewerApplication || CheckPermissions(StructurePermission.ManageJobDefaults);
      if (hasPermission)
      {
        Command manageJobSettingsCommand = new Command(new CommandDefinition((int)LocalCommands.ManageJobSettings, LocalCommands.ManageJobSettings.ToString(), ManageJobSettingsID, LocalizedStrings.Strings.ID.SETTINGS_MANAGE_JOB_SETTINGS, "general.buildingStyleManager.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 0, 5);
        SetupMenuNavigationCommand.SubCommands.Add(manageJobSettingsCommand);
      }

      hasPermission = SecurityChecker.IsViewerApplication || CheckPermissions(StructurePermission.Libraries);
      if (hasPermission)
      {
        Command libraryManagerCommand = new Command(new CommandDefinition((int)LocalCommands.LibraryManager, LocalCommands.LibraryManager.ToString(), LibraryManagerID, LocalizedStrings.Strings.ID.SETTINGS_LIBRARY_MANAGER, "ui.viewMenu.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 1, 0);
        SetupMenuNavigationCommand.SubCommands.Add(libraryManagerCommand);
      }

      hasPermission = SecurityChecker.IsViewerApplication || CheckPermissions(StructurePermission.ProgramSettings);
      if (hasPermission)
      {
        Command programSettingsCommand = new Command(new CommandDefinition((int)LocalCommands.ProgramSettings, LocalCommands.ProgramSettings.ToString(), ProgramSettingsID, LocalizedStrings.Strings.ID.SETTINGS_PROGRAM_SETTINGS, "general.programSettings.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 2, 0);
        SetupMenuNavigationCommand.SubCommands.Add(programSettingsCommand);
      }

      hasPermission = SecurityChecker.IsViewerApplication || CheckPermissions(StructurePermission.FabricationSettings);
      // Facility Settings also requires SecurityChecker.IsStructure, even for the viewer
      // application. Its caption depends on whether the current configuration is OptiGable.
      if (SecurityChecker.IsStructure && hasPermission)
      {
        Command facilitySettingsCommand = new Command(new CommandDefinition((int)LocalCommands.FacilitySettings,
            LocalCommands.FacilitySettings.ToString(),
            new Guid("A04E6C58-D8DE-4E0F-8C48-FFE9DC53314E"),
            ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.OptiGable) ? LocalizedStrings.Strings.ID.SETTINGS_FACILITY_SETTINGS_PFM : LocalizedStrings.Strings.ID.SETTINGS_FACILITY_SETTINGS,
             "General.FacilitySettings.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 3, 0);

        SetupMenuNavigationCommand.SubCommands.Add(facilitySettingsCommand);
      }

      // All Settings, Materials Management, Reset Activation and Customize Quick Input are added
      // without any permission check. The finer read-only rules are applied later, when their
      // grids are built.
      Command allSettingsCommand = new Command(new CommandDefinition((int)LocalCommands.AllSettings, LocalCommands.AllSettings.ToString(), new Guid("C175D539-88BD-4ABC-A279-0530CB79AE8C"), LocalizedStrings.Strings.ID.PREFERENCE_AND_OPTION_PANEL, "manageAllSettings.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 3, 0);
      SetupMenuNavigationCommand.SubCommands.Add(allSettingsCommand);

      Command materialsManagementCommand = new Command(new CommandDefinition((int)LocalCommands.MaterialsManagement, LocalCommands.MaterialsManagement.ToString(), MaterialsManagementID, LocalizedStrings.Strings.ID.FILE_MATERIALS_MANAGER, "application.materialManagement.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 4, 0);
        SetupMenuNavigationCommand.SubCommands.Add(materialsManagementCommand);

        Command resetActivation = new Command(new CommandDefinition((int)LocalCommands.ResetActivation, LocalCommands.ResetActivation.ToString(), ResetActivationID, LocalizedStrings.Strings.ID.MENU_RESET_ACTIVATION, "activationKeys.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.Tools, BarCategories.Visible, 5, 0);
        SetupMenuNavigationCommand.SubCommands.Add(resetActivation);

        // Placed in the ToolsQuickInput menu category, unlike the other sub-commands, which use
        // Tools.
        Command customizeQuickInputCommand = new Command(new CommandDefinition((int)LocalCommands.CustomizeQuickInput, LocalCommands.CustomizeQuickInput.ToString(), new Guid("B7B95632-08B1-4D6B-B05C-FEF1C68E5F33"), LocalizedStrings.Strings.ID.SETTINGS_CUSTOMIZE_QUICK_INPUT, "general.settings.ico"), ControllersFactory.ViewType.AllViews, MenuCategories.ToolsQuickInput, BarCategories.Visible, 0, 0);
        SetupMenuNavigationCommand.SubCommands.Add(customizeQuickInputCommand);

      // Registers the parent together with all the sub-commands collected above. Commands whose
      // permission check failed are simply left out of the menu.
      AllValidCommands.Add(SetupMenuNavigationCommand);
    }

    /// <summary>
    /// Grants access when the current user's privilege for the given permission has the Update or
    /// Administrator flag. Any other combination, such as read-only access, returns false.
    /// </summary>
    private static bool CheckPermissions(StructurePermission perm)
    {
      Privilege p = LormeNix.Common.SecurityLogic.SecurityLogicAPI.GetCurrentUserPrivilege(perm);
      if (p.HasFlag(Privilege.Update) || p.HasFlag(Privilege.Administrator))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Walks down the program settings routing path, displaying the PropertyGrid and going to the program settings path on success
    /// </summary>
    /// <returns></returns>
    public override CommandStep GetNextCommandStep()
    {
      // Changes the cursor to an hour glass while the command step is being processed.
      Cursor cursor = Cursor.Current;
      // The previous cursor is restored once the switch finishes. Each case runs synchronously
      // before that happens.
      Cursor.Current = Cursors.WaitCursor;

      // Commands that fill no grid, such as ResetActivation, MaterialsManagement or a failed
      // password check, return this empty step.
      CommandStep commandStep = new CommandStep();

      switch (currentCommand)
      {
        case LocalCommands.CustomizeQuickInput:
          // The quick input dialog is shown modally inside this call. The step passed in is not
          // filled.
          DoCustomizeQuickInputDialog(commandStep, currentCommand);
          break;

        case LocalCommands.ProgramSettings:
          // park this where we can get a hold of it from all the property containers
          commandStep = GetProgramSettings(this.mainFrame, this.ObjectAction_FindColorSetting);
          break;

        case LocalCommands.ManageJobSettings:
          // When the password check fails, the step stays empty and no visibility scheme helper is
          // created.
          if (PasswordAPI.Instance.CheckMi2000Password() == true)
          {
            Program.Services.ManageSettingsPropertyGrid(commandStep, false);

            DisplayPropertiesBase displayPropertiesCollection = commandStep.ModalGridStyle.Properties;
            // CheckReadOnlyPermissions is true for users with neither Update nor Administrator.
            // Such users can open the grid but cannot edit it.
            if (CheckReadOnlyPermissions(StructurePermission.ManageJobDefaults))
            {
              // Makes the whole job settings grid read-only, including nested items, for users
              // without Update or Administrator rights on ManageJobDefaults.
              DisplayPropertiesBaseUtilities.SetPropertyReadOnly(displayPropertiesCollection, true, true);
            }
              
            this.switchSchemeHelper = new VisibilitySwitches.SwitchSchemeHelper(this.mainFrame);
            // The helper subscribes to the visibility scheme items in this grid.
            // CommandStepUserResults later reads its result from the same helper instance.
            this.switchSchemeHelper.InitializeVisibilitySwitchSchemeHandlers(displayPropertiesCollection);
          }

          break;

        case LocalCommands.FacilitySettings:
          Program.Services.ManageFacilitySettingsPropertyGrid(commandStep, false);
          if (CheckReadOnlyPermissions(StructurePermission.FabricationSettings))
          {
            DisplayPropertiesBaseUtilities.SetPropertyReadOnly(commandStep.ModalGridStyle.Properties, true, true);
          }
          break;

        case LocalCommands.AllSettings:
          Program.Services.ManageAllSettingsPropertyGrid(commandStep, false);

          // Each category of the combined grid is matched by its localized display name. A
          // category is made read-only only if the user lacks rights for the permission that
          // matches that name.
          foreach (var category in commandStep.ModalGridStyle.Properties.OfType<PropertyGridListContainer>())
          {
            string containerName = category.ContainerName;
            // Facility settings may appear under either the standard or the OptiGable caption, so
            // both names are tested against the FabricationSettings permission.
            if (CheckReadOnlyPermissions(StructurePermission.FabricationSettings) && (containerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_FACILITY_SETTINGS))
              || containerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_FACILITY_SETTINGS_PFM))))
            {
              DisplayPropertiesBaseUtilities.SetPropertyReadOnly(category, true, true);
            }
            else if (CheckReadOnlyPermissions(StructurePermission.ManageJobDefaults) && containerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_JOB_SETTINGS)))
            {
              DisplayPropertiesBaseUtilities.SetPropertyReadOnly(category, true, true);
            }
            else if (CheckReadOnlyPermissions(StructurePermission.Libraries) && containerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_LIBRARY_MANAGER)))
            {
              DisplayPropertiesBaseUtilities.SetPropertyReadOnly(category, true, true);
            }
            else if (containerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_PROGRAM_SETTINGS)))
            {
              if (CheckReadOnlyPermissions(StructurePermission.ProgramSettings))
              {
                DisplayPropertiesBaseUtilities.SetPropertyReadOnly(category, true, true);
              }
              DisplayColorLineStyleCategory colorsetting = GetColorAndLineStyleSettings();
              // The new color category borrows the first action of the Program Settings category,
              // so that category must have at least one action.
              colorsetting.Actions.Add(category.Actions[0]);

              category.Add(colorsetting);
              AddColorSettingsFindSelectedObject(colorsetting, this.mainFrame, this.ObjectAction_FindColorSetting);

              // Build the shortcut properties.
              this.AddShortcutSettings(category);

              // Sorting comes last so the color and shortcut entries added above take their sorted
              // place among the existing settings.
              category.Sort(false);
            }
          }

          break;

        case LocalCommands.ResetActivation:
          // Resets the registration right when the step is requested. No dialog is built here, and
          // the returned step is empty.
          SecurityChecker.ResetRegistration();
          break;

        case LocalCommands.MaterialsManagement:
          // Reads DBEnvironment only for the effect of its getter, and discards the value.
          _ = Program.Services.DBEnvironment;
          // The Materials dialog is opened only if the file named by materialsManagementExe exists
          // in the program folder. If it is missing, an error box is shown instead.
          if (File.Exists((Path.Combine(ConfigPathInfo.ProgramPath, this.materialsManagementExe))))
          {
            this.LaunchMaterials();
          }
          else // .exe cannot be found at the specified location.
          {
            MessageBox.Show(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.MATERIALS_MANAGEMENT_NOT_FOUND), LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.MATERIALS_MANAGEMENT_SOSTWARE_NOT_FOUND_CAPTION), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          break;
      }

      // Resets the cursor to the default setting.
      Cursor.Current = cursor;

      return commandStep;
    }

    /// <summary>
    /// Gets the program settings
    /// </summary>
    /// <returns>Program Setting Command Step</returns>
    internal static CommandStep GetProgramSettings(MainFrame mainFrame, ObjectActionTriggeredEventHandler handler = null)
    {
      CommandStep commandStep = new CommandStep();

      // get the base program settings machinery
      Program.Services.ProgramSettingsPropertyGrid(commandStep, false);

      // create the ui for colors
      DisplayColorLineStyleCategory colorsetting = GetColorAndLineStyleSettings();

      // insert the color preference
      AddUIProgramSetting(commandStep.ModalGridStyle, colorsetting);

      // lets try to add the match color color
      AddColorSettingsFindSelectedObject(colorsetting, mainFrame, handler);
      
      // create the ui for shortcut keys
      ShortcutProperties shrtctProps = new ShortcutProperties();
      if (shrtctProps != null)
      {
        // The shortcut category is built from the current runtime shortcut list.
        // ExtractAndSaveShortcuts later writes the edited list back to the same
        // RuntimeDrawingDataManager property.
        shrtctProps.Shortcuts = RuntimeDrawingDataManager.CommandsAndShortcuts;
        DisplayShortcutProperties shrtcteDPrp = new DisplayShortcutProperties(shrtctProps);

        // insert the shortcut key preferences
        AddUIProgramSetting(commandStep.ModalGridStyle, shrtcteDPrp);
      }

      if (CheckReadOnlyPermissions(StructurePermission.ProgramSettings))
      {
        // The read-only rule is applied after the color and shortcut categories are inserted, so
        // those categories are locked along with the rest.
        DisplayPropertiesBaseUtilities.SetPropertyReadOnly(commandStep.ModalGridStyle.Properties, true, true);
      }

      // resort the all settings container
      commandStep.ModalGridStyle.Properties.Sort(false);

      // return the command step
      return commandStep;
    }

    /// <summary>
    /// Takes a snapshot of the current view defaults (color-by mode, texture flag, color options
    /// and line options) as the starting values of the color category.
    /// </summary>
    private static DisplayColorLineStyleCategory GetColorAndLineStyleSettings()
    {
      ViewProperties viewDefaultProperties = ProgramSettings.ViewProperties;

      // create the ui for colors
      DisplayColorLineStyleCategory colorsetting = new DisplayColorLineStyleCategory(new ColorLineStyleCategoryProperties(viewDefaultProperties.ColorMemberBy, viewDefaultProperties.EnableTextures, viewDefaultProperties.ColorOptions, viewDefaultProperties.LineOptions));

      return colorsetting;
    }

    /// <summary>
    /// Adds a shortcut category straight into the given container. Unlike GetProgramSettings, it
    /// attaches no default action.
    /// </summary>
    private void AddShortcutSettings(PropertyGridListContainer propertySet)
    {
      ShortcutProperties shrtctProps = new ShortcutProperties();
      if (shrtctProps != null)
      {
        shrtctProps.Shortcuts = RuntimeDrawingDataManager.CommandsAndShortcuts;
        DisplayShortcutProperties shrtcteDPrp = new DisplayShortcutProperties(shrtctProps);

        // insert the shortcut key preferences
        propertySet.Add(shrtcteDPrp);
      }
    }

    /// <summary>
    /// The inverse of CheckPermissions, except that the viewer application is never made read-only.
    /// Example: a user holding only a read privilege gets true, so the grid opens but cannot be
    /// edited.
    /// </summary>
    private static bool CheckReadOnlyPermissions(StructurePermission perm)
    {
      if (SecurityChecker.IsViewerApplication)
      {
        return false;
      }

      Privilege p = SecurityLogicAPI.GetCurrentUserPrivilege(perm);
      // True for users with neither Update nor Administrator. The viewer application never
      // gets read-only grids.
      return !p.HasFlag(Privilege.Update) && !p.HasFlag(Privilege.Administrator);
    }

    #region sample Routines

    /// <summary>
    /// Shows the customize quick input dialog and saves the chosen quick input layout.
    /// </summary>
    /// <param name="step"></param>
    /// <param name="currentCommand"></param>
    private void DoCustomizeQuickInputDialog(CommandStep step, LocalCommands currentCommand)
    {
      try
      {
        // Builds a Guid-to-command lookup of every command in the frame. Both the quick command
        // tree and the customize form work from this lookup.
        CommandArray commands = this.mainFrame.UICommands().AllCommands;
        Dictionary<Guid, Command> allCommands = new Dictionary<Guid, Command>();
        CommandInterface.BuildRibbonLookupTable(commands, allCommands, false);

        CommandTree tree = null;
        try
        {
          // Failing to get the command tree is reported with a message box and then treated like a
          // missing tree, which ends the method without showing the form.
          tree = this.mainFrame.CommandUI.CommandTree;
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
          tree = null;
        }

        if (tree == null) // No License
        {
          return;
        }

        // A saved layout stream takes priority. Without one, the default quick commands are built
        // from the full command lookup.
        if (this.mainFrame.CommandUI.QuickInputProperties.Stream != null)
        {
          CommandTree.BuildQuickCommandsFromSavedData(this.mainFrame.CommandUI.QuickInputProperties.Stream, allCommands);
        }
        else
        {
          CommandTree.BuildQuickCommands(allCommands, true);
        }

        CustomizeQuickInputForm editQuickInput = new CustomizeQuickInputForm(allCommands);
        if (editQuickInput.ShowDialog() == DialogResult.OK)
        {
          // The time stamp is set on every OK, whether the user saved a layout or restored the
          // defaults.
          this.mainFrame.CommandUI.QuickInputProperties.TimeStampOfSaveChanges = DateTime.Now;
          if (editQuickInput.RestoreDefaults)
          {
            // Clearing the stream and persisting it makes the next run fall back to
            // BuildQuickCommands, which builds the default layout.
            this.mainFrame.CommandUI.QuickInputProperties.Stream = null;
            Program.Services.SetProgramSetting<QuickInputLayoutProperties>(this.mainFrame.CommandUI.QuickInputProperties);
            this.mainFrame.QuickCommandWrapper.InitializeAccordion(CommandTree.QuickCommand);
          }
          else
          {
            // Saving into QuickInputProperties first fills the stream, and the quick commands are
            // then rebuilt from that stream. Alphabetical ordering is turned off so the saved
            // order is kept.
            CommandTree.SaveQuickInput(this.mainFrame.CommandUI.QuickInputProperties);
            Program.Services.SetProgramSetting<QuickInputLayoutProperties>(this.mainFrame.CommandUI.QuickInputProperties);
            this.mainFrame.QuickCommandWrapper.Options.KeepInAlphaOrder = false;
            CommandTree.BuildQuickCommandsFromSavedData(this.mainFrame.CommandUI.QuickInputProperties.Stream, allCommands);
            this.mainFrame.QuickCommandWrapper.InitializeAccordion(CommandTree.QuickCommand);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    #endregion sample Routines

    #region LibraryManager Related Routines

    /// <summary>
    /// Shows the LibraryManager for user interaction. Clicking "OK", "Cancel", or closing the dialog
    /// will turn off the command
    /// </summary>
    private void DoLibraryManagerCommand()
    {
      // A parked step from an earlier suspension is reused, so its edits carry over into the
      // rebuilt grid.
      CommandStep step = SuspendedStep ?? new CommandStep();

      IJobPortal jobPortal = null;
      // The grid is built without a job portal when there is no active view router or job.
      if (this.mainFrame != null && this.mainFrame.ActiveViewRouter != null && this.mainFrame.ActiveViewRouter.JobPortal() != null)
      {
        jobPortal = this.mainFrame.ActiveViewRouter.JobPortal();
      }

      Cursor cursor = this.mainFrame.Cursor;
      this.mainFrame.Cursor = Cursors.WaitCursor;
      try
      {
        Program.Services.LibraryManagerPropertyGrid(step, false, jobPortal);
        if (CheckReadOnlyPermissions(StructurePermission.Libraries))
        {
          DisplayPropertiesBaseUtilities.SetPropertyReadOnly(step.ModalGridStyle.Properties, true, true);
        }

        this.SuspendedStep = step;
        // The step is parked and the suspended flag is cleared before the dialog runs. If the flag
        // reads true afterwards, code that ran during RaiseCommandStepComplete must have set it.
        this.IsDialogSuspended = false;
      }
      finally
      {
        this.mainFrame.Cursor = cursor;
      }

      // Hands the step to the application. When this call returns, the step's message buttons and
      // the suspended flag show how the dialog ended.
      Program.AppPortal.RaiseCommandStepComplete(step);
      // check what happened

      if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
      {
        // When the dialog was suspended, the step stays parked and the next command step is
        // forced, either on the running command or on the active view. If neither is available,
        // nothing more happens and the suspended state is kept.
        if (this.IsDialogSuspended)
        {
          this.SuspendedStep = step;
          if (Program.AppPortal.HasCurrentCommand)
          {
            Program.AppPortal.ForceNextCommandStep();
            return;
          }
          if (this.mainFrame.ActiveViewRouter != null && this.mainFrame.ActiveViewRouter.JobPortal() != null)
          {
            Program.AppPortal.ForceNextCommandStep(this.mainFrame.ActiveViewRouter);
            return;
          }
        }
        else
        {
          // On a normal OK/Cancel ending, listeners get the results first. The Library Manager
          // settings are then applied, and the command state is cleared.
          Program.AppPortal.RaiseCommandStepUserResults(step);
          this.LibraryManagerCommandStepUserResults(step);
          this.ClearCurrentCommandState();
          return;
        }
      }
      else
      {
        // Any other button setting counts as an abort, which only clears the command state.
        this.AbortLibraryManagerCommand();
      }
    }

    /// <summary>
    /// Connects the Library Manager suspension to view changes. Opening a Write or Assign view, or
    /// switching jobs, saves and suspends the dialog. Closing a Write or Assign view while
    /// suspended resumes it.
    /// </summary>
    public override bool OnCurrentViewChange(ViewChangedEventArgs args)
    {
      if (this.IsDialogSuspended && args.IsClosing)
      {
        // Only the closing of a Write or Assign view ends the suspension. The LibraryManager
        // command is then run again to reopen the parked step.
        if (args.PrevDetails.ViewType == ViewType.Write || args.PrevDetails.ViewType == ViewType.Assign)
        {
          IsDialogSuspended = false;
          if (this.SuspendedStep != null)
          {
            Program.AppPortal.DoCommand((int)LocalCommands.LibraryManager);
          }
        }
        return base.OnCurrentViewChange(args);
      }

      if (this.IsDialogSuspended == false)
      {
        // On a job switch or a view opening, the parked grid is saved, and the dialog is suspended
        // only when the new view is Write or Assign. For any other view the flag is set to false,
        // which also clears the MainFrame flags.
        if (args.IsJobDifferent || args.IsOpening)
        {
          if (this.SuspendedStep != null)
          {
            Program.Services.SaveLibraryManagerPropertyGrid(SuspendedStep);
          }
          IsDialogSuspended = args.CurrDetails.ViewType == ViewType.Write || args.CurrDetails.ViewType == ViewType.Assign; ;
        }
      }

      return base.OnCurrentViewChange(args);
    }

    /// <summary>
    /// Applies the library manager settings of the given command step.
    /// </summary>
    /// <param name="step">the current commandstep for this command</param>
    private void LibraryManagerCommandStepUserResults(CommandStep step)
    {
      IJobPortal jobPortal = null;
      if (this.mainFrame != null && this.mainFrame.ActiveViewRouter != null && this.mainFrame.ActiveViewRouter.JobPortal() != null)
      {
        jobPortal = this.mainFrame.ActiveViewRouter.JobPortal();
      }

      // The same service call that builds the grid here applies it, with the apply flag set to
      // true. The suspended flag is passed along as well.
      Program.Services.LibraryManagerPropertyGrid(step, true, jobPortal, this.IsDialogSuspended);
    }

    /// <summary>
    /// Cancels the library manager command.
    /// </summary>
    private void AbortLibraryManagerCommand()
    {
      ClearCurrentCommandState();
    }

    /// <summary>
    /// Returns the handler to idle. Going through the property also clears
    /// MainFrame.IsDialogSuspended and ActionTrigger.
    /// </summary>
    private void ClearCurrentCommandState()
    {
      currentCommand = LocalCommands.NoCommand;
      this.SuspendedStep = null;
      this.IsDialogSuspended = false;
    }

    #endregion LibraryManager Related Routines

    #region Match User Options routine

    private static void AddColorSettingsFindSelectedObject(DisplayColorLineStyleCategory displayColorSettingsCategory,
                                                           MainFrame mainFrame, ObjectActionTriggeredEventHandler handler)
    {
      // Skipped when such features are hidden, or when the caller gave no handler, as in the
      // default call to GetProgramSettings.
      if (SecurityChecker.HideFeaturesUnderConsideration || handler == null)
      {
        return;
      }
      // Only a DrawingView has the visibility checker that the color matching action uses, so no
      // button is added for other views.
      if (mainFrame != null && mainFrame.ActiveView != null && mainFrame.ActiveView is DrawingView)
      {
        foreach (DisplayColorLineStyleSettings display in displayColorSettingsCategory)
        {
          // Only Screen color settings get the Match Selected Object Color button.
          if (display.GetColorType() == RuntimeDrawingDataManager.DrawingColorType.Screen)
          {
            ObjectAction action = new ObjectAction("Match Selected Object Color", ActionType.Button, handler);
            display.Actions.Add(action);
          }
        }
      }
    }

    /// <summary>
    /// ACTION: When triggered this will find the colors used by the selected object and make a list from them
    /// </summary>
    /// <param name="context">IDisplayPropertiesCollection</param>
    private void ObjectAction_FindColorSetting(IDisplayProperties context, IDisplayPropertiesTree container)
    {
      DisplayColorLineStyleSettings setting = context as DisplayColorLineStyleSettings;
      // Reacts only to the button on a color setting inside the color category. Other triggers are
      // ignored.
      if (!(container is DisplayColorLineStyleCategory) || setting == null)
      {
        return;
      }

      // Find selected objects.
      PrimitiveBuffer pb = this.mainFrame.ActiveViewRouter.JobPortal().GetSelectedEntityBuffer(this.mainFrame.ActiveView.ViewType);

      // With nothing selected, nothing is shown.
      if (pb.Count > 0)
      {
        VisibilityChecker checker = ((DrawingView)this.mainFrame.ActiveView).ViewVisibilityChecker;
        Mask combinedColorMask = Mask.Zero;
        foreach (Primitive primitive in PrimitiveBuffer.FlattenPrimitives(pb, false))
        {
          // Only primitives visible in the active view add their color bits, so hidden members do
          // not affect the result.
          if (checker.IsVisible(primitive.Mask))
          {
            combinedColorMask |= primitive.ColorMask;
          }
        }

        List<RuntimeDrawingData> containedDrawingData = new List<RuntimeDrawingData>();
        for (int i = 0; i < RuntimeDrawingDataManager.ColorRuntimeDrawingData.Length; ++i)
        {
          RuntimeDrawingData runtimeDrawingData = RuntimeDrawingDataManager.ColorRuntimeDrawingData[i];
          // Every color entry whose mask satisfies ContainsMaskBits against the combined selection
          // mask is listed.
          if (runtimeDrawingData.Mask.ContainsMaskBits(combinedColorMask))
          {
            containedDrawingData.Add(runtimeDrawingData);
          }
        }

        // Make a list of the Colors and their names.
        if (containedDrawingData.Count > 0)
        {
          StringBuilder info = new StringBuilder();
          info.Append("Selected Entity Colors:");
          info.AppendLine();
          info.AppendLine();
          for (int i = 0; i < containedDrawingData.Count; ++i)
          {
            // The color entry name holds two parts separated by '&'. For example, a name of
            // "Beam&Red" is listed as "1] Red > Beam".
            string[] colorData = containedDrawingData[i].Name.Split(new[] { '&' });
            info.AppendFormat("{0}] ", i + 1);
            info.AppendFormat("{0} > {1}", colorData[1], colorData[0]); // colorData[1] is the actual color, colorData[0] is the name of the color
            info.AppendLine();
          }

          MessageBox.Show(this.mainFrame, info.ToString(), "Matched Colors", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    #endregion

    #region LaunchMaterials

    /// <summary>
    /// Launches the Materials Manager.
    /// </summary>
    private void LaunchMaterials()
    {
      // The current process's main window handle is passed to the standalone Materials dialog as
      // its owner.
      Process process = Process.GetCurrentProcess();

      LormeNix.Materials.MainWindow.MaterialUI.Instance.OpenStandaloneDialog(process.MainWindowHandle);

        // When the dialog call returns, the material defaults are refreshed, and the services
        // recompute costs, redraw jobs and update material lists.
        DataMap.RefreshDefaults();

        Program.Services.UpdateCosts();
        Program.Services.RedrawJobs();
        Program.Services.UpdateJobMaterialLists();
    }

    private void MaterialProccessExited(object sender, EventArgs e)
    {
      MessageBox.Show("Materials Manager has exited.", "Materials Manager Status", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    #endregion LaunchMaterials

    /// <summary>
    /// Gives an item the first action of the grid's first default action group, then adds the item
    /// to the grid. The style must be a PropertyGridSingleListStyle, or the cast throws. A null
    /// Properties collection or item is skipped.
    /// </summary>
    private static void AddUIProgramSetting(PropertyGridStyleBase style, DisplayPropertiesBase item)
    {
      if (style.Properties != null && item != null)
      {
        item.Actions.Add(((PropertyGridSingleListStyle)(PropertyGridComplexListStyle)style).DefaultActions[0].Actions[0]);
        style.Properties.Add(item);
      }
    }

    #region CommandStepUserResults routines

    /// <summary>
    /// Called to give a chance to the command handler to process the step with the command step's results.  Processing the results of host cad dialogs.
    /// </summary>
    /// <param name="step">the current commandstep for this command</param>
    /// <returns>true if processed, false if not processed</returns>
    public override bool CommandStepUserResults(CommandStep step)
    {
        // Change the cursor to an hour glass while the command step is being processed.
        Cursor cursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;

        // Applies the grid edits for the command stored by RouteCommand. Each branch returns the
        // handler to NoCommand, either directly or through UpdateAllViews.
        switch (currentCommand)
        {
            case LocalCommands.CustomizeQuickInput:
                currentCommand = LocalCommands.NoCommand;
                break;
            case LocalCommands.ProgramSettings:
                DisplayPropertiesBase container = step.ModalGridStyle.Properties;
                // Colors and shortcuts are taken out of the container before
                // ProgramSettingsPropertyGrid applies it, so the service gets the container
                // without these two categories.
                bool colorsUpdated = this.ExtractAndSaveColors(container);
                this.ExtractAndSaveShortcuts(container);
                Program.Services.ProgramSettingsPropertyGrid(step, true);

                // We removed all the settings for custom pens, so we need to clear out the old pens.
                DrawingViewCursor.ClearCustomPens();
                // UpdateAllViews also resets currentCommand to NoCommand and refreshes each
                // frame's command UI.
                this.UpdateAllViews(colorsUpdated);
              
                break;

            case LocalCommands.ManageJobSettings:
                // Visibility scheme changes are processed only when the dialog used OK/Cancel
                // buttons. The helper is then released.
                if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
                {
                    container = step.ModalGridStyle.Properties;
                    switchSchemeHelper.ProcessVisibilitySwitchSchemeChanges(container);
                    this.switchSchemeHelper = null;
                }
                // The job settings grid is applied whatever the buttons were, and the command is
                // then cleared.
                Program.Services.ManageSettingsPropertyGrid(step, true);
                currentCommand = LocalCommands.NoCommand;

                break;

            case LocalCommands.FacilitySettings:
                
                Program.Services.ManageFacilitySettingsPropertyGrid(step, true);
                
                currentCommand = LocalCommands.NoCommand;
                break;

            case LocalCommands.AllSettings:

                for (int i = 0; i < step.ModalGridStyle.Properties.Count; ++i)
                {
                  PropertyGridListContainer list0 = step.ModalGridStyle.Properties[i] as PropertyGridListContainer;
                 
                    // The Program Settings category is found by its localized name. The color and
                    // shortcut entries are pulled from that category only, and not from the
                    // combined container.
                    if (list0 != null && list0.ContainerName.Equals(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SETTINGS_PROGRAM_SETTINGS)))
                    {
                        colorsUpdated = this.ExtractAndSaveColors(list0);
                        this.ExtractAndSaveShortcuts(list0);
                        // The combined grid is applied only once the Program Settings category has
                        // been found. Without it, this case neither applies the grid nor resets
                        // currentCommand.
                        Program.Services.ManageAllSettingsPropertyGrid(step, true);

                        // We removed all the settings for custom pens, so we need to clear out the old pens.
                        DrawingViewCursor.ClearCustomPens();
                        this.UpdateAllViews(colorsUpdated);
                        break;
                    }
                }

                break;

            default:
                break;
        }

        Cursor.Current = cursor;
      // Always reports the step as not processed, whatever branch ran.
      return false;
    }

    /// <summary>
    /// When we add new colors in the settings (user defined runtime data) we need to purge the 
    /// primitivebuffers and update the views
    /// </summary>
    /// <param name="colorsUpdated"></param>
    private void UpdateAllViews(bool colorsUpdated)
    {
      // Refreshes every child view of every frame. Projection views always flush their pen and
      // brush caches and reload their options. Other drawing views are repainted, and flush their
      // caches only when the colors changed.
      foreach (MainFrame frame in ((ApplicationFrame)ApplicationFrame.Instance).AllViewFrames)
      {
        foreach (IView view in frame.ChildViews)
        {
          if (view is ProjectionView)
          {
            ((DrawingView)view).DrawingBuffer.FlushAllPenBrushCache();
            view.JobChanged();
            ((ProjectionView)view).ReloadViewingOptions();
          }
          else if (view is DrawingView)
          {
            Control control = view as Control;
            if (control != null)
            {
              control.Invalidate();
            }
            if (colorsUpdated)
            {
              ((DrawingView)view).DrawingBuffer.FlushAllPenBrushCache();
            }
          }
        }

        // make sure the current-current commands are applied based on the new settings
        frame.ApplyUIProgramSettings();
        currentCommand = LocalCommands.NoCommand;
        frame.UpdateUICommands();
      }
    }

    /// <summary>
    /// Searches a propertygrid for the color settings, applies them, then removes them
    /// </summary>
    /// <param name="container">The PropertyGrid propertyset with all the application settings</param>
    /// <returns>True, if the color and line style properties were updated to a new setting</returns>
    private bool ExtractAndSaveColors(DisplayPropertiesBase container)
    {
      DisplayColorLineStyleCategory displayCategory = null;
      // Only the first color and line style category is used.
      foreach (DisplayPropertiesBase item in container)
      {
        if (item is DisplayColorLineStyleCategory)
        {
          displayCategory = item as DisplayColorLineStyleCategory;
          break;
        }
      }
      if (displayCategory != null)
      {
        // remove the category from the propertyset, reset colors, then save colors
        container.Remove(displayCategory);

        // Each setting writes its values into the runtime drawing data of its own color type, and
        // the full set is saved once the loop is done.
        for (int i = 0; i < displayCategory.Count; ++i)
        {
          RuntimeDrawingDataManager.DrawingColorType colorType = ((DisplayColorLineStyleSettings)displayCategory[i]).GetColorType();
          ((ColorLineStyleSettings)((DisplayColorLineStyleSettings)displayCategory[i]).GetBaseProperties()).UpdateRuntimeDrawingData(RuntimeDrawingDataManager.GetRuntimeDrawingDataOfType(colorType));
        }

        RuntimeDrawingDataManager.SaveDrawingData(Program.Services);

        // ProjectionViews file load QuickColor and set it by default as in feature colors
        // this causes a problem with Primary/Secondary feature coloring because it looks like no choice is ever made

        // ie. return to what was saved
        if (ProgramSettings.ViewProperties.ColorMemberBy != displayCategory.Properties.ColorMemberBy
          || ProgramSettings.ViewProperties.EnableTextures != displayCategory.Properties.EnableTextures
          || ProgramSettings.ViewProperties.ColorOptions != displayCategory.Properties.ColorOptions)
        {
          DisplayViewProperties displayVPs = null;
          foreach (DisplayPropertiesBase item in container)
          {
            if (item is DisplayViewProperties)
            {
              displayVPs = item as DisplayViewProperties;
              break;
            }
          }
          if (displayVPs != null)
          {
            displayVPs.ViewProperties.ColorMemberBy = displayCategory.Properties.ColorMemberBy;
            displayVPs.ViewProperties.EnableTextures = displayCategory.Properties.EnableTextures;
            displayVPs.ViewProperties.ColorOptions = displayCategory.Properties.ColorOptions;
          }
        }
      }
      // True whenever a color category was found, even if none of its values changed.
      return displayCategory != null;
    }

    /// <summary>
    /// Searches a propertygrid for the shortcut settings, applies them, then removes them
    /// </summary>
    /// <param name="container">The PropertyGrid propertyset with all the application settings</param>
    /// <returns>Always true.</returns>
    private bool ExtractAndSaveShortcuts(DisplayPropertiesBase container)
    {
      DisplayShortcutProperties displayShortcuts = null;
      // Only the first shortcut category is used, and the loop stops as soon as it is found.
      foreach (DisplayPropertiesBase item in container)
      {
        if (item is DisplayShortcutProperties)
        {
          displayShortcuts = item as DisplayShortcutProperties;
        }
        if (displayShortcuts != null)
        {
          break;
        }
      }

      if (displayShortcuts != null)
      {
        // remove the category from the propertyset, then save shortcuts
        container.Remove(displayShortcuts);

        // The edited shortcut list replaces the runtime list and is saved. GetProgramSettings and
        // AddShortcutSettings read this same list the next time they build the category.
        RuntimeDrawingDataManager.CommandsAndShortcuts = displayShortcuts.ContainedProperties.Shortcuts;
        RuntimeDrawingDataManager.SaveShortcutData(Program.Services);
      }
      // Returns true even when the container holds no shortcut category.
      return true;
    }

    #endregion CommandStepUserResults routines
      public override string GetFriendlyName()
      {
          // The label comes from the localized string table.
          return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SCHEME_SETTINGS_LABEL);
      }

    #endregion ICommandHandler Members
  }
}
