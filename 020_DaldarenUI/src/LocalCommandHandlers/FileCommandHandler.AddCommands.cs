/*
 * Builds the command tree for the File and Help menus, plus a ribbon-customization command, by
 * creating CommandDefinition objects (a number, a LocalCommands name, a fixed Guid, a text entry
 * and an .ico file name) and wrapping each in a Command bound to a view type, menu category, bar
 * category and two trailing integers. AddCommands is the one entry point; it fills
 * FileMenuNavigationCommand, HelpMenuNavigationCommand and the nested AdditionalResources and
 * License navigation commands. It then hands the top-level navigation commands and the customize
 * command to AllValidCommands. Which entries exist depends on state read during the call: TalmeRa
 * activity, SecurityChecker and ApplicationSettings license flags, the current
 * ProgramConfiguration and whether PortalServices is set. Nested navigation commands get their
 * children before they are attached to their parent.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.BusinessLogic;
using LormeNix.Common.UI.Forms;
using LormeNix.Common.UI.Properties;
using LormeNix.Components.ConnectNative;
using LormeNix.General;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Integration.BusinessLogic;
using LormeNix.Infrastructure.Integration.BusinessLogic.ProductsAccess;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Forms;
using LormeNix.Infrastructure.UI.TileView;
using LormeNix.Integration.Nimbus.DTO.BusinessLogic;
using LormeNix.Integration.Nimbus.UI.BusinessLogic;
using LormeNix.Materials.MainWindow;
using LormeNix.ModelApp.Integration;
using LormeNix.Modeler.DesignIntegration;
using LormeNix.Modeler.DesignIntegration.Documents;
using LormeNix.Modeler.ModelerIntegration;
using LormeNix.Daldaren.DXFObject.CloudPort;
using LormeNix.Portal.ManagerBC;
using LormeNix.Portal.Services;
using LormeNix.Portal.ViewModels;
using LormeNix.ReportAccess;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.UI;
using LormeNix.Settings;
using LormeNix.Structure.Design;
using LormeNix.Structure.Integration;
using LormeNix.Structure.Integration.Presenter;
using LormeNix.Structure.UI;
using LormeNix.Truss.DataAccess.BCAlgorithm.Scissor;
using LormeNix.Utilities;
using LormeNix.WebAPIAccess.JobDownload;
using Daldaren.DisplayProperties;
using Daldaren.Feature;
using Daldaren.Infrastructure.API.BusinessLogic.Jobs;
using Daldaren.Integration;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Logging;
using Daldaren.Model;
using Daldaren.RenreRio;
using Daldaren.Security;
using Daldaren.Security.IncidentReport;
using Daldaren.ServiceInterfaces.ApplicationUI;
using Daldaren.Shared;
using static Daldaren.Shared.DisplayProperties.ShortcutPicker;
using Daldaren.Shared.UI;
using Daldaren.Shared.UI.Forms.ListControl;
using Daldaren.Shared.UI.StateAndAction.Process;
using Daldaren.UI.BusinessLogic;
using Daldaren.UI.BusinessLogic.UndoRedo;
using Daldaren.UI.DesignTrussPresenter;
using Daldaren.UI.Forms;
using Daldaren.UI.Forms.CloudPort;
using Daldaren.UI.HandlerComponent;
using Daldaren.UI.UserControls.TrussTemplateViewer;
using Daldaren.UI.ViewModels;
using Daldaren.UI.Windows;
using Daldaren.Utilities;
using Shared.UI;
using OfsOutputDataProvider;
using BCCExternalControls;
using OfsOutputDataProvider.Data;
using Daldaren.UI.Forms.TemplateDesigner;
using Daldaren.UI.Forms.Connect.SeriesMembers;
using Daldaren.UI.Forms.SelectCombos;
using LormeNix.SeriesMembers;
using LormeNix.WebAPIAccess;

namespace Daldaren.UI.LocalCommandHandlers
{
	// Daldaren.Configuration (a namespace) hides the configuration enum here.
	using Configuration = LormeNix.Settings.Configuration;

	public partial class FileCommandHandler : LocalCommandHandlerBase, IFileCommandHandler
	{
		/// <summary>
		/// Populates the File and Help navigation commands in a fixed sequence of
		/// create-definition, wrap-in-Command, attach steps, then adds the finished navigation
		/// commands to AllValidCommands. Several definitions are held in locals so that the same
		/// definition can back both a File menu entry and a tile context-menu entry.
		/// </summary>
		public override void AddCommands()
		{
			// Both locals are reused for every entry below; each block overwrites them before use,
			// so any reordering must keep each assignment ahead of its Add.
			CommandDefinition definition;
			Command command;

			// The live-view entry uses the PlaceHolder command name and the JobTreeContext menu
			// category, but it is still attached under the File navigation command like the rest.
			definition = new
				CommandDefinition(
					168,
					LocalCommands.PlaceHolder.ToString(),
					new Guid("6833D5FB-2A7F-4672-A469-BDD80BB2DF00"),
					Strings.ID.JOBTREE_LIVE_VIEW_DOC,
					"jobTree.designDesignOverride_overlay.ico" );

			// Every view, so the live-view entry can appear in any view type (the menu is no view).
			command = new
				Command(
					definition,
					ViewType.AllViews,
					MenuCategories.JobTreeContext,
					BarCategories.None );
			FileMenuNavigationCommand.SubCommands.Add( command );

			// Clears the local after the first entry so that no later block picks up the live-view
			// command by mistake.
			command = null;
			// Assume all input modes are valid to avoid removing the navigation commands.  At this time, there are
			// no sub-commands that are input-mode limited which are handled by this class.
			FileMenuNavigationCommand.SupportedInputModes = InputMode.AllInputModesSupported;

			// If TalmeRa is installed, do not show the New File or SaveJobAs buttons, BC Connect is the "File" menu!!!!
			if ( !LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.TalmeRaActive )
			{
                // NewFileCommand, NewJobCommand and SaveJobAsCommand are prebuilt members,
                // attached here only when TalmeRa is inactive; with TalmeRa active none of the
                // three appear under File.
                FileMenuNavigationCommand.SubCommands.Add(NewFileCommand);

                FileMenuNavigationCommand.SubCommands.Add( NewJobCommand );
				FileMenuNavigationCommand.SubCommands.Add( SaveJobAsCommand ); 
			}

			// New-job UI command, kept in the tree with display and shortcuts both turned off, so
			// it exists as a command but does not show as a menu item or claim a key.
			definition =
				new CommandDefinition(
					3,
					LocalCommands.NewJobUICommand.ToString(),
					new Guid( "58F10C46-CE15-4d6e-A641-B06467E3A7B4" ),
					Strings.ID.NEWJOB_COMMAND_NAME,
					"underconstruction.ico" );
			command =
				new Command(
					definition,
					ViewType.None,
					MenuCategories.FileMenu,
					BarCategories.FileBar,
					0,
					0 );
			command.AllowCommandToBeDisplayed = false;
			command.AllowCommandToHaveShortcut = false;
			FileMenuNavigationCommand.SubCommands.Add( command );

			// 9/5/2018 Can Now use Templates!!!!
			if ( !SecurityChecker.DisableHomePageFeature)
			{
			// The template variant is registered only when the home-page feature is enabled, and
			// it cannot run without a template name.
			definition =
				 new CommandDefinition(
					 4,
					 LocalCommands.NewJobFromTemplate.ToString(),
					 new Guid("9A685D4C-5441-469D-85E1-895C8A3E2723"),
					 Strings.ID.NEWJOB_COMMAND_NAME,
					 "underconstruction.ico");

			 // Declares ParamTemplateName as a mandatory string parameter, so a call to
			 // NewJobFromTemplate must supply the template name.
			 definition.Parameters.Add(
				 ParamTemplateName,
				 ParameterValueType.String,
				 ParameterUsageFlags.Mandatory);

			 // The object initializer already hides the command and blocks shortcuts; the
			 // assignment two statements later repeats the display flag.
			 command =
				 new Command(
					 definition,
					 ViewType.None,
					 MenuCategories.FileMenu,
					 BarCategories.FileBar,
					 0,
					 0)
				 {
					 AllowCommandToBeDisplayed = false,
					 AllowCommandToHaveShortcut = false
				 };
			 command.AllowCommandToBeDisplayed = false;
			 FileMenuNavigationCommand.SubCommands.Add(command);
			}

			// Open-job UI command, hidden and shortcut-free like the new-job UI command, under its
			// own number 15 and Guid.
			definition =
				new CommandDefinition(
					15,
					LocalCommands.OpenJobUICommand.ToString(),
					new Guid( "8BAB68DA-56ED-46bc-B245-3CFE0F534723" ),
					Strings.ID.NEWJOB_COMMAND_NAME,
					"underconstruction.ico" );

			command =
				new Command(
					definition,
					ViewType.None,
					MenuCategories.FileMenu,
					BarCategories.FileBar,
					0,
					0 );
			command.AllowCommandToBeDisplayed = false;
			command.AllowCommandToHaveShortcut = false;
			FileMenuNavigationCommand.SubCommands.Add( command );//To prevent duplicate shortcuts in the menu tree.

            // Open-new-job UI command, number 16, set up the same way as the two UI commands
            // above.
            definition =
				new CommandDefinition(
					16,
					LocalCommands.OpenNewJobUICommand.ToString(),
					new Guid( "69D25511-0624-4459-A3D3-ED88AC0A2D7F" ),
					Strings.ID.NEWJOB_COMMAND_NAME,
					"underconstruction.ico" );
			command =
				new Command(
					definition,
					ViewType.None,
					MenuCategories.FileMenu,
					BarCategories.FileBar,
					0,
					0 );
			command.AllowCommandToBeDisplayed = false;
			command.AllowCommandToHaveShortcut = false;
			FileMenuNavigationCommand.SubCommands.Add( command );//To prevent duplicate shortcuts in the menu tree.

            // Visible Open entry; unlike the UI commands above it applies to all views and carries
            // a file-name parameter.
            definition =
                new CommandDefinition(
                    13,
                    LocalCommands.OpenJob.ToString(),
                    new Guid("54D3C7EB-BBD3-4b86-8DDF-40C0719F2BAF"),
                    Strings.ID.JOB_FILE_OPEN_LABEL,
                    "standard.open.ico");
            // The file-name parameter is added without usage flags, unlike the template name, so
            // it is not declared Mandatory here.
            definition.Parameters.Add(ParamFileName, ParameterValueType.String);
			command =
                new Command(
                    definition,
                    ViewType.AllViews,
                    MenuCategories.FileMenu,
                    BarCategories.FileBar,
                    0,
                    2);
			// Binds Ctrl+O, combined with the ALT and AUTO flags; the hidden UI commands take no
			// shortcut, so this entry owns the key.
			command.AddShortcut( ValidShortcuts.ALT | ValidShortcuts.AUTO | ValidShortcuts.CtrlO );
			FileMenuNavigationCommand.SubCommands.Add( command );

			// The management Open entry is added only with a management license and takes the same
			// trailing numbers (0, 2) as the plain Open entry.
			if (ApplicationSettings.IsManagementLicensed)
			{
				definition =
 					new CommandDefinition(
						14,
						LocalCommands.OpenManagementJob.ToString(),
						new Guid("3823C668-C680-41EF-B733-C74DB38DE64E"),
						Strings.ID.JOB_FILE_OPEN_BRAND_LABEL,
						"SapphireManagement.ico");
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.FileBar,
						0,
						2);
				FileMenuNavigationCommand.SubCommands.Add( command );
			}

			// RenreRioAddCommands returns a count that AddStandaloneImporters receives by
			// reference and may change; this method does not read the value afterwards.
			int renreRioAddCount = RenreRioAddCommands();
			AddStandaloneImporters( ref renreRioAddCount );

			// The three truss-library entries need all three checks: the application supports
			// truss integration, the current configuration is TrussSoftwareIntegration, and the
			// TrussLevel1 license option is selected.
			if ( ApplicationSettings.ApplicationSupportsTrussIntegration &&
				 ProgramConfiguration.IsCurrentConfiguration( Configuration.TrussSoftwareIntegration ) &&
				 SecurityChecker.IsOptionSelected( new LicenseCategory[]
					{
						LicenseCategory.TrussLevel1,
					}
				)									)

			{
				definition =
					 new CommandDefinition(
						21,
						LocalCommands.OpenTrussLibrary.ToString(),
						new Guid("C386E67B-5057-47D5-B42E-49398E39B207"),
						Strings.ID.TRUSSLIBRARY_OPEN,
						"trusslibrary.open.ico");
				// Open, Import and Export library take trailing numbers (1, 7), (1, 8) and (1, 9),
				// and each sets SupportedInputModes in its initializer before being attached.
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						1,
						7)
					{
						// Assume all input modes are valid to avoid removing the navigation commands.
						// At this time, there are no sub-commands that are input-mode limited which
						// are handled by this class. 
						SupportedInputModes = InputMode.AllInputModesSupported
					};
				FileMenuNavigationCommand.SubCommands.Add( command );

				definition =
					new CommandDefinition(
						22,
						LocalCommands.ImportTrussLibrary.ToString(),
						new Guid("C0C56EC5-D34B-4734-906B-74DC37309471"),
						Strings.ID.TRUSSLIBRARY_IMPORT,
						"trusslibrary.import.ico");
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						1,
						8)
					{
						SupportedInputModes = InputMode.AllInputModesSupported
					};
				FileMenuNavigationCommand.SubCommands.Add( command );

				definition =
					new CommandDefinition(
						23,
						LocalCommands.ExportTrussLibrary.ToString(),
						new Guid("FEB0E013-B6D9-40BA-8F65-F0B5E41C0DA7"),
						Strings.ID.TRUSSLIBRARY_EXPORT,
						"trusslibrary.export.ico");
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						1,
						9)
					{
						SupportedInputModes = InputMode.AllInputModesSupported
					};
				FileMenuNavigationCommand.SubCommands.Add( command );
			}

			// Portal entries exist only when PortalServices is non-null; they hang under a hidden
			// parent command rather than directly under File.
			if ( PortalServices != null )
			{
				definition =
					new CommandDefinition(
						28,
						LocalCommands.PortalNoCommand.ToString(),
						new Guid("6131B893-E1BE-48AF-8EA8-F43FCFEACA99"),
						Strings.ID.PORTAL_SERVICES,
						"portal.general.ico");

				// The parent uses PortalNoCommand as its name and is hidden itself; it serves as
				// the container for the four portal actions added below.
				Command parentCommand =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						0,
						5 );
				parentCommand.AllowCommandToBeDisplayed = false; 
				FileMenuNavigationCommand.SubCommands.Add( parentCommand );

				// Login, checkout, check-in and add-to-portal are added to the parent's
				// SubCommands with trailing numbers 0 to 3, in that order.
				definition =
					new CommandDefinition(
						24,
						LocalCommands.PortalLogin.ToString(),
						new Guid("3CC8BF8D-8DAE-40BE-95B2-8ECF0A9462A2"),
						Strings.ID.PORTAL_LOGIN,
						"portal.general.ico");

				parentCommand.SubCommands.Add(
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						0,
						0 ) );
				definition =
					new CommandDefinition(
						25,
						LocalCommands.PortalCheckoutJob.ToString(),
						new Guid("A0E406FC-336E-43F5-ADA5-1B7ED877B7E9"),
						Strings.ID.PORTAL_CHECKOUT,
						"standard.open.ico");

				parentCommand.SubCommands.Add(
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						0,
						1 ) );

				definition =
					new CommandDefinition(
						26,
						LocalCommands.PortalCheckinJob.ToString(),
						new Guid("86E79D2C-CB7E-4C3D-B972-950030251056"),
						Strings.ID.PORTAL_SAVE,
						"standard.save.ico" );

				parentCommand.SubCommands.Add(
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						0,
						2 ) );

				definition =
					new CommandDefinition(
						27,
						LocalCommands.PortalSaveToPortal.ToString(),
						new Guid("9CAE3A72-4D93-4F46-9057-69067D1A374D"),
						Strings.ID.PORTAL_ADD_JOB,
						"standard.newfile.ico" );

				parentCommand.SubCommands.Add(
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu,
						BarCategories.None,
						0,
						3 ) );
			}

			// Held in its own local because the same save definition is reused below for the tile
			// context-menu Save entry.
			CommandDefinition saveJobDefinition =
				new CommandDefinition(
					5,
					LocalCommands.SaveJob.ToString(),
					new Guid("02E2F29F-F113-49c2-A474-FF2310DD4DF3"),
					Strings.ID.JOB_FILE_SAVE_LABEL,
					"standard.save.ico" );
			command =
				new Command(
					saveJobDefinition,
					ViewType.AllViews,
					MenuCategories.FileMenu, 
					BarCategories.FileBar,
					1,
					0);
			// Binds Ctrl+S with the same ALT and AUTO flags used for Ctrl+O.
			command.AddShortcut( ValidShortcuts.ALT | ValidShortcuts.AUTO | ValidShortcuts.CtrlS );
			FileMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

            // The auto-save command and the open-auto-save command build their definitions inline,
            // since neither definition is reused.
            command =
                 new Command(new CommandDefinition(
						7,
						LocalCommands.AutoSaveJob.ToString(),
						new Guid("82808517-F47F-43C7-8F69-44884F664F28"),
						Strings.ID.JOB_FILE_AUTO_SAVE_LABEL,
						"standard.save.ico"),
					ViewType.AllViews,
					MenuCategories.FileMenu,
					BarCategories.FileBar,
					1,
					1);
            FileMenuNavigationCommand.SubCommands.Add(command);
            command.SupportedInputModes = InputMode.AllInputModesSupported;

            command =
                 new Command(new CommandDefinition(
						17,
						LocalCommands.OpenAutoSaveCommand.ToString(),
						new Guid("4CAFA5CE-1A16-499E-9A41-6BA81F819C4F"),
						Strings.ID.JOB_FILE_AUTO_SAVE_OPEN_LABEL,
						"standard.open.ico"),
					ViewType.AllViews,
					MenuCategories.FileMenu,
					BarCategories.FileBar,
					1,
					2);
            FileMenuNavigationCommand.SubCommands.Add(command);
            command.SupportedInputModes = InputMode.AllInputModesSupported;
            
            // Starts null and stays null when TalmeRa is active; the tile context-menu block
            // further down tests it for null to decide whether to add a second Save As entry.
            CommandDefinition saveAsDefinition = null;
			// Do not add the SaveJobAs button if BC Connect active.  BC Connect has its own Save as mechanism!!!
			if ( !LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.TalmeRaActive )
			{
				// Save As uses number 8 and, as a File menu entry, has no bar category, unlike
				// Save and auto-save.
				saveAsDefinition =
				new CommandDefinition(
                    8,
					LocalCommands.SaveAsNewJob.ToString(),
					new Guid("929C8EE6-4A8A-4d9c-B475-B44E48B4A244"),
					Strings.ID.JOB_FILE_SAVE_AS_LABEL,
					"standard.save.ico" );
			command =
				new Command(
					saveAsDefinition,
					ViewType.AllViews,
					MenuCategories.FileMenu, 
					BarCategories.None,
					1,
					2 );
				FileMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			definition =
				new CommandDefinition(
					10,
					LocalCommands.SaveView.ToString(),
					new Guid("0FE97E28-0FEC-4273-BDAA-9A161E28C38B"),
					Strings.ID.DESIGN_FILE_SAVE_LABEL,
					"standard.save.ico" );
			// Save View is attached through LicensedAdd keyed on TrussLevel1 rather than plain
			// Add, tying the entry to that license category.
			command =
 				new Command(
 					definition,
 					ViewType.AllViews,
 					MenuCategories.FileMenu, 
 					BarCategories.None,
 					1,
 					3 );
 			FileMenuNavigationCommand.SubCommands.LicensedAdd(LicenseCategory.TrussLevel1, command);
			// Close View has an empty icon name, and its one definition backs two context commands
			// below.
			definition =
				new CommandDefinition(
					19,
					LocalCommands.CloseView.ToString(),
					new Guid("07742ACD-A9E2-46e1-B62E-D90221A1B7F2"),
					Strings.ID.CLOSE_LAYOUT,
					"" );
			// First Close View use: the TileContext menu with ViewType.None, trailing numbers (2,
			// 0).
			command =
				new Command(
					definition,
					ViewType.None,
					MenuCategories.TileContext,
					BarCategories.None,
					2,
					0 );
			FileMenuNavigationCommand.ContextCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Second Close View use: the Tile category for ViewType.Main, with a leading value of
			// -9 instead of 2.
			command =
				new Command(
					definition,
					ViewType.Main,
					MenuCategories.Tile,
					BarCategories.None,
					-9,
					0 );
			FileMenuNavigationCommand.ContextCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Reuses the saved File Save definition so that the tile context-menu Save shares its
			// name and Guid with the File menu entry.
			command =
				new Command(
					saveJobDefinition,
					ViewType.None,
					MenuCategories.TileContext,
					BarCategories.None,
					2,
					1 );
			FileMenuNavigationCommand.ContextCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Reads the definition from the prebuilt SaveJobAsCommand member and attaches it
			// through LicensedAdd with TrussLevel1, whatever the TalmeRa state.
			command =
				new Command(
					SaveJobAsCommand.Definition,
					ViewType.None,
					MenuCategories.TileContext,
					BarCategories.None,
					2,
					2 );
			FileMenuNavigationCommand.ContextCommands.LicensedAdd(
				LicenseCategory.TrussLevel1,
				command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Runs only when the Save As definition was built above, that is, when TalmeRa is
			// inactive; it uses the same trailing numbers (2, 2) as the entry just added.
			if ( saveAsDefinition != null )
			{
				command =
					new Command(
						saveAsDefinition,
						ViewType.None,
						MenuCategories.TileContext,
						BarCategories.None, 
						2,
						2);
				FileMenuNavigationCommand.ContextCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			// The two conversion entries need truss-integration support and the
			// TrussSoftwareIntegration configuration, but not the TrussLevel1 check the library
			// entries require.
			if ( ApplicationSettings.ApplicationSupportsTrussIntegration &&
				 ProgramConfiguration.IsCurrentConfiguration( Configuration.TrussSoftwareIntegration ) )
			{
				definition =
					new CommandDefinition(
						11,
						LocalCommands.Convert2020ToSE.ToString(),
						new Guid("ECE761BB-632C-4459-8F1A-8636977A5388"),
						Strings.ID.GETS_CONVERT_2020_TO_SHADE,
						"trussDesign.ConvertJob.ico" );
				// Here SupportedInputModes is set before the Add call, while most other blocks set
				// it after; both orders are used in this method.
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu, 
						BarCategories.None,
						1,
						5 );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
				FileMenuNavigationCommand.SubCommands.Add( command );

				definition =
					new CommandDefinition(
						12,
						LocalCommands.ConvertSETo2020.ToString(),
						new Guid("300E8863-36B5-40F6-A95A-D895A1D860AE"),
						Strings.ID.GETS_CONVERT_SHADE_TO_2020,
						"trussDesign.ConvertJob.ico" );
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.FileMenu, 
						BarCategories.None,
						1,
						6 );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
				FileMenuNavigationCommand.SubCommands.Add( command );
			}

			definition =
				new CommandDefinition(
					18,
					LocalCommands.PrintLayout.ToString(),
					new Guid("D58A242A-B946-414C-BA27-16399EBE9C9B"),
					Strings.ID.PRINT_LAYOUT_BUTTON,
					"general.printerUnits.ico" );
			// Print binds Ctrl_P with ALT but without the AUTO flag that Open and Save carry.
			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.FileMenu, 
					BarCategories.FileBar,
					2,
					0 );
			command.AddShortcut( ValidShortcuts.ALT | ValidShortcuts.Ctrl_P );
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			FileMenuNavigationCommand.SubCommands.Add( command );

			definition =
				new CommandDefinition(
					20,
					LocalCommands.ExitApp.ToString(),
					new Guid("ADE803CA-2766-4ff1-B3FE-5824713535E5"),
					Strings.ID.EXIT,
					"context.close.ico" );
			// Exit takes trailing numbers (5, 0), the highest leading value among the File
			// entries.
			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.FileMenu, 
					BarCategories.None,
					5,
					0 );
			FileMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// The File navigation command is handed to AllValidCommands only after every File and
			// tile-context entry above has been attached.
			AllValidCommands.Add( FileMenuNavigationCommand );

			// Help Contents takes its text from GetProductName() instead of a Strings.ID entry.
			definition =
				new CommandDefinition(
					132,
					LocalCommands.HelpContents.ToString(),
					new Guid("473033EC-0956-4640-9EF0-DB9724C159D6"),
					GetProductName(),
					"getting.help.ico" );
			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.HelpMenu,
					BarCategories.FileBar,
					0, 
					0);
			command.AllowCommandToBeDisplayed = false;
			HelpMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// The integrated truss design features entry is added unconditionally, hidden, with
			// the same trailing numbers (0, 0) as Help Contents.
			definition =
				new CommandDefinition(
					136,
					LocalCommands.NewIntegratedTrussDesignFeatures.ToString(),
					new Guid("92CC6E3F-659C-4B31-A5A2-FA0843E76824"),
					Strings.ID.GETS_NEW_INT_TRUSS_DESIGN_FEATURES,
					"helpDialogue.NewFeatureVideos.ico");

			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.HelpMenu,
					BarCategories.FileBar,
					0, 
					0);
			command.AllowCommandToBeDisplayed = false;
			HelpMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Getting Started is left out for the ConnectViewShadeer configuration and whenever
			// IsMiveLor, IsViewerApplication or IsSupplier is set; all four must be false.
			if ( !ProgramConfiguration.IsCurrentConfiguration( Configuration.ConnectViewShadeer )
				 && !SecurityChecker.IsMiveLor
				 && !SecurityChecker.IsViewerApplication
				 && !SecurityChecker.IsSupplier)
			{
				definition =
					new CommandDefinition(
						135,
						LocalCommands.GettingStarted.ToString(),
						new Guid("0E98F2D8-550D-4BF3-8A10-A35954AB72C0"),
						Strings.ID.GETTING_STARTED,
						"getting.started.ico");

				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.FileBar,
						0, 
						0);
				command.AllowCommandToBeDisplayed = false;
				HelpMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			definition =
				new CommandDefinition(
					133,
					LocalCommands.HelpIndex.ToString(),
					new Guid("D625B6A9-2817-4b7a-A436-DDB4700A4580"),
					Strings.ID.GETS_HELP_INDEX,
					"general.helpindex.ico");
			// The Help Index entry is added for every configuration, at trailing numbers (0, 1).
			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.HelpMenu,
					BarCategories.FileBar,
					0,
					1);
			command.AllowCommandToBeDisplayed = false;
			HelpMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Release notes go into the AdditionalResources sub-menu, not straight into Help, and
			// are skipped in the viewer application.
			if ( !SecurityChecker.IsViewerApplication )
			{
				// The release notes label switches between the framer wording and the all-products
				// wording based on IsMiveLor.
				definition =
					new CommandDefinition(
						138,
						LocalCommands.HelpReleaseNotes.ToString(),
						new Guid("B9C9A741-CCFD-44fc-9FE9-9356C567D020"),
						SecurityChecker.IsMiveLor ? Strings.ID.GETS_UPGRADING_TRUSS_FRAMER : Strings.ID.GETS_UPGRADING_ALL_PRODUCTS,
						"helpDialogue.SoftwareReleaseNotes.ico");
				// Trailing numbers (1, 0) are shared with the Design Scope entry below, which is
				// added to the same sub-menu under ConnectViewShadeer.
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.FileBar,
						1,
						0);
				command.AllowCommandToBeDisplayed = false;
				AdditionalResourcesMenuNavigationCommand.SubCommands.Add( command );
			}
			// Check for Updates requires both a non-viewer application and a true result from
			// SecurityLogicAPI.CanCheckForUpdates.
			if ( !SecurityChecker.IsViewerApplication && SecurityLogicAPI.CanCheckForUpdates() )
			{
				definition =
					new CommandDefinition(
						141,
						LocalCommands.HelpCheckForUpdates.ToString(),
						new Guid("56399a0d-49d3-4102-8de3-6e36abd6e9d3"),
						Strings.ID.CHECK_FOR_UPDATE,
						"CheckForUpdates.ico");
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.FileBar,
						1,
						4);
				command.AllowCommandToBeDisplayed = false;
				HelpMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			// Design Scope appears only in the ConnectViewShadeer configuration, whereas Getting
			// Started and the feature videos are excluded for it.
			if ( ProgramConfiguration.IsCurrentConfiguration( Configuration.ConnectViewShadeer) )
			{
				definition =
					new CommandDefinition(
						139,
						LocalCommands.HelpDesignScope.ToString(),
						new Guid("3E656BD7-1962-4312-884B-AFBF565ADE57"),
						Strings.ID.GETS_DESIGN_SCOPE_FOR_SHADE,
						"helpDialogue.DesignScope.ico");

				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.FileBar,
						1,
						0);
				command.AllowCommandToBeDisplayed = false;
				AdditionalResourcesMenuNavigationCommand.SubCommands.Add( command );
			}

			// Feature videos and technical resources need the Sapphire or
			// BuildingComponentDesigner configuration, and then the inner checks must all be
			// false.
			if ( ProgramConfiguration.IsCurrentConfiguration( Configuration.Sapphire ) ||
				 ProgramConfiguration.IsCurrentConfiguration( Configuration.BuildingComponentDesigner ) )
			{
				if ( !SecurityChecker.IsMiveLor &&
					 !SecurityChecker.IsViewerApplication &&
					 !SecurityChecker.IsSupplier &&
					 !SecurityChecker.IsSupplier &&
					 !ProgramConfiguration.IsCurrentConfiguration(Configuration.ConnectViewShadeer))
				{
					// The videos (1, 1) and technical resources (1, 2) entries both go into
					// AdditionalResources after the release notes.
					definition =
						new CommandDefinition(
							140,
							LocalCommands.HelpNewFeatureVideos.ToString(),
							new Guid("33BBCBA7-C422-40B8-B355-EF09D1E24FF9"),
							Strings.ID.GETS_NEW_FEATURE_VIDEOS,
							"helpDialogue.NewFeatureVideos.ico");
					command =
						new Command(
							definition,
							ViewType.AllViews,
							MenuCategories.HelpMenu,
							BarCategories.FileBar,
							1,
							1);
					command.AllowCommandToBeDisplayed = false;
					AdditionalResourcesMenuNavigationCommand.SubCommands.Add( command );

					definition =
						new CommandDefinition(
							142,
							LocalCommands.HelpSAPPHIRETechnicalResources.ToString(),
							new Guid("7C23F4AB-6FFB-4E7F-8667-52DEA33E63A2"),
							Strings.ID.GETS_SAPPHIRE_TECHNICAL_RESOURCES,
							"helpDialogue.TechincalResource.ico");
					command =
						new Command(
							definition,
							ViewType.AllViews,
							MenuCategories.HelpMenu,
							BarCategories.FileBar,
							1,
							2);
					command.AllowCommandToBeDisplayed = false;
					AdditionalResourcesMenuNavigationCommand.SubCommands.Add( command );
				}

			}
			// Attached to Help after its children are added; if every condition above failed, it
			// is still attached with no children.
			HelpMenuNavigationCommand.SubCommands.Add( AdditionalResourcesMenuNavigationCommand );

			// The license entry exists only when IsMiveLor is set; otherwise the License
			// navigation command added next has no children.
			if ( SecurityChecker.IsMiveLor)
			{
				
				definition =
					new CommandDefinition(
						144,
						LocalCommands.HelpLicenseTrussFramer.ToString(),
						new Guid("EE28C1BE-447D-47cc-87DF-A2D4226726F4"),
						Strings.ID.LICENSE_DALDAREN,
						"");
				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.None,
						1,
						0);
				command.AllowCommandToBeDisplayed = false;
				LicenseMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			HelpMenuNavigationCommand.SubCommands.Add( LicenseMenuNavigationCommand );

			// Both branches build the contact-support command with the same number, name and Guid
			// (146); only the label differs, the BC-specific text when IsMiveLor is set and the
			// general text otherwise.
			if ( SecurityChecker.IsMiveLor )
			{
				definition =
					new CommandDefinition(
						146,
						LocalCommands.HelpContactSupport.ToString(),
						new Guid("5B2E37B1-FAAB-4A0C-9185-A1EA7114E5C1"),
						Strings.ID.GENERAL_SUPPORT_BC,
						"contact.us.ico");

				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.None,
						2,
						0);
				command.AllowCommandToBeDisplayed = false;
				HelpMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}
			else
			{
				// Non-MiveLor branch, using the general support label.
				definition =
				new CommandDefinition(
					146,
					LocalCommands.HelpContactSupport.ToString(),
					new Guid("5B2E37B1-FAAB-4A0C-9185-A1EA7114E5C1"),
						Strings.ID.GENERAL_SUPPORT,
					"contact.us.ico" );

			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.HelpMenu,
					BarCategories.None,
					2,
					0 );
				command.AllowCommandToBeDisplayed = false;
				HelpMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			// The software-ideas entry is MiveLor-only and takes leading value 3, after contact
			// support at 2.
			if ( SecurityChecker.IsMiveLor)
			{
				definition =
					new CommandDefinition(
						145,
						LocalCommands.HelpSoftwareIdeas.ToString(),
						new Guid("3ABF5838-86AD-499F-BA19-BDF00865A67D"),
						Strings.ID.GENERAL_FRAMER_SOFTWARE_IDEAS,
						"dordatix.softwareIdeas.ico");

				command =
					new Command(
						definition,
						ViewType.AllViews,
						MenuCategories.HelpMenu,
						BarCategories.None,
						3,
						0);
				command.AllowCommandToBeDisplayed = false;
				HelpMenuNavigationCommand.SubCommands.Add( command );
				command.SupportedInputModes = InputMode.AllInputModesSupported;
			}

			// About has an empty icon name and shares trailing numbers (2, 0) with contact
			// support.
			definition =
				new CommandDefinition(
					134,
					LocalCommands.AboutDaldaRen.ToString(),
					new Guid("01A97555-7DAE-4113-9C86-316C1E4906A5"),
					Strings.ID.ABOUT_PRODUCT_DISPLAY_NAME,
					"" );

			command =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.HelpMenu,
					BarCategories.None,
					2,
					0);
			command.AllowCommandToBeDisplayed = false;
			HelpMenuNavigationCommand.SubCommands.Add( command );
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			// Add the customization command
			definition =
				new CommandDefinition(
					161,
					LocalCommands.CustomizeRibbons.ToString(),
					new Guid("A4DD5234-36B1-470E-BDCE-73EC38236AF8"),
					Strings.ID.CUSTOMIZE_RIBBONS,
					"CustomizeRibbon.ico");
			// The customize command uses the CustomizeMenu category and is not placed under any
			// navigation command; it goes straight into AllValidCommands.
			Command customizeCommand =
				new Command(
					definition,
					ViewType.AllViews,
					MenuCategories.CustomizeMenu,
					BarCategories.None,
					0, 
					0);

			base.AllValidCommands.Add( customizeCommand );

			// Help is added to AllValidCommands last, after its nested navigation commands, so the
			// list ends up holding File, Customize and Help in that order.
			base.AllValidCommands.Add( HelpMenuNavigationCommand );

		}
	}
}
