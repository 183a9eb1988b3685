using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Daldaren.Security;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared
{
    // The ribbon layout (backstage, tab set, tool palette and quick access toolbar) that part 020
    // reads from and saves to the program settings, and the quick command list: written from part
    // 020's calls. The layout is kept as XML in the settings' byte stream; each entry names its
    // command by identity, and the commands are looked up in the program's current commands.
    public partial class CommandTree
    {
        /// <summary>
        /// The identity of the backstage's help group.
        /// </summary>
        public static readonly Guid HelpCommandID = new Guid("5B0E4C4A-3F1D-4E8B-9C55-7D2A1E6F0A11");

        /// <summary>
        /// The identity of the backstage's recent-file group.
        /// </summary>
        public static readonly Guid RecentCommandID = new Guid("9E2C7B1D-6A4F-4C3E-8B27-1F5D0C9A3B22");

        private const string RootName = "CommandTree";

        private readonly CommandTabPage backstage;
        private readonly CommandTabSet tabSet;
        private readonly ToolPalette toolPalette;
        private readonly QatToolBar qat;

        public CommandTree(CommandTabPage backstage, CommandTabSet tabSet, ToolPalette toolPalette, QatToolBar qat)
        {
            this.backstage = backstage ?? EmptyBackstage();
            this.tabSet = tabSet ?? new CommandTabSet(0, null, false);
            this.toolPalette = toolPalette ?? new ToolPalette(null);
            this.qat = qat ?? new QatToolBar(string.Empty, null, false);
        }

        public CommandTabPage Backstage
        {
            get { return backstage; }
        }

        public CommandTabSet TabSet
        {
            get { return tabSet; }
        }

        public ToolPalette ToolPalette
        {
            get { return toolPalette; }
        }

        public QatToolBar QAT
        {
            get { return qat; }
        }

        #region Reading and saving the layout

        /// <summary>
        /// The layout XML held in the settings, or null where they hold none.
        /// </summary>
        public static XElement GetXML(RibbonsLayoutDetailSettings settings)
        {
            if (settings == null || settings.Stream == null || settings.Stream.Length == 0)
                return null;
            using (MemoryStream stream = new MemoryStream(settings.Stream))
            {
                return XElement.Load(stream);
            }
        }

        /// <summary>
        /// The user's tree from the layout XML. Entries naming a command that the program does not
        /// have (an unlicensed one) are left out unless keepUnknownCommands; tab pages without a
        /// command are the user's own and stay. No XML gives an empty tree.
        /// </summary>
        public static CommandTree BuildFromXml(Dictionary<Guid, Command> lookupCommands, XElement xml, bool keepUnknownCommands)
        {
            return Read(lookupCommands, xml, keepUnknownCommands, false);
        }

        /// <summary>
        /// The shipped tree from the layout XML: as BuildFromXml, with every tab page marked as the
        /// system's.
        /// </summary>
        public static CommandTree BuildSystemTreeFromXml(Dictionary<Guid, Command> lookupCommands, XElement xml, bool keepUnknownCommands)
        {
            return Read(lookupCommands, xml, keepUnknownCommands, true);
        }

        /// <summary>
        /// Writes the tree as layout XML into the settings' stream.
        /// </summary>
        public void Save(RibbonsLayoutDetailSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            XElement root = new XElement(RootName,
                new XElement("Backstage", WriteTabPage(backstage)),
                new XElement("TabSet", new XAttribute("Index", tabSet.Index), new XAttribute("System", tabSet.System),
                    tabSet.Select(WriteTabPage)),
                new XElement("ToolPalette", toolPalette.Select(WriteGroup)),
                new XElement("QAT", new XAttribute("Label", qat.Label ?? string.Empty), new XAttribute("OnBottom", qat.OnBottom),
                    WriteGroup(qat.QATGroup)));
            settings.Stream = ToBytes(root);
        }

        private static CommandTree Read(Dictionary<Guid, Command> lookupCommands, XElement xml, bool keepUnknownCommands, bool system)
        {
            if (xml == null)
                return new CommandTree(null, null, null, null);
            if (xml.Name.LocalName != RootName)
                throw new FormatException("The ribbon layout does not start with " + RootName + ".");

            LayoutReader reader = new LayoutReader(lookupCommands, keepUnknownCommands, system);

            XElement backstageElement = xml.Element("Backstage")?.Element("TabPage");
            CommandTabPage backstagePage = backstageElement == null ? null : reader.ReadTabPage(backstageElement, 0);

            XElement tabSetElement = xml.Element("TabSet");
            List<CommandTabPage> pages = new List<CommandTabPage>();
            if (tabSetElement != null)
            {
                foreach (XElement page in tabSetElement.Elements("TabPage"))
                    pages.Add(reader.ReadTabPage(page, pages.Count));
            }
            CommandTabSet commandTabSet = new CommandTabSet(ReadInt(tabSetElement, "Index", 0), pages, system || ReadBool(tabSetElement, "System", false));

            List<CommandGroup> paletteGroups = new List<CommandGroup>();
            XElement paletteElement = xml.Element("ToolPalette");
            if (paletteElement != null)
            {
                foreach (XElement group in paletteElement.Elements("Group"))
                    paletteGroups.Add(reader.ReadGroup(group, paletteGroups.Count));
            }

            XElement qatElement = xml.Element("QAT");
            QatToolBar toolBar = null;
            if (qatElement != null)
            {
                XElement qatGroup = qatElement.Element("Group");
                toolBar = new QatToolBar((string)qatElement.Attribute("Label") ?? string.Empty,
                    qatGroup == null ? null : reader.ReadGroup(qatGroup, 0), ReadBool(qatElement, "OnBottom", false));
            }

            return new CommandTree(backstagePage, commandTabSet, new ToolPalette(paletteGroups), toolBar);
        }

        private sealed class LayoutReader
        {
            private readonly Dictionary<Guid, Command> lookupCommands;
            private readonly bool keepUnknownCommands;
            private readonly bool system;

            public LayoutReader(Dictionary<Guid, Command> lookupCommands, bool keepUnknownCommands, bool system)
            {
                this.lookupCommands = lookupCommands ?? new Dictionary<Guid, Command>();
                this.keepUnknownCommands = keepUnknownCommands;
                this.system = system;
            }

            private Command Find(Guid commandID)
            {
                Command command;
                return commandID != Guid.Empty && lookupCommands.TryGetValue(commandID, out command) ? command : null;
            }

            public CommandTabPage ReadTabPage(XElement element, int index)
            {
                Guid commandID = ReadGuid(element, "CommandID");
                List<CommandGroup> groups = new List<CommandGroup>();
                foreach (XElement group in element.Elements("Group"))
                    groups.Add(ReadGroup(group, groups.Count));

                LicenseCategory[] licenses = null;
                string licenseText = (string)element.Attribute("License");
                if (!string.IsNullOrEmpty(licenseText))
                {
                    licenses = licenseText.Split(',')
                        .Select(s => (LicenseCategory)Enum.Parse(typeof(LicenseCategory), s.Trim()))
                        .ToArray();
                }

                CommandTabPage page = new CommandTabPage((string)element.Attribute("Label") ?? string.Empty,
                    ReadEnum(element, "Style", TabStyle.Standard), ReadTip(element), commandID, Find(commandID),
                    (string)element.Attribute("Image"), index, groups, system || ReadBool(element, "System", false),
                    // a tab page that names no views shows in all (as the ribbon's customizing makes a new one)
                    ReadEnum(element, "Views", ViewType.AllViews), ReadEnum(element, "Mode", TabMode.Standard),
                    ReadEnum(element, "ViewEntity", ViewTypeEntity.NotSet), licenses);
                page.VisibilityStyle = ReadEnum(element, "Visibility", JobModeFlags.All);
                return page;
            }

            public CommandGroup ReadGroup(XElement element, int index)
            {
                List<CommandItem> items = ReadItems(element, false);
                CommandGroup group = new CommandGroup((string)element.Attribute("Label") ?? string.Empty,
                    ReadEnum(element, "Style", GroupStyle.Standard), ReadTip(element), index, items,
                    ReadGuid(element, "GroupID"));
                group.VisibilityStyle = ReadEnum(element, "Visibility", JobModeFlags.All);
                return group;
            }

            private List<CommandItem> ReadItems(XElement parent, bool isChild)
            {
                List<CommandItem> items = new List<CommandItem>();
                foreach (XElement element in parent.Elements("Item"))
                {
                    Guid commandID = ReadGuid(element, "CommandID");
                    Command command = Find(commandID);
                    if (command == null && !keepUnknownCommands)
                        continue;

                    List<CommandItem> children = ReadItems(element, true);
                    CommandItem item = new CommandItem(ReadEnum(element, "Style", ItemStyle.Large), isChild, ReadTip(element),
                        commandID, command, items.Count, children.Count > 0 ? children : null,
                        ReadBool(element, "AutoCollapse", true), ReadBool(element, "BeginGroup", false));
                    item.VisibilityStyle = ReadEnum(element, "Visibility", JobModeFlags.All);
                    item.EnabledModes = ReadEnum(element, "EnabledModes", JobModeFlags.All);
                    items.Add(item);
                }
                return items;
            }
        }

        private static XElement WriteTabPage(CommandTabPage page)
        {
            XElement element = new XElement("TabPage",
                new XAttribute("Label", page.Label ?? string.Empty),
                new XAttribute("Style", page.Style),
                new XAttribute("CommandID", page.CommandID),
                new XAttribute("System", page.System),
                new XAttribute("Views", page.Views),
                new XAttribute("Mode", page.mode),
                new XAttribute("ViewEntity", page.ViewEntity),
                new XAttribute("Visibility", page.VisibilityStyle));
            if (page.DisplayImage != null)
                element.Add(new XAttribute("Image", page.DisplayImage));
            if (page.ValidLicense != null && page.ValidLicense.Length > 0)
                element.Add(new XAttribute("License", string.Join(",", page.ValidLicense.Select(l => l.ToString()))));
            WriteTip(element, page.Tip);
            element.Add(page.Select(WriteGroup));
            return element;
        }

        private static XElement WriteGroup(CommandGroup group)
        {
            XElement element = new XElement("Group",
                new XAttribute("Label", group.Label ?? string.Empty),
                new XAttribute("Style", group.Style),
                new XAttribute("GroupID", group.GroupID),
                new XAttribute("Visibility", group.VisibilityStyle));
            WriteTip(element, group.Tip);
            element.Add(group.Select(WriteItem));
            return element;
        }

        private static XElement WriteItem(CommandItem item)
        {
            XElement element = new XElement("Item",
                new XAttribute("Style", item.Style),
                new XAttribute("CommandID", item.CommandID),
                new XAttribute("AutoCollapse", item.AutoCollapse),
                new XAttribute("BeginGroup", item.BeginGroup),
                new XAttribute("Visibility", item.VisibilityStyle),
                new XAttribute("EnabledModes", item.EnabledModes));
            WriteTip(element, item.Tip);
            element.Add(item.Select(WriteItem));
            return element;
        }

        private static void WriteTip(XElement element, Tip tip)
        {
            if (tip != null && !string.IsNullOrEmpty(tip.Text))
                element.Add(new XAttribute("Tip", tip.Text));
        }

        private static Tip ReadTip(XElement element)
        {
            string text = (string)element.Attribute("Tip");
            return text == null ? null : new Tip(text);
        }

        private static Guid ReadGuid(XElement element, string name)
        {
            string text = (string)element.Attribute(name);
            Guid value;
            return text != null && Guid.TryParse(text, out value) ? value : Guid.Empty;
        }

        private static bool ReadBool(XElement element, string name, bool defaultValue)
        {
            string text = element == null ? null : (string)element.Attribute(name);
            bool value;
            return text != null && bool.TryParse(text, out value) ? value : defaultValue;
        }

        private static int ReadInt(XElement element, string name, int defaultValue)
        {
            string text = element == null ? null : (string)element.Attribute(name);
            int value;
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static T ReadEnum<T>(XElement element, string name, T defaultValue) where T : struct
        {
            string text = (string)element.Attribute(name);
            T value;
            return text != null && Enum.TryParse(text, out value) ? value : defaultValue;
        }

        private static byte[] ToBytes(XElement root)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                root.Save(stream);
                return stream.ToArray();
            }
        }

        private static CommandTabPage EmptyBackstage()
        {
            return new CommandTabPage(string.Empty, TabStyle.Standard, null, Guid.Empty, null, null, 0, null, false,
                ViewType.None, TabMode.Standard, ViewTypeEntity.NotSet, null);
        }

        #endregion

        #region Using the tree

        /// <summary>
        /// All groups of the tree: the backstage's, the tab pages', the tool palette's and the quick
        /// access toolbar's.
        /// </summary>
        private IEnumerable<CommandGroup> AllGroups()
        {
            return backstage.Concat(tabSet.SelectMany(page => page)).Concat(toolPalette).Concat(new[] { qat.QATGroup });
        }

        private static IEnumerable<CommandItem> WithSubItems(IEnumerable<CommandItem> items)
        {
            foreach (CommandItem item in items)
            {
                yield return item;
                foreach (CommandItem subItem in WithSubItems(item))
                    yield return subItem;
            }
        }

        /// <summary>
        /// Points every entry of the tree at the program's current commands (by command identity);
        /// an item whose command is gone loses it. A tab page keeps the command it has where the
        /// program lists none for it (a user-defined tab's command is made by the ribbon).
        /// </summary>
        public void UpdateCommands(Dictionary<Guid, Command> lookupCommands)
        {
            foreach (CommandTabPage page in new[] { backstage }.Concat(tabSet))
            {
                Command command = Lookup(lookupCommands, page.CommandID);
                if (command != null)
                    page.Command = command;
            }
            foreach (CommandGroup group in AllGroups())
                UpdateItems(group, lookupCommands);
        }

        internal static void UpdateItems(IEnumerable<CommandItem> items, Dictionary<Guid, Command> lookupCommands)
        {
            foreach (CommandItem item in WithSubItems(items))
                item.Command = Lookup(lookupCommands, item.CommandID);
        }

        private static Command Lookup(Dictionary<Guid, Command> lookupCommands, Guid commandID)
        {
            Command command = null;
            if (lookupCommands != null && commandID != Guid.Empty)
                lookupCommands.TryGetValue(commandID, out command);
            return command;
        }

        /// <summary>
        /// Whether any item of the tree runs the command.
        /// </summary>
        public bool IsCommandAssigned(Guid commandID)
        {
            return commandID != Guid.Empty && AllGroups().Any(group => WithSubItems(group).Any(item => item.CommandID == commandID));
        }

        /// <summary>
        /// Counts a click on the entry with the ribbon identity (an item anywhere in the tree, or a
        /// tab page); an identity not in the tree is ignored.
        /// </summary>
        public void TreeItemClicked(Guid ribbonID)
        {
            if (ribbonID == Guid.Empty)
                return;
            UICommandBase entry = AllGroups().SelectMany(WithSubItems).FirstOrDefault(item => item.RibbonID == ribbonID)
                ?? (UICommandBase)tabSet.FirstOrDefault(page => page.RibbonID == ribbonID);
            if (entry != null)
                entry.ClickCount++;
        }

        #endregion

        #region Quick commands

        private static QuickCommand quickCommand = new QuickCommand(null);

        /// <summary>
        /// The quick command list last built.
        /// </summary>
        public static QuickCommand QuickCommand
        {
            get { return quickCommand; }
        }

        /// <summary>
        /// Builds the default quick command list: a group for each command that lists sub-commands
        /// (or that a manager registered for it), holding its sub-commands that the program has;
        /// groups and their items in alphabetical order when alphabetical.
        /// </summary>
        public static void BuildQuickCommands(Dictionary<Guid, Command> lookupCommands, bool alphabetical)
        {
            List<CommandItem> groups = new List<CommandItem>();
            if (lookupCommands != null)
            {
                List<Guid> registered;
                lock (quickCommandIDs)
                    registered = new List<Guid>(quickCommandIDs);

                foreach (Command command in lookupCommands.Values)
                {
                    if (command == null || (command.SubCommands.Count == 0 && !registered.Contains(command.UniqueID)))
                        continue;

                    List<CommandItem> children = new List<CommandItem>();
                    foreach (Command subCommand in command.SubCommands.GetValidCommandNodes())
                    {
                        Command known = Lookup(lookupCommands, subCommand.UniqueID);
                        if (known != null && children.All(c => c.CommandID != known.UniqueID))
                            children.Add(NewQuickItem(known, true, children.Count, null));
                    }
                    if (alphabetical)
                        children = children.OrderBy(c => c.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
                    groups.Add(NewQuickItem(command, false, groups.Count, children));
                }
            }
            if (alphabetical)
                groups = groups.OrderBy(g => g.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
            quickCommand = new QuickCommand(groups);
        }

        /// <summary>
        /// Builds the quick command list from the layout the user saved (SaveQuickInput), in its
        /// order; entries naming a command the program does not have are left out.
        /// </summary>
        public static void BuildQuickCommandsFromSavedData(byte[] stream, Dictionary<Guid, Command> lookupCommands)
        {
            if (stream == null || stream.Length == 0)
            {
                BuildQuickCommands(lookupCommands, true);
                return;
            }

            XElement root;
            using (MemoryStream memory = new MemoryStream(stream))
                root = XElement.Load(memory);

            quickCommand = new QuickCommand(ReadQuickItems(root, lookupCommands, false));
        }

        private static List<CommandItem> ReadQuickItems(XElement parent, Dictionary<Guid, Command> lookupCommands, bool isChild)
        {
            List<CommandItem> items = new List<CommandItem>();
            foreach (XElement element in parent.Elements("Item"))
            {
                Command command = Lookup(lookupCommands, ReadGuid(element, "CommandID"));
                if (command == null)
                    continue;
                List<CommandItem> children = isChild ? null : ReadQuickItems(element, lookupCommands, true);
                items.Add(NewQuickItem(command, isChild, items.Count, children));
            }
            return items;
        }

        /// <summary>
        /// Saves the current quick command list, in its order, into the settings' stream.
        /// </summary>
        public static void SaveQuickInput(QuickInputLayoutProperties properties)
        {
            if (properties == null)
                throw new ArgumentNullException(nameof(properties));

            XElement root = new XElement("QuickCommands",
                quickCommand.Select(group => new XElement("Item", new XAttribute("CommandID", group.CommandID),
                    group.Select(item => new XElement("Item", new XAttribute("CommandID", item.CommandID))))));
            properties.Stream = ToBytes(root);
        }

        private static CommandItem NewQuickItem(Command command, bool isChild, int index, List<CommandItem> children)
        {
            return new CommandItem(ItemStyle.Small, isChild, null, command.UniqueID, command, index, children, true, false);
        }

        #endregion
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program setting that holds the user's ribbon layout (CommandTree.Save writes it; the
    /// shipped layout is the defaults' copy of it).
    /// </summary>
    [Serializable]
    public partial class RibbonsLayoutDetailSettings : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The shipped layout's file, beside the program (part 020 ships it).
        /// </summary>
        public const string DefaultLayoutFileName = "RibbonsLayout.xml";

        /// <summary>
        /// The layout XML; null where no layout is saved.
        /// </summary>
        public byte[] Stream { get; set; }

        /// <summary>
        /// The shipped layout; null where the program has no layout file.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(RibbonsLayoutDetailSettings).Assembly.Location), DefaultLayoutFileName);
            Stream = File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }

    /// <summary>
    /// The program setting that holds the user's quick command list (CommandTree.SaveQuickInput
    /// writes it) and when it was last changed.
    /// </summary>
    [Serializable]
    public class QuickInputLayoutProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The quick command layout XML; null where the default list is used.
        /// </summary>
        public byte[] Stream { get; set; }

        public DateTime TimeStampOfSaveChanges { get; set; }

        public override void InitializeDefaultValues()
        {
            Stream = null;
            TimeStampOfSaveChanges = DateTime.MinValue;
        }
    }
}
