using System;
using System.Collections.Generic;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Commands;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// Schemed input commands (one input command per saved scheme of a kind of properties, listed under
// the manager's parent command), which no part declares: written from their callers (parts 088 and
// 210), with only the members they call.
namespace Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands
{
    /// <summary>
    /// What a manager's schemed commands are made from: the kind of properties whose schemes they
    /// apply, their command id, caption, icon and views, the parent command's identity, and the
    /// maker of one command from a scheme (null: the standard schemed command).
    /// </summary>
    public class SchemedCommandInfo
    {
        public SchemedCommandInfo(Type propertiesType, int commandID, string caption, string iconName, ViewType validViews,
            Guid parentCommandGuid, Func<object, SchemedCommandInfo, Command> createCommand, bool fromLibraryFavorites)
        {
            PropertiesType = propertiesType;
            CommandID = commandID;
            Caption = caption;
            IconName = iconName;
            ValidViews = validViews;
            ParentCommandGuid = parentCommandGuid;
            CreateCommand = createCommand;
            FromLibraryFavorites = fromLibraryFavorites;
        }

        public Type PropertiesType { get; }

        public int CommandID { get; }

        public string Caption { get; }

        public string IconName { get; }

        public ViewType ValidViews { get; }

        public Guid ParentCommandGuid { get; }

        public Func<object, SchemedCommandInfo, Command> CreateCommand { get; }

        public bool FromLibraryFavorites { get; }
    }

    /// <summary>
    /// A manager with schemed input commands.
    /// </summary>
    public interface IManageSchemedInputCommands
    {
        IEnumerable<SchemedCommandInfo> SchemedCommandInformation { get; }

        /// <summary>The command the schemed commands are listed under.</summary>
        Command ParentCommand { get; }

        IJobPortalEx JobPortal { get; }
    }
}

namespace Daldaren.Interfaces.Commands
{
    /// <summary>
    /// An input command that applies one saved scheme (by its properties' id).
    /// </summary>
    public partial class SchemedCommand : Command
    {
        public SchemedCommand(CommandDefinition definition, Guid propertiesID, ViewType validViews, MenuCategories menuCategory, BarCategories barCategory)
            : base(definition, validViews, menuCategory, barCategory, 0, 0)
        {
            PropertiesID = propertiesID;
        }

        public Guid PropertiesID { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Makes and reads a manager's schemed input commands from the schemes saved for the job's facility.
    /// </summary>
    public static class ManageSchemedInputCommandsHelper
    {
        /// <summary>
        /// Lists again, under the manager's parent command, one command per scheme of the kind whose
        /// parent identity is given.
        /// </summary>
        public static void RegenerateSchemedCommand(IManageSchemedInputCommands manager, Guid parentCommandGuid)
        {
            Command parent = manager.ParentCommand;
            if (parent == null)
                return;
            foreach (SchemedCommandInfo info in manager.SchemedCommandInformation)
            {
                if (info.ParentCommandGuid != parentCommandGuid)
                    continue;
                parent.SubCommands.Clear();
                if (info.FromLibraryFavorites)
                {
                    // A library's favourites lists: the manager's maker turns each into its command.
                    if (info.CreateCommand == null)
                        continue;
                    foreach (LibraryFavoritesList list in LibraryFavorites.GetCategory(manager.JobPortal.Job.LibrarySettingsAccessor, info.PropertiesType).Lists)
                    {
                        Command command = info.CreateCommand(list, info);
                        if (command != null)
                            parent.SubCommands.Add(command);
                    }
                    continue;
                }
                foreach (Scheme scheme in SchemeTemplateManager.GetSchemeListForFacility(info.PropertiesType.ToString(), manager.JobPortal.Job.FacilityID))
                {
                    Command command = info.CreateCommand != null
                        ? info.CreateCommand(scheme, info)
                        : new SchemedCommand(new CommandDefinition(info.CommandID, info.Caption + "_" + scheme.Name, parentCommandGuid, default(Daldaren.LocalizedStrings.Strings.ID), info.IconName),
                            (scheme.Properties as IPropertiesTemplate)?.SchemeID ?? Guid.Empty, info.ValidViews, parent.MenuCategory, parent.BarCategory);
                    if (command != null)
                        parent.SubCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Makes, when the manager adds its commands, the schemed commands of each of its kinds under
        /// its parent command (as a regeneration of each parent identity, once each).
        /// </summary>
        public static void CreateSchemedCommands(IManageSchemedInputCommands manager)
        {
            if (manager == null)
                return;
            var parentCommandGuids = new List<Guid>();
            foreach (SchemedCommandInfo info in manager.SchemedCommandInformation)
            {
                if (!parentCommandGuids.Contains(info.ParentCommandGuid))
                    parentCommandGuids.Add(info.ParentCommandGuid);
            }
            foreach (Guid parentCommandGuid in parentCommandGuids)
                RegenerateSchemedCommand(manager, parentCommandGuid);
        }

        /// <summary>
        /// The display properties (of type T, made from the scheme's properties) of the saved scheme
        /// with the id, or null when the job's facility has none.
        /// </summary>
        public static T GetSchemedProperties<T>(IJobPortalEx jobPortal, Guid propertiesID) where T : class
        {
            foreach (Scheme scheme in SchemeTemplateManager.GetSchemeListForFacility(typeof(T).ToString(), jobPortal.Job.FacilityID))
            {
                if ((scheme.Properties as IPropertiesTemplate)?.SchemeID == propertiesID)
                    return (T)Activator.CreateInstance(typeof(T), scheme.Properties);
            }
            return null;
        }
    }
}
