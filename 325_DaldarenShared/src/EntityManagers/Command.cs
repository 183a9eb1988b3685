using System;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;

// The command's definition and the members the entity managers set and read (written from part 190's
// callers; no part declares them).
namespace Daldaren.Shared
{
    /// <summary>
    /// The fixed part of a command: its number, name, identity, text and icon.
    /// </summary>
    [Serializable]
    public partial class CommandDefinition
    {
        public CommandDefinition(int commandID, string commandName, Guid commandGuid, Daldaren.LocalizedStrings.Strings.ID textID, string iconName)
        {
            CommandID = commandID;
            CommandName = commandName;
            CommandGuid = commandGuid;
            TextID = textID;
            IconName = iconName;
        }

        /// <summary>
        /// A command whose text is a key of an add-in's own string table (part 210's ConcreteStrings).
        /// </summary>
        public CommandDefinition(int commandID, string commandName, Guid commandGuid, Enum textKey)
            : this(commandID, commandName, commandGuid, textKey, null)
        {
        }

        public CommandDefinition(int commandID, string commandName, Guid commandGuid, Enum textKey, string iconName)
        {
            CommandID = commandID;
            CommandName = commandName;
            CommandGuid = commandGuid;
            TextKey = textKey;
            IconName = iconName;
        }

        /// <summary>The text's key where it is not in the suite's table (TextID).</summary>
        public Enum TextKey { get; }

        public int CommandID { get; }

        public string CommandName { get; }

        public Guid CommandGuid { get; }

        public Daldaren.LocalizedStrings.Strings.ID TextID { get; }

        public string IconName { get; }
    }

    /// <summary>
    /// The menus a command is listed in.
    /// </summary>
    public enum MenuCategories
    {
        None,
        Health,
        ReferenceLine,
        ReferenceLine_Assist,
        // The import/export menu and the 3D trace's context menu (part 213).
        ImportExportMenu,
        DetailTrace3DMenu,
        // The concrete add-in's menu (part 210).
        Concrete,
        // The tools and edit menus (part 047).
        ToolsContainer,
        Edit,
        // Part 020: the assist commands a view's context menu lists at its top, and its file commands,
        // which are the context commands (Context: the zoom handler's View menu).
        ContextAssist,
        ContextFile = Context,
        // The job portal's navigation and text views (part 062).
        JobPortalNavView = 1 << 8,
        JobPortalTxtView = 1 << 9,
        // Part 088's auto-frame menus: the main and quick command menus, the roofscape menu and its
        // context menu, the truss menu and the second tab group.
        Main,
        QuickCommand,
        Roofscape,
        RoofscapeContextMenu,
        Truss,
        tabGroup2,
        // Part 020's menus: the file, window, help, tools, arrange, views, settings, panels,
        // output and result menus, the main bar's menu, the 3D view's menu and its view option
        // commands, the visibility switches' menu, the customize menu and the quick input tools;
        // the context menus (of a view, its toolbar, the job tree and the tiled windows) and the
        // window tiling commands.
        File,
        FileMenu,
        Window,
        HelpMenu,
        Tools,
        Arrange,
        Views,
        Settings,
        Panels,
        Output,
        Result,
        MainBar,
        View3D,
        ViewOptionsCreate,
        VisibilitySwitches,
        CustomizeMenu,
        ToolsQuickInput,
        Context,
        ContextToolbar,
        JobTreeContext,
        TileContext,
        Tile,
        // The selection commands a view's selection modifier click offers (part 020).
        Selections,
        // The navigation menu (part 020's backstage and file views).
        Navigate
    }

    /// <summary>
    /// The toolbars a command is shown on.
    /// </summary>
    public enum BarCategories
    {
        None,
        All,
        Plate,
        // No toolbar, and the detail toolbar (part 213).
        Unspecified,
        Detail,
        // The home tab's modify group and the copy-paste group (part 047).
        HomeModify,
        CopyPaste,
        // Part 088's auto-frame toolbars.
        RoofLayingBar = CopyPaste + 1,
        TabGroup2,
        TrussAssembly,
        TrussFraming,
        // Part 020's toolbars: the default bar, the main, file, standard and common items bars,
        // the 3D drawing tools and the view option tools, the truss view and truss member query
        // bars, the flyout buttons, the universal panels bar; and a command shown on every bar's
        // customize list (Visible) or on none (Invisible).
        Default,
        Main,
        FileBar,
        StandardToolbar,
        CommonItems,
        ToolsDrawing3D,
        ToolsViewOptionsTools,
        TrussViewToolbar,
        TrussMemberQueryBarCategory,
        FlyoutButtonsBarCategory,
        Panels_Universal,
        Visible,
        Invisible
    }

    public partial class Command
    {
        private readonly List<ShortcutPicker.ValidShortcuts> shortcuts = new List<ShortcutPicker.ValidShortcuts>();

        public Command()
        {
            Visible = true;
            Enabled = true;
            AllowCommandToBeDisplayed = true;
        }

        /// <summary>
        /// A command valid in the given views, listed under the given menu and toolbar, at the given
        /// group and place in it.
        /// </summary>
        public Command(CommandDefinition definition, ViewType validViews, MenuCategories menuCategory, BarCategories barCategory)
            : this(definition, validViews, menuCategory, barCategory, 0, 0)
        {
        }

        public Command(CommandDefinition definition, ViewType validViews, MenuCategories menuCategory, BarCategories barCategory, int group, int order)
            : this()
        {
            Definition = definition;
            CommandView = validViews;
            MenuCategory = menuCategory;
            BarCategory = barCategory;
            Group = group;
            Order = order;
        }

        public CommandDefinition Definition { get; }

        private int? commandID;

        /// <summary>
        /// The command's id: its definition's, unless set for the command itself.
        /// </summary>
        public int CommandID
        {
            get { return commandID ?? Definition?.CommandID ?? 0; }
            set { commandID = value; }
        }

        public string CommandName => Definition?.CommandName;

        /// <summary>
        /// The command's identity (its definition's guid; empty for a command without one).
        /// </summary>
        public Guid UniqueID => Definition?.CommandGuid ?? Guid.Empty;

        /// <summary>
        /// The key of the command's text: an add-in's own key, else the suite's.
        /// </summary>
        public Enum DisplayNameID
        {
            // A name set on the command (part 020: the pan command's label in a 3D view) goes
            // before its definition's.
            get { return displayNameID ?? (Definition == null ? null : Definition.TextKey ?? (Enum)Definition.TextID); }
            set { displayNameID = value; }
        }

        private Enum displayNameID;

        public ViewType CommandView { get; set; }

        public MenuCategories MenuCategory { get; set; }

        public BarCategories BarCategory { get; set; }

        public int Group { get; set; }

        public int Order { get; set; }

        public bool Checked { get; set; }

        /// <summary>
        /// Whether the command appears in menus and toolbars (a container of sub-commands need not).
        /// </summary>
        public bool AllowCommandToBeDisplayed { get; set; }

        /// <summary>
        /// The input modes in which the command runs.
        /// </summary>
        public LormeNix.Settings.InputMode SupportedInputModes { get; set; } = LormeNix.Settings.InputMode.AllInputModesSupported;

        /// <summary>
        /// The commands listed under this one.
        /// </summary>
        public CommandArray SubCommands { get; } = new CommandArray();

        /// <summary>
        /// The keyboard shortcuts that start the command.
        /// </summary>
        public IList<ShortcutPicker.ValidShortcuts> Shortcuts => shortcuts;

        public void AddShortcut(ShortcutPicker.ValidShortcuts shortcut)
        {
            if (shortcut != ShortcutPicker.ValidShortcuts.None && !shortcuts.Contains(shortcut))
                shortcuts.Add(shortcut);
        }
    }

    public partial class CommandArray
    {
        public Command this[int index]
        {
            get { return (Command)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// The commands of the array and, under each, its sub-commands, that have an identity (the
        /// nodes a command can be looked up by).
        /// </summary>
        public IEnumerable<Command> GetValidCommandNodes()
        {
            foreach (Command command in List)
            {
                if (command == null)
                    continue;
                if (command.UniqueID != Guid.Empty)
                    yield return command;
                foreach (Command subCommand in command.SubCommands.GetValidCommandNodes())
                    yield return subCommand;
            }
        }

        public int Add(Command command)
        {
            return List.Add(command);
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A grid style that shows its properties in a designed form (a dialog made for them).
    /// </summary>
    [Serializable]
    public partial class PropertyGridDesignedFormStyle : LormeNix.DisplayProperties.PropertyGridSingleObjectStyle
    {
        public PropertyGridDesignedFormStyle(string captionText, LormeNix.DisplayProperties.DisplayPropertiesBase properties, Type formType)
            : base(captionText, properties)
        {
            FormType = formType;
        }

        /// <summary>
        /// The form that shows the properties.
        /// </summary>
        public Type FormType { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The keyboard shortcuts a command can take.
    /// </summary>
    public static class ShortcutPicker
    {
        public enum ValidShortcuts
        {
            None,
            Unassigned,
            SkipGap,
            I,
            U,
            Shift_I,
            Shift_U,
            Ctrl_I,
            Ctrl_J,
            Ctrl_K,
            Ctrl_M,
            Ctrl_P,
            Ctrl_U,
            Ctrl_Y,
            Shift_Ctrl_I,
            Shift_Ctrl_J,
            Shift_Ctrl_K,
            Shift_Ctrl_M,
            Shift_Ctrl_U,
            Shift_Ctrl_Y,
            // Part 020's zoom commands: the pan menu item's key, and the Control key as a modifier bit
            // combined with a key (Ctrl | Pan_MenuItem).
            Pan_MenuItem,
            // Part 020's cloud browser view (back, forward, refresh: the browser keys) and its
            // junction simulator (next, previous, pause or play).
            Alt_Left,
            Alt_Right,
            Ctrl_F5,
            SimulatorNext,
            SimulatorPrevious,
            SimulatorPausePlay,
            // Part 020's file commands: Ctrl+O (open) and Ctrl+S (save).
            CtrlO,
            CtrlS,
            // Part 020's new job command: Ctrl+N.
            CtrlN,
            Ctrl = 0x10000,
            // Part 020's file commands: the Alt key as a modifier bit, and the bit of a shortcut the
            // program assigns itself (not the user), both combined with a key.
            ALT = 0x20000,
            AUTO = 0x40000
        }
    }
}
