using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared
{
    // The program's ribbon model (backstage, tab pages, groups, items, tool palette, quick access
    // toolbar), which no part declares: written from part 020's calls (its ribbon, backstage, quick
    // command accordion and ribbon customisation dialog), with only the members those call.

    // JobModeFlags (the job modes in which an entry shows or is enabled) is in JobModeFlags.cs.

    /// <summary>
    /// The kinds of view and input mode a contextual tab page belongs to; Standard is a tab that
    /// always shows.
    /// </summary>
    [Flags]
    public enum TabMode
    {
        Standard = 0,
        View2D = 1,
        View3D = 2,
        Settings = 4,
        Panel_Stacking = 8,
        PlateEditor = 16,
        RakeElevation = 32
    }

    /// <summary>
    /// The kind of entity a view shows, which narrows a tab page to the views of that entity;
    /// NotSet narrows nothing.
    /// </summary>
    public enum ViewTypeEntity
    {
        NotSet = 0
    }

    /// <summary>
    /// The tip text of a ribbon entry, either a text of its own or the key of a localised text.
    /// </summary>
    [Serializable]
    public class Tip
    {
        public Tip(string text)
        {
            Text = text;
        }

        /// <summary>
        /// A tip read from the suite's localised texts by its key (a command's DisplayNameID).
        /// </summary>
        public Tip(Enum textID)
        {
            TextID = textID;
        }

        public Tip(Tip tip)
        {
            if (tip != null)
            {
                Text = tip.Text;
                TextID = tip.TextID;
            }
        }

        public string Text { get; set; }

        public Enum TextID { get; }

        public override string ToString()
        {
            return Text ?? (TextID == null ? string.Empty : TextID.ToString());
        }
    }

    /// <summary>
    /// What every entry of the ribbon model has: its identity in the built ribbon, its tip, its
    /// command and the job modes in which it shows and is enabled.
    /// </summary>
    [Serializable]
    public abstract class UICommandBase
    {
        protected UICommandBase(Tip tip, Guid commandID, Command command)
        {
            RibbonID = Guid.NewGuid();
            Tip = tip;
            CommandID = commandID;
            Command = command;
            VisibilityStyle = JobModeFlags.All;
            EnabledModes = JobModeFlags.All;
        }

        /// <summary>
        /// The identity of this entry in the built ribbon (new for each entry read or made).
        /// </summary>
        public Guid RibbonID { get; }

        public Tip Tip { get; }

        public Guid CommandID { get; }

        public Command Command { get; set; }

        public JobModeFlags VisibilityStyle { get; set; }

        public JobModeFlags EnabledModes { get; set; }

        /// <summary>
        /// An entry shown in no job mode is hidden.
        /// </summary>
        public bool Hide
        {
            get { return VisibilityStyle == JobModeFlags.None; }
        }

        public bool Visible
        {
            get { return Command == null || Command.Visible; }
        }

        public bool Enabled
        {
            get { return Command == null || Command.Enabled; }
        }

        public bool Checked
        {
            get { return Command != null && Command.Checked; }
        }

        /// <summary>
        /// The label the entry was given, else its command's name.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(OwnLabel))
                    return OwnLabel;
                return Command == null ? (OwnLabel ?? string.Empty) : Command.DisplayNameWithoutHotkey;
            }
        }

        /// <summary>
        /// The image the entry was given, else its command's icon.
        /// </summary>
        public virtual string DisplayImage
        {
            get
            {
                if (!string.IsNullOrEmpty(OwnImage))
                    return OwnImage;
                return Command == null ? OwnImage : Command.CommandIconName;
            }
        }

        protected virtual string OwnLabel
        {
            get { return null; }
        }

        protected virtual string OwnImage
        {
            get { return null; }
        }

        /// <summary>
        /// How many times the user has clicked the entry this session (CommandTree.TreeItemClicked).
        /// </summary>
        public int ClickCount { get; internal set; }
    }

    /// <summary>
    /// A button of a ribbon group (or of the backstage, the quick access toolbar or the quick
    /// command list), with the items of its pull-down.
    /// </summary>
    [Serializable]
    public class CommandItem : UICommandBase, IEnumerable<CommandItem>
    {
        private readonly List<CommandItem> items;

        public CommandItem(CommandTree.ItemStyle style, bool isChild, Tip tip, Guid commandID, Command command, int index,
            List<CommandItem> items, bool autoCollapse, bool beginGroup)
            : base(tip, commandID, command)
        {
            Style = style;
            IsChild = isChild;
            Index = index;
            this.items = items;
            AutoCollapse = autoCollapse;
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// A copy of the item (with copies of its sub-items), under a new ribbon identity.
        /// </summary>
        public CommandItem(CommandItem item)
            : this(item.Style, item.IsChild, item.Tip == null ? null : new Tip(item.Tip), item.CommandID, item.Command, item.Index,
                  item.items == null ? null : item.items.Select(i => new CommandItem(i)).ToList(), item.AutoCollapse, item.BeginGroup)
        {
            VisibilityStyle = item.VisibilityStyle;
            EnabledModes = item.EnabledModes;
        }

        public CommandTree.ItemStyle Style { get; }

        /// <summary>
        /// Whether the item is listed only under its parent's pull-down.
        /// </summary>
        public bool IsChild { get; }

        public int Index { get; }

        public bool AutoCollapse { get; }

        public bool BeginGroup { get; }

        /// <summary>
        /// The sub-items (null for an item without a pull-down).
        /// </summary>
        public List<CommandItem> Items
        {
            get { return items; }
        }

        public bool HasItems
        {
            get { return items != null && items.Count > 0; }
        }

        public IEnumerator<CommandItem> GetEnumerator()
        {
            return (items ?? Enumerable.Empty<CommandItem>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A group of a tab page (a ribbon bar), of the tool palette or of the backstage.
    /// </summary>
    [Serializable]
    public class CommandGroup : UICommandBase, IEnumerable<CommandItem>
    {
        private readonly List<CommandItem> items;

        public CommandGroup(string label, CommandTree.GroupStyle style, Tip tip, int index, List<CommandItem> items, Guid groupID)
            : base(tip, Guid.Empty, null)
        {
            Label = label;
            Style = style;
            Index = index;
            this.items = items ?? new List<CommandItem>();
            GroupID = groupID;
        }

        public string Label { get; }

        public CommandTree.GroupStyle Style { get; }

        public int Index { get; }

        /// <summary>
        /// The group's own identity, kept through customisation (the help and recent-file groups
        /// of the backstage are known by it).
        /// </summary>
        public Guid GroupID { get; }

        public bool HasItems
        {
            get { return items.Count > 0; }
        }

        public override string DisplayName
        {
            get { return Label ?? string.Empty; }
        }

        public IEnumerator<CommandItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A tab page of the ribbon (or the backstage), with its groups, and the views, input modes and
    /// licence it shows for.
    /// </summary>
    [Serializable]
    public class CommandTabPage : UICommandBase, IEnumerable<CommandGroup>
    {
        private readonly List<CommandGroup> groups;
        private readonly string image;

        public CommandTabPage(string label, CommandTree.TabStyle style, Tip tip, Guid commandID, Command command, string image,
            int index, List<CommandGroup> groups, bool system, ViewType views, TabMode mode, ViewTypeEntity viewEntity,
            Daldaren.Security.LicenseCategory[] validLicense)
            : base(tip, commandID, command)
        {
            Label = label;
            Style = style;
            this.image = image;
            Index = index;
            this.groups = groups ?? new List<CommandGroup>();
            System = system;
            Views = views;
            this.mode = mode;
            ViewEntity = viewEntity;
            ValidLicense = validLicense;
        }

        public string Label { get; }

        public CommandTree.TabStyle Style { get; }

        public int Index { get; }

        /// <summary>
        /// Whether the tab page is one of the shipped layout's.
        /// </summary>
        public bool System { get; }

        public ViewType Views { get; }

        /// <summary>
        /// The view kinds and input modes the (contextual) tab page shows in.
        /// </summary>
        public TabMode mode;

        public ViewTypeEntity ViewEntity { get; }

        /// <summary>
        /// The licence options one of which the tab page needs (null: none).
        /// </summary>
        public Daldaren.Security.LicenseCategory[] ValidLicense { get; set; }

        protected override string OwnLabel
        {
            get { return Label; }
        }

        protected override string OwnImage
        {
            get { return image; }
        }

        public IEnumerator<CommandGroup> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The tab pages of the ribbon, in order.
    /// </summary>
    [Serializable]
    public class CommandTabSet : IEnumerable<CommandTabPage>
    {
        private readonly List<CommandTabPage> tabPages;

        public CommandTabSet(int index, List<CommandTabPage> tabPages, bool system)
        {
            RibbonID = Guid.NewGuid();
            Index = index;
            this.tabPages = tabPages ?? new List<CommandTabPage>();
            System = system;
        }

        public Guid RibbonID { get; }

        public int Index { get; }

        public bool System { get; }

        public IEnumerator<CommandTabPage> GetEnumerator()
        {
            return tabPages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The groups of the tool palette.
    /// </summary>
    [Serializable]
    public class ToolPalette : IEnumerable<CommandGroup>
    {
        private readonly List<CommandGroup> groups;

        public ToolPalette(List<CommandGroup> groups)
        {
            this.groups = groups ?? new List<CommandGroup>();
        }

        public IEnumerator<CommandGroup> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The quick access toolbar: its group of items and whether it sits below the ribbon.
    /// </summary>
    [Serializable]
    public class QatToolBar
    {
        public QatToolBar(string label, CommandGroup qatGroup, bool onBottom)
        {
            Label = label;
            QATGroup = qatGroup ?? new CommandGroup(label, CommandTree.GroupStyle.Standard, null, 0, null, Guid.NewGuid());
            OnBottom = onBottom;
        }

        public string Label { get; }

        public CommandGroup QATGroup { get; }

        /// <summary>
        /// Whether the toolbar sits below the ribbon (the user moves it; the ribbon layout keeps it).
        /// </summary>
        public bool OnBottom { get; set; }

        /// <summary>
        /// Points the toolbar's items at the program's current commands (by command identity); an
        /// item whose command is gone loses it.
        /// </summary>
        public void UpdateCommands(Dictionary<Guid, Command> lookupCommands)
        {
            CommandTree.UpdateItems(QATGroup, lookupCommands);
        }
    }

    /// <summary>
    /// A menu entry of a context menu layout, with its sub-entries.
    /// </summary>
    [Serializable]
    public class CommandMenuItem : IEnumerable<CommandMenuItem>
    {
        private readonly List<CommandMenuItem> subItems;

        public CommandMenuItem(string label, string imageName, Guid commandID, Command command, bool insertBreak, List<CommandMenuItem> subItems)
        {
            MenuItemID = Guid.NewGuid();
            Label = label;
            ImageName = imageName;
            CommandID = commandID;
            Command = command;
            InsertBreak = insertBreak;
            this.subItems = subItems ?? new List<CommandMenuItem>();
            VisibilityStyle = JobModeFlags.All;
        }

        public Guid MenuItemID { get; }

        public string Label { get; }

        public string ImageName { get; }

        public Guid CommandID { get; }

        public Command Command { get; set; }

        public bool InsertBreak { get; }

        public JobModeFlags VisibilityStyle { get; set; }

        public List<CommandMenuItem> SubItems
        {
            get { return subItems; }
        }

        public string DisplayName
        {
            get { return !string.IsNullOrEmpty(Label) || Command == null ? Label : Command.DisplayNameWithoutHotkey; }
        }

        public string DisplayImage
        {
            get { return !string.IsNullOrEmpty(ImageName) || Command == null ? ImageName : Command.CommandIconName; }
        }

        public IEnumerator<CommandMenuItem> GetEnumerator()
        {
            return subItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The groups of the quick command list (the accordion beside the drawing): top-level items,
    /// each with the commands listed under it.
    /// </summary>
    public class QuickCommand : IEnumerable<CommandItem>
    {
        private readonly List<CommandItem> groups;

        public QuickCommand(List<CommandItem> groups)
        {
            this.groups = groups ?? new List<CommandItem>();
        }

        public IEnumerator<CommandItem> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
