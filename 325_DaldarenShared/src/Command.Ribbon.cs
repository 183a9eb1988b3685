using System;
using Daldaren.Shared.DisplayProperties;
using System.Drawing;

namespace Daldaren.Shared
{
    // The command members part 020's ribbon, backstage, quick access toolbar and customisation
    // dialog read (names, icon, tooltip texts, job modes): written from those callers, with only the
    // members called.
    public partial class Command
    {
        private string commandIconName;

        /// <summary>
        /// The command's text as menus show it: its own text where it has one, else the text of its
        /// key, without the ampersand that marks the menu hot key ("&amp;Open" reads "Open"; a doubled
        /// ampersand stays one).
        /// </summary>
        public string DisplayNameWithoutHotkey
        {
            get
            {
                string text = DisplayName;
                if (text == null)
                {
                    Enum key = DisplayNameID;
                    text = key == null ? (CommandName ?? string.Empty) : Daldaren.LocalizedStrings.Strings.Text(key);
                }
                return text.Replace("&&", "\u0001").Replace("&", string.Empty).Replace("\u0001", "&");
            }
        }

        /// <summary>
        /// The name of the command's icon among the suite's images: its definition's, unless set for
        /// the command itself (a user-defined tab takes its tab page's image).
        /// </summary>
        public string CommandIconName
        {
            get { return commandIconName ?? Definition?.IconName; }
            set { commandIconName = value; }
        }

        /// <summary>
        /// An icon the command carries itself (an add-in's), shown instead of the named one.
        /// </summary>
        public Icon EmbeddedImage { get; set; }

        /// <summary>
        /// The job modes in which the command is enabled (its ribbon item's, applied as the ribbon
        /// refreshes).
        /// </summary>
        public JobModeFlags EnabledModes { get; set; } = JobModeFlags.All;

        /// <summary>
        /// The help line the command's tooltip shows under its name.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// The command's first keyboard shortcut as text ("Ctrl+S"), or empty without one.
        /// </summary>
        public string ShortcutText
        {
            get
            {
                foreach (ShortcutPicker.ValidShortcuts shortcut in Shortcuts)
                {
                    if (shortcut != ShortcutPicker.ValidShortcuts.None && shortcut != ShortcutPicker.ValidShortcuts.Unassigned)
                        return shortcut.ToString().Replace("_", "+");
                }
                return string.Empty;
            }
        }
    }

    public partial class CommandDefinition
    {
        /// <summary>
        /// The text a toggling command's tooltip adds after its name (its on/off state).
        /// </summary>
        public string QuickToggleText { get; set; }
    }
}
