using System;
using System.Collections.Generic;
using System.Windows.Forms;

// Members part 020's search-and-view and main frame read (written from their callers; no part
// declares them).
namespace Daldaren.Shared
{
    public partial class ViewDetails
    {
        /// <summary>
        /// How the job of the view is modeled (the search-and-view keeps the planar records of the
        /// main table apart from the others).
        /// </summary>
        public ModelingStyle ModelStyle { get; set; }
    }

    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The keys that, with Alt, are shortcuts the user gave the program's commands (the
        /// shortcuts named Alt_X give key X); the bar manager leaves them to the program.
        /// </summary>
        public static IEnumerable<Keys> AltShortcutKeyCodes
        {
            get
            {
                const string altPrefix = "Alt_";
                HashSet<Keys> keys = new HashSet<Keys>();
                foreach (Daldaren.Shared.DisplayProperties.CommandShortcut shortcut in CommandsAndShortcuts)
                {
                    string name = shortcut.Shortcut.ToString();
                    Keys key;
                    // A shortcut of a digit (Alt_1) names the digit key D1, not the value 1.
                    if (name.StartsWith(altPrefix, StringComparison.Ordinal) && name.Length > altPrefix.Length
                        && char.IsDigit(name[altPrefix.Length]))
                    {
                        name = altPrefix + "D" + name.Substring(altPrefix.Length);
                    }
                    if (name.StartsWith(altPrefix, StringComparison.Ordinal)
                        && Enum.TryParse(name.Substring(altPrefix.Length), out key))
                    {
                        keys.Add(key);
                    }
                }
                return keys;
            }
        }
    }
}
