using System;
using System.Linq;

namespace Daldaren.Shared
{
    // The command members part 020's menus, context menus and window list read as they build their
    // items from the commands (CommandInterface, WindowVisibilityManager, LoggingCommandHandler):
    // written from those callers, with only the members called.
    public partial class Command
    {
        /// <summary>
        /// The menu category a command's category is read as where part 020's ribbon customization
        /// tells context commands from the others (a command's MenuCategory cast to it).
        /// </summary>
        public enum MenuToken
        {
            Context = (int)MenuCategories.Context
        }

        /// <summary>
        /// The bar category a command's category is read as where part 020's ribbon customization
        /// tells the menu bar's commands (text only) from the others (a command's BarCategory cast
        /// to it).
        /// </summary>
        public enum BarToken
        {
            Menu = (int)BarCategories.Main
        }

        /// <summary>
        /// The name of the menu and bar items built from the command: the same for the command and
        /// its copies, so the items of a command can be found again by it.
        /// </summary>
        public string GenerateItemName()
        {
            return "cmd" + CommandID + "_" + (CommandName ?? string.Empty);
        }

        /// <summary>
        /// The command's place among the commands of its menu as it is now: negative while the
        /// command is not to be shown (hidden, or not displayable), so its item is taken down.
        /// </summary>
        public int GetCurrentCommandOrder()
        {
            if (!Visible || !AllowCommandToBeDisplayed)
                return -1;
            return Math.Max(CommandOrder, 0);
        }

        /// <summary>
        /// Whether the command's item opens a list of its parameter's standard values (one item a
        /// value) rather than running the command.
        /// </summary>
        public bool IsPopup
        {
            get
            {
                return Definition != null && Definition.HasParameters &&
                    Definition.Parameters.Values.Any(p => p.StandardValues != null && p.StandardValues.Any());
            }
        }

        /// <summary>
        /// The parameters the command starts with when run from its item, as
        /// CommandParameterConverter.FormatParamString writes them (a parameter value's item); null
        /// for none.
        /// </summary>
        public string DefaultParamString { get; set; }

        /// <summary>
        /// Whether the command's context commands are listed flat in the context menu (not under
        /// the command's own item) when one type of object is selected.
        /// </summary>
        public bool ContextCommandsExplode { get; set; }

        /// <summary>
        /// The type of object the command acts on, as its invariant description names it
        /// ("&lt;type&gt;…&lt;/type&gt;"), or null when it names none.
        /// </summary>
        public string GetTypeFromInvariant()
        {
            string invariant = Invariant;
            const string open = "<type>", close = "</type>";
            int start = invariant.IndexOf(open, StringComparison.Ordinal);
            if (start < 0)
                return null;
            start += open.Length;
            int end = invariant.IndexOf(close, start, StringComparison.Ordinal);
            return end < 0 ? null : invariant.Substring(start, end - start);
        }
    }

    public partial class CommandDefinition
    {
        /// <summary>
        /// Whether the command offers parameters.
        /// </summary>
        public bool HasParameters => Parameters.Count > 0;

        /// <summary>
        /// The command's text where its definition gives one of its own (the error log's title),
        /// else null (the text of its key is shown).
        /// </summary>
        public string DisplayName { get; set; }
    }
}
