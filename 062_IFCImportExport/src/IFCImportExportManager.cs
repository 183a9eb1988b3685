/*
 * Registers the IFC import and export commands with the host command framework and forwards the
 * host's command calls to whichever command object is current. AddCommands builds a hidden base
 * command whose sub-commands are export and import. Each sub-command is added only if its license
 * check passes, and a matching command object is registered in ManagerCommands under the same
 * integer ID. RouteCommand looks that object up by ID and makes it current, and the step, results,
 * abort and UI-clue calls are then delegated to it. ManagerCommands stays null until AddCommands
 * has run, so every lookup here depends on that call happening first.
 */
using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.AddIn.Resources.IFC;
using System;
using Daldaren.Security;

namespace IFCImportExport
{
    /// <summary>
    /// Holds a single current command, so only one import or export is driven through this manager
    /// at a time, and every step-related override acts on that one object.
    /// </summary>
    public class IFCImportExportManager : EntityManagerBase
    {
        /// <summary>
        /// These values double as command IDs: the same integers key both the CommandDefinitions
        /// and the ManagerCommands entries, so the two must stay in step.
        /// </summary>
        private enum ImportExportCommand
        {
            NoCommand = 0,
            ImportIFC = 1,
            ExportIFC = 2
        }

        /// <summary>
        /// Null means nothing has been routed yet, or the last route attempt failed.
        /// </summary>
        private BaseCommand currentCommand = null;
        /// <summary>
        /// Never returns null: a null field is replaced by a new NoCommand with ID 0, which matches
        /// ImportExportCommand.NoCommand, so the forwarding calls always have a target.
        /// </summary>
        private BaseCommand CurrentCommand
        {
            get
            {
                if (currentCommand == null)
                {
                    currentCommand = new NoCommand(0, JobPortal);
                }
                return currentCommand;
            }
            set
            {
                currentCommand = value;
            }
        }

        // Manage the list of commands associated with this command manager.
        private ManagerCommandList managerCommands = null;
        /// <summary>
        /// Null until AddCommands assigns a new list.
        /// </summary>
        private ManagerCommandList ManagerCommands
        {
            get
            {
                return managerCommands;
            }
        }

        public IFCImportExportManager(IJobPortalEx jobPortal)
          : base(jobPortal) { }

        public override bool IsMyCommand(int commandID)
        {
            return ManagerCommands.ContainsCommand(commandID);
        }

        // Returns whether there is a current command.
        public override bool HasActiveCommand()
        {
            // Reads the field rather than the property, so asking does not create a NoCommand; a
            // NoCommand is treated as idle.
            return currentCommand != null && !(currentCommand is NoCommand);
        }

        public override int GetCurrentCommandID()
        {
            return CurrentCommand.CommandID;
        }

        /// <summary>
        /// Export is offered when any one of six license options is selected.
        /// </summary>
        private bool ExportIFCLicensed 
        { 
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.AcadSpecialPrinting) ||
                       SecurityChecker.IsOptionSelected(LicenseCategory.AdvancedCAD) ||
                       SecurityChecker.IsOptionSelected(LicenseCategory.Advanced3D) ||
                       SecurityChecker.IsOptionSelected(LicenseCategory.BasicCAD) ||
                       SecurityChecker.IsOptionSelected(LicenseCategory.BasicSTAAD) ||
                       SecurityChecker.IsOptionSelected(LicenseCategory.ProfessionalSTAAD);
            }
        }

        /// <summary>
        /// Import depends on the BasicIFC option alone.
        /// </summary>
        private bool ImportIFCLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.BasicIFC);
            }
        }

        public override void AddCommands()
        {
            // Create the list of valid Commands for this Command Manager:
            managerCommands = new ManagerCommandList();

            // Add Commands to the ManagerCommands list.
            ManagerCommands.Add(new NoCommand((int)ImportExportCommand.NoCommand, JobPortal));

            // Setup the Base Command:
            Command baseCommand = new Command(
                new CommandDefinition((int)ImportExportCommand.NoCommand, "NavCmd",
                new Guid("7D269A20-CA96-4119-BE34-7747396DF1DC"), IFCStrings.NavCmd), ViewType.GraphicsWindow,
                MenuCategories.JobPortalNavView | MenuCategories.JobPortalTxtView, BarCategories.None);

            // Not allow the base command to be displayed since it is used only for hooking subcommands.
            baseCommand.AllowCommandToBeDisplayed = false;

            // Add export command and properties:
            if (ExportIFCLicensed)
            {
                // Of the eight export parameters, FileName is changed interactively and the other
                // seven are stored as definition data; UseVisibility is the only Boolean.
                CommandDefinition cmdExportIFCDef = new CommandDefinition((int)ImportExportCommand.ExportIFC,
                    ImportExportCommand.ExportIFC.ToString(), new Guid("4761EAA0-F265-4A67-BCFD-49CFB9FB45C0"),
                    IFCStrings.ExportCommand, "ifc.export.ico");
                cmdExportIFCDef.Parameters.Add("FileName", ParameterValueType.String, ParameterUsageFlags.InteractivelyChanged);
                cmdExportIFCDef.Parameters.Add("LODWall", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("LODTruss", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("UnitScheme", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("SchemaVersion", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("UseVisibility", ParameterValueType.Boolean, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("VisibilityScheme", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);
                cmdExportIFCDef.Parameters.Add("PropertyScheme", ParameterValueType.String, ParameterUsageFlags.IsDefinitionData);

                Command exportCommand = new Command(cmdExportIFCDef,
                    ViewType.GraphicsWindow, MenuCategories.JobPortalNavView | MenuCategories.JobPortalTxtView,
                    BarCategories.None, 3, 15);

                // Add sub-command
                baseCommand.SubCommands.Add(exportCommand);

                // Registered under the same ID as cmdExportIFCDef, so RouteCommand can find this
                // object from command.CommandID.
                ManagerCommands.Add(new ExportCommand((int)ImportExportCommand.ExportIFC, JobPortal, this));
            }

            // Add import command and properties:
            if (ImportIFCLicensed)
            {
                Command importCommand = new Command(
                    new CommandDefinition((int)ImportExportCommand.ImportIFC,
                    ImportExportCommand.ImportIFC.ToString() + " Team 7 Version", new Guid("E82F236E-103A-405D-B851-2F0D56A45D2A"),
                    IFCStrings.ImportCommand, "ifc.import.ico"),
                    ViewType.GraphicsWindow, MenuCategories.JobPortalNavView | MenuCategories.JobPortalTxtView,
                    BarCategories.None, 3, 15);

                // Add sub-command
                baseCommand.SubCommands.Add(importCommand);

                ManagerCommands.Add(new ImportCommand((int)ImportExportCommand.ImportIFC, JobPortal, this));
            }

            // Add the base command to the command list
            AllValidCommands.Add(baseCommand);
        }

        /// <summary>
        /// On refusal the field is cleared, so HasActiveCommand reports idle and the next read of
        /// CurrentCommand builds a fresh NoCommand.
        /// </summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // Do the appropriate command or sub-command based on the one selected.
            CurrentCommand = ManagerCommands.GetCommand(command.CommandID);
            if (!CurrentCommand.RouteCommand(command, viewType))
            {
                currentCommand = null;
                return false;
            }
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            return CurrentCommand.GetNextCommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return CurrentCommand.CommandStepUserResults(step);
        }

        /// <summary>
        /// Always returns true; after the command's own Abort, CleanUp switches back to the
        /// registered NoCommand.
        /// </summary>
        public override bool AbortCommand()
        {
            // Tell the command we are aborting.
            CurrentCommand.Abort();
            // clean up code here.
            CleanUp();
            return true;
        }
        #region Entity managment

        /// <summary>
        /// This manager owns no entities, so the entity and display-property calls decline.
        /// </summary>
        public override bool IsMyEntity(IEntity entity)
        {
            return false;
        }

        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return null;
        }

        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            return false;
        }

        #endregion

        public override void AddSubEntityManagers() { }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // The null-conditional call skips an ID whose lookup yields null.
            ManagerCommands.GetCommand(cmd.CommandID)?.UpdateUIClues(cmd, args);
        }

        public override bool IsUndoableCommand(int commandID)
        {
            return ManagerCommands.GetCommand(commandID).IsUndoable;
        }

        public override string GetFriendlyName()
        {
            return AddInStrings.Text(IFCStrings.ManagerIFC);
        }

        #region private members

        /// <summary>
        /// Reuses the NoCommand instance added first in AddCommands rather than creating a new one.
        /// </summary>
        private void CleanUp()
        {
            CurrentCommand = ManagerCommands.GetCommand((int)ImportExportCommand.NoCommand);
        }
        #endregion // private members
    }
}
