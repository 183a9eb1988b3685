using System;

namespace Daldaren.Shared
{
    // The command members part 088's managers set when they add their commands and copy them into other
    // managers' navigation menus: written from those callers, with only the members called.
    public partial class Command
    {
        /// <summary>
        /// The command's group in a menu (its major order) and its place in the group (its minor order).
        /// </summary>
        public int OrderMajor
        {
            get { return Group; }
            set { Group = value; }
        }

        public int OrderMinor
        {
            get { return Order; }
            set { Order = value; }
        }

        /// <summary>
        /// The command's place among the commands of its tab.
        /// </summary>
        public int CommandOrder { get; set; }

        /// <summary>
        /// The commands offered in the command's context menu while it runs.
        /// </summary>
        public CommandArray ContextCommands { get; } = new CommandArray();

        /// <summary>
        /// The user modes in which the command runs.
        /// </summary>
        public LormeNix.Settings.UserMode SupportedUserModes { get; set; } = LormeNix.Settings.UserMode.AllUserModesSupported;

        private string displayName;

        /// <summary>
        /// The command's text where it is given one of its own (a library favourite's name), else its
        /// definition's own text, else the text of its key (null without one).
        /// </summary>
        public string DisplayName
        {
            get { return displayName ?? Definition?.DisplayName ?? (DisplayNameID == null ? null : Daldaren.LocalizedStrings.Strings.Text(DisplayNameID)); }
            set { displayName = value; }
        }

        /// <summary>
        /// A copy of the command to list in another menu, placed there anew: it shares the definition,
        /// shortcuts, parameters and sub-commands.
        /// </summary>
        public Command Copy()
        {
            return (Command)MemberwiseClone();
        }
    }
}
