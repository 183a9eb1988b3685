using System;
using System.Collections.Generic;
using System.Threading;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a manager's command collection makes its commands.
    /// </summary>
    public enum ExecutableCommandCollectionMode
    {
        /// <summary>One instance per command definition made.</summary>
        PerCommand,
        /// <summary>All commands made at once (InstantiateAllCommands), one each.</summary>
        CreateAll
    }

    /// <summary>
    /// A manager's commands (parts 047 and 210): the command classes of the manager's assembly, a
    /// definition with a program-wide id for each one the manager lists, one instance of each, and
    /// the command that runs.
    /// </summary>
    public class ExecutableCommandCollection
    {
        private static int lastCommandID = 100000;

        private readonly List<Type> commandTypes = new List<Type>();
        private readonly Dictionary<int, Type> definedTypes = new Dictionary<int, Type>();
        private readonly Dictionary<int, BaseCommand> commands = new Dictionary<int, BaseCommand>();

        public ExecutableCommandCollection(ExecutableCommandCollectionMode mode)
        {
            Mode = mode;
        }

        public ExecutableCommandCollectionMode Mode { get; }

        /// <summary>
        /// Takes the command classes (BaseCommand's) of the manager's assembly.
        /// </summary>
        public void AddAssemblyTypes(IEntityManager manager)
        {
            foreach (Type type in manager.GetType().Assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(BaseCommand).IsAssignableFrom(type) && !commandTypes.Contains(type))
                    commandTypes.Add(type);
            }
        }

        /// <summary>
        /// A definition, with a new id, for the command class (one of the assembly's).
        /// </summary>
        public CommandDefinition CreateCommandDefinition(Type commandType, Guid commandGuid, Enum textKey = null, string iconName = null)
        {
            if (!commandTypes.Contains(commandType))
                throw new ArgumentException(commandType + " is not a command of the manager's assembly", nameof(commandType));
            int id = Interlocked.Increment(ref lastCommandID);
            definedTypes[id] = commandType;
            return new CommandDefinition(id, commandType.Name, commandGuid, textKey, iconName);
        }

        /// <summary>
        /// Makes one instance of each defined command, for the job and the manager.
        /// </summary>
        public void InstantiateAllCommands(IJobPortalEx jobPortal, IEntityManager manager)
        {
            foreach (KeyValuePair<int, Type> defined in definedTypes)
            {
                if (!commands.ContainsKey(defined.Key))
                    commands[defined.Key] = (BaseCommand)Activator.CreateInstance(defined.Value, defined.Key, jobPortal, manager);
            }
        }

        public bool ContainsID(int commandID)
        {
            return commands.ContainsKey(commandID);
        }

        public BaseCommand this[int commandID] => commands[commandID];

        public BaseCommand ActiveCommand { get; private set; }

        /// <summary>The running command's id, -1 when none runs.</summary>
        public int ActiveCommandID => ActiveCommand?.CommandID ?? -1;

        public bool HasActiveCommand => ActiveCommand != null;

        public void SetActiveCommand(int commandID)
        {
            ActiveCommand = commands[commandID];
        }

        public void ClearActiveCommand()
        {
            ActiveCommand = null;
        }
    }
}
