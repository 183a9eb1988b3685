using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// A command the search-and-view grids offer in their menus (part 020's SnVControl lists the
    /// main window's commands of this kind in a column's menu, sorted by OrderMajor then
    /// OrderMinor, a new group at each OrderMajor): where it is offered, what kind of item it is,
    /// and its name, which may name the tab and the column it is offered for.
    /// </summary>
    [Serializable]
    public class SearchAndViewCommand : Command
    {
        /// <summary>Where the command is offered.</summary>
        public enum SearchAndViewLocation
        {
            ColumnMenu,
            RowMenu
        }

        /// <summary>What kind of menu item the command is.</summary>
        public enum SearchAndViewCommandType
        {
            /// <summary>A check item that shows and toggles the command's Checked state.</summary>
            Boolean,
            /// <summary>A plain item that runs the command.</summary>
            Action
        }

        public SearchAndViewCommand(CommandDefinition definition, ViewType validViews, SearchAndViewLocation location, SearchAndViewCommandType type, string snvCommandName, int orderMajor, int orderMinor)
            : base(definition, validViews, MenuCategories.None, BarCategories.None, orderMajor, orderMinor)
        {
            Location = location;
            Type = type;
            SNVCommandName = snvCommandName;
        }

        public SearchAndViewLocation Location { get; set; }

        public SearchAndViewCommandType Type { get; set; }

        /// <summary>
        /// The item's text: "{0}" stands for the tab's text and "{1}" for the column's caption.
        /// </summary>
        public string SNVCommandName { get; set; }

        /// <summary>The name of the item's icon (the command's own).</summary>
        public string CommandIconName
        {
            get { return Definition != null ? Definition.IconName : null; }
        }

        /// <summary>
        /// The command's text for the tab and column: "{0}" is replaced by the tab's text and "{1}"
        /// by the column's caption; any other text is kept as it is.
        /// </summary>
        public static string ResolveCommandName(string snvCommandName, string tabName, string columnCaption)
        {
            if (string.IsNullOrEmpty(snvCommandName))
                return string.Empty;
            return snvCommandName.Replace("{0}", tabName ?? string.Empty).Replace("{1}", columnCaption ?? string.Empty);
        }
    }
}
