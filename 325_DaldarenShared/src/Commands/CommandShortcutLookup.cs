using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;

// The lookup of a command by the keys the user pressed (part 020's cloud browser view sends on only
// the keys of its own handler's commands): written from that caller.
namespace Daldaren.Shared
{
    public partial class Command
    {
        /// <summary>
        /// The command's name qualified by the handler that added it ("Handler.CommandName"), set when
        /// the handler's commands are made (LocalCommandHandlerBase.SetupInternalCommands).
        /// </summary>
        public string InvariantName { get; set; }
    }

    /// <summary>
    /// The commands the program's handlers added, by their identity (the guid a CommandShortcut keeps).
    /// </summary>
    public static class CommandShortcutLookup
    {
        private static readonly Dictionary<Guid, Command> commands = new Dictionary<Guid, Command>();

        /// <summary>
        /// Records the handler's commands (and their sub-commands), each named after the handler.
        /// </summary>
        public static void Register(object handler, CommandArray handlerCommands)
        {
            string handlerName = handler.GetType().Name;
            lock (commands)
            {
                foreach (Command command in handlerCommands.GetValidCommandNodes())
                {
                    command.InvariantName = handlerName + "." + (command.CommandName ?? string.Empty);
                    commands[command.UniqueID] = command;
                }
            }
        }

        /// <summary>
        /// The command of the identity, or null when no handler added one.
        /// </summary>
        public static Command FindCommand(Guid commandID)
        {
            lock (commands)
            {
                Command command;
                return commands.TryGetValue(commandID, out command) ? command : null;
            }
        }

        /// <summary>
        /// The shortcut of the keys (key code and modifiers) whose command runs in the view: the user's
        /// own shortcut first, else a command's default one; null when the keys are no shortcut there.
        /// </summary>
        public static CommandShortcut Find(this List<CommandShortcut> shortcuts, Keys keys, ViewType viewType)
        {
            ShortcutPicker.ValidShortcuts shortcut;
            if (!TryGetShortcut(keys, out shortcut))
                return null;

            if (shortcuts != null)
            {
                foreach (CommandShortcut candidate in shortcuts)
                {
                    if (candidate != null && candidate.Shortcut == shortcut && IsValidIn(candidate.ShortcutCommand, viewType))
                        return candidate;
                }
            }

            lock (commands)
            {
                foreach (Command command in commands.Values)
                {
                    // A command the user gave shortcuts of their own keeps only those.
                    if (shortcuts != null && shortcuts.Exists(s => s != null && s.CommandID == command.UniqueID))
                        continue;
                    if (command.Shortcuts.Contains(shortcut) && IsValidIn(command, viewType))
                        return new CommandShortcut { CommandID = command.UniqueID, CommandName = command.CommandName, Shortcut = shortcut };
                }
            }
            return null;
        }

        private static bool IsValidIn(Command command, ViewType viewType)
        {
            return command != null && ((command.CommandView & viewType) != 0 || command.CommandView == viewType);
        }

        /// <summary>
        /// The shortcut named by the keys: the modifiers as prefixes (Shift_, Ctrl_, Alt_, in the order
        /// the shortcut names use) and the key's name, with or without the underscores (CtrlO).
        /// </summary>
        private static bool TryGetShortcut(Keys keys, out ShortcutPicker.ValidShortcuts shortcut)
        {
            Keys keyCode = keys & Keys.KeyCode;
            string prefix = string.Empty;
            if ((keys & Keys.Shift) == Keys.Shift)
                prefix += "Shift_";
            if ((keys & Keys.Control) == Keys.Control)
                prefix += "Ctrl_";
            if ((keys & Keys.Alt) == Keys.Alt)
                prefix += "Alt_";

            string keyName = keyCode.ToString();
            // The digit keys are named D0..D9 among the Keys, 0..9 in the shortcut names.
            if (keyCode >= Keys.D0 && keyCode <= Keys.D9)
                keyName = keyName.Substring(1);

            string name = prefix + keyName;
            if (!int.TryParse(name, out _) && Enum.TryParse(name, false, out shortcut) && Enum.IsDefined(typeof(ShortcutPicker.ValidShortcuts), shortcut))
                return true;
            name = name.Replace("_", string.Empty);
            if (!int.TryParse(name, out _) && Enum.TryParse(name, false, out shortcut) && Enum.IsDefined(typeof(ShortcutPicker.ValidShortcuts), shortcut))
                return true;
            shortcut = ShortcutPicker.ValidShortcuts.None;
            return false;
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    public partial class CommandShortcut
    {
        /// <summary>
        /// The command the shortcut starts (found by its identity among the commands the program's
        /// handlers added), or null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public Command ShortcutCommand
        {
            get { return Daldaren.Shared.CommandShortcutLookup.FindCommand(CommandID); }
        }
    }
}
