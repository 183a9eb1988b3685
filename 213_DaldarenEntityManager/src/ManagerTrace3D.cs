/*
 * Manages 3D trace entities for the host. It registers three commands: a hidden navigation
 * placeholder, MXF import, and convert for selected traces. It forwards the host's command calls
 * (mouse input, step requests, user results, abort, UI state) to whichever command is current. A
 * NoCommand stands in whenever none is active. It also builds property displays for traces from
 * their MXF or import data, and selection filters that group every trace in the job by object
 * type.
 */
using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Entity;
using Daldaren.Entity.DatastoreInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using Daldaren.Shared.DataSource;
using Daldaren.Exceptions;
using Daldaren.MxfImporter;
using Daldaren.TypeFactories;
using Daldaren.Security;

namespace Daldaren.EntityManager
{
    public class ManagerTrace3D : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageCustomSelectionFilters, IManageSelectionFilters
    {
        /// <summary>
        /// Null means no command has been routed; the CurrentCommand property substitutes a
        /// NoCommand so that delegating calls always have a target.
        /// </summary>
        private BaseCommand currentCommand = null;
        private ManagerCommandList managerCommands = new ManagerCommandList();

        /// <summary>
        /// The values double as command IDs: NoCommand is 0, ImportMxf is 1 and ConvertTraceObjects
        /// is 2. ManagerCommands finds each command object by that number.
        /// </summary>
        private enum Trace3DCommands
        {
            NoCommand,
            ImportMxf,
            ConvertTraceObjects
        };

        public ManagerTrace3D(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        public override void AddCommands()
        {
            // A fresh list on each call keeps repeated AddCommands calls from registering commands
            // twice.
            managerCommands = new ManagerCommandList();
            ManagerCommands.Add(new NoCommand((int)Trace3DCommands.NoCommand, JobPortal));
            // The navigation entry uses the NoCommand ID and is never displayed. It only serves as
            // the parent that holds the import item in the import/export menu.
            CommandDefinition commandDef = new CommandDefinition((int)Trace3DCommands.NoCommand, "NavCmd", new System.Guid("28C5168C-AE4C-4C62-98B7-BE55B6D7A946"), Strings.ID.Navigation, "");
            Command parentCmdDisplay = new Command(commandDef, ViewType.AllViews, MenuCategories.ImportExportMenu, BarCategories.Unspecified, 0, 0);
            parentCmdDisplay.AllowCommandToBeDisplayed = false;

            commandDef = new CommandDefinition((int)Trace3DCommands.ImportMxf, Trace3DCommands.ImportMxf.ToString(), new System.Guid("36D4EE66-2B18-479f-911D-46D34EC51453"), Strings.ID.MxfImport, "trace3d.ico");
            Command menuCmdDisplay = new Command(commandDef, ViewType.AllViews, MenuCategories.ImportExportMenu, BarCategories.Unspecified, 3, 2);
            parentCmdDisplay.SubCommands.Add(menuCmdDisplay);
            ManagerCommands.Add(new ImportMxfCommand((int)Trace3DCommands.ImportMxf, JobPortal));
            AllValidCommands.Add(parentCmdDisplay);

            // Also add commands for individual traces, this way the user 
            // can click on just one trace and convert it.
            commandDef = new CommandDefinition((int)Trace3DCommands.ConvertTraceObjects, Trace3DCommands.ConvertTraceObjects.ToString(), new System.Guid("A60FA9D6-5B9B-4384-9C89-9B87BA3DF02D"), Strings.ID.MakeCompleteTrace, "trace3d.converttraceobject.ico");
            // Placed in DetailTrace3DMenu, the same category that
            // ConvertTraceObjectCommand.UpdateUIClues checks before it shows itself.
            Command convertCmd = new Command(commandDef, ViewType.AllViews, MenuCategories.DetailTrace3DMenu, BarCategories.Detail, 0, 0);
            AllValidCommands.Add(convertCmd);
            ManagerCommands.Add(new ConvertTraceObjectCommand((int)Trace3DCommands.ConvertTraceObjects, JobPortal));
        }

        public override void AddSubEntityManagers()
        {
            // Don't add anything.
        }

        public override bool MouseButton(UserInput info)
        {
            return CurrentCommand.MouseButton(info);
        }

        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // Looks up the registered command object by the ID the host sent. If that command
            // refuses to route, currentCommand goes back to null and the host is told false.
            currentCommand = ManagerCommands.GetCommand(command.CommandID);
            if (!CurrentCommand.RouteCommand(viewType))
            {
                currentCommand = null;
                return false;
            }
            return true;
        }

        public override bool HasActiveCommand()
        {
            // A NoCommand, whether registered or created on demand, does not count as an active
            // command.
            return (currentCommand != null && !(currentCommand is NoCommand));
        }

        public override CommandStep GetNextCommandStep()
        {
            return CurrentCommand.GetNextCommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return CurrentCommand.CommandStepUserResults(step);
        }

        public override bool AbortCommand()
        {
            // The switch to the registered NoCommand happens only if the current command agrees to
            // abort. Otherwise the current command stays in place.
            bool retVal = CurrentCommand.Abort();
            if (retVal)
            {
                currentCommand = ManagerCommands.GetCommand((int)Trace3DCommands.NoCommand);
            }
            return retVal;
        }

        public override void OnCommandIsComplete()
        {
            // Not used.
        }

        private BaseCommand CurrentCommand
        {
            get
            {
                // Lazily creates a NoCommand that is not in ManagerCommands. This lets
                // MouseButton, GetNextCommandStep and the other calls work before any command is
                // routed.
                if (currentCommand == null)
                {
                    currentCommand = new NoCommand((int)Trace3DCommands.NoCommand, JobPortal);
                }
                return currentCommand;
            }
            set
            {
                currentCommand = value;
            }
        }

        private ManagerCommandList ManagerCommands
        {
            get { return managerCommands; }
        }

        public override bool IsMyCommand(int commandID)
        {
            // Covers the IDs registered in AddCommands, including the NoCommand ID.
            return ManagerCommands.ContainsCommand(commandID);
        }

        public override LicenseCategory GetCommandLicense(int commandID)
        {
            // Only the import requires the Trace3D license category; convert and NoCommand take
            // the base class's answer.
            switch ((Trace3DCommands)commandID)
            {
                case Trace3DCommands.ImportMxf:
                    return LicenseCategory.Trace3D;

                default:
                    return base.GetCommandLicense(commandID);
            }
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // UI state is decided by the command object registered for the ID, not by the current
            // command. For example, convert's visibility depends on the selection even while the
            // import is running.
            ManagerCommands.GetCommand(cmd.CommandID).UpdateUIClues(cmd, args);
        }


        public override int GetCurrentCommandID()
        {
            return CurrentCommand.CommandID;
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return (entity is ITraceEntity3D);
        }

        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            DisplayPropertiesBase props = null;
            ITraceEntity3D myEntity = entity as ITraceEntity3D;
            if (myEntity != null)
            {
                // MXF data takes priority over EntityImportData. The result is null for non-trace
                // entities and for traces that have neither.
                if (myEntity.MXFData != null)
                {
                    props = new DisplayTrace3DProperties(myEntity.MXFData.EntityInformation);
                }
                else if (myEntity.EntityImportData != null)
                {
                    props = new DisplayTrace3DProperties(myEntity.EntityImportData);
                }
            }
            return props;
        }

        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            // Property edits are never applied, and false is always returned.
            return false;
        }

        #region IManageSimpleModify Members

        public bool Delete(ISimpleModify myEntity)
        {
            // Deletion is left to the entity; the manager always reports success.
            myEntity.Delete();
            return true;
        }

        #endregion

        #region IManageCustomSelectionFilters Members

        public DialogSelectionFilter[] GetSelectionFilters(Type entityType)
        {
            List<DialogSelectionFilter> filters = new List<DialogSelectionFilter>();
            filters.AddRange(DialogSelectionFilter.GetDefaultSelectionFilters(this, entityType));
            // Extra filters are added only when the requested type is exactly ITraceEntity3D.
            // Example: traces of object types A, A and B give two sub-filters holding two IDs and
            // one ID, both placed under a single property-set root filter.
            if (entityType == typeof(ITraceEntity3D))
            {
                // Create sub categories for the different object types that are available.
                Dictionary<TraceObjectType, DialogSelectionFilter> dict = new Dictionary<TraceObjectType, DialogSelectionFilter>();
                foreach (ITraceEntity3D trace in JobPortal.Job.GetAllEntitiesOfType(typeof(ITraceEntity3D), true))
                {
                    DialogSelectionFilter filter;
                    if (dict.ContainsKey(trace.ObjectType)) filter = dict[trace.ObjectType];
                    else
                    {
                        filter = new DialogSelectionFilter(trace.ObjectType.ExtractDisplayName());
                        dict.Add(trace.ObjectType, filter);
                    }
                    filter.ids.Add(trace.ID);
                }
                DialogSelectionFilter rootFilter = new DialogSelectionFilter(DialogSelectionFilter.DialogSelectionFilterType.PropertySet, Strings.Text(Strings.ID.TraceObjectType));
                // The array has one slot per distinct object type found, and the loop below fills
                // it from the dictionary's values.
                rootFilter.propertySetFilters = new DialogSelectionFilter[dict.Count];
                int i = 0;
                foreach (DialogSelectionFilter filter in dict.Values)
                    rootFilter.propertySetFilters[i++] = filter;

                filters.Add(rootFilter);
            }
            return filters.ToArray();
        }

        public string GetSelectionFilterAlternateDisplayName(Type entityType)
        {
            // Type.GetInterface looks up the interface by its simple name. Any type implementing
            // an interface of that name gets the trace root display name; other types get null.
            if (entityType.GetInterface(typeof(ITraceEntity3D).Name) != null)
            {
                return Strings.Text(Strings.ID.TRACE3DRoot);
            }
            return (null);
        }

        public Type GetSelectionFilterAlternateType(Type entityType)
        {
            if (entityType.GetInterface(typeof(ITraceEntity3D).Name) != null)
            {
                // Entity types implementing the trace interface share the interface type for
                // filtering; other types get null.
                return typeof(ITraceEntity3D);
            }
            return (null);
        }

        #endregion

        #region IMyEntityManager Members

        public override string GetFriendlyName()
        {
            // The manager's display title is a localized string.
            return Strings.Text(Strings.ID.Trace3DTitle);
        }

        #endregion
    }
}
