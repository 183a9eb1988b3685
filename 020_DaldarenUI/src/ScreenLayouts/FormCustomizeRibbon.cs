/*
 * Runs the ribbon customization dialog. A left tree offers commands by category (all or unused) or
 * the system default ribbon, a right tree holds the ribbon being edited, and a property grid edits
 * the node selected on the right. The constructor builds both trees from the caller's command
 * lookup and two CommandTree objects, storing a nested tag object in each node's Tag (TagTabPage,
 * TagGroup, TagItem, TagQAT, or CommandTag for left-side commands); the tag type decides which
 * drops, menu entries and grid edits apply. Drag-and-drop and Paste both end in DragOrPaste or
 * DragCopyFolderContents, which copy or move nodes according to the source tree, the selected view
 * and the Shift key. The search boxes filter either tree by rebuilding it from backed-up nodes,
 * and matches are highlighted in red. On Save, BuildRibbonCommandTree walks the right tree back
 * into a new CommandTree exposed through CommandTree, while the restore button sets
 * RestoreDefaults and cancels.
 */
using LormeNix.Command;
using Daldaren.Interfaces.Commands;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI.Forms;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.UI.ScreenLayouts
{
    public class FormCustomizeRibbon : Form
    {
        #region Fields
        /// <summary>
        /// Localized label of the tool palette roots on both sides. Several handlers recognize the
        /// palette subtree by comparing node text with this value (and with QAT), so root labels
        /// double as identifiers.
        /// </summary>
        private string ToolPalette = Strings.Text(Strings.ID.CustomizeRibbonToolPaletteNodeText);
        /// <summary>
        /// Suffix appended to context-menu command names only when IsSystem is true, or inside
        /// TagItem when SecurityChecker.IsSystemTrace is true; _Label_ContextCommand explains it
        /// and is hidden in user mode.
        /// </summary>
        private const string ContextIndicator = " *";
        /// <summary>
        /// Node texts that _treeViewCustomRibbon_ItemDrag refuses as drag sources; CreateBackStage
        /// gives the backstage node BackstageText.
        /// </summary>
        private const string MenusText = "Menus";
        private const string BackstageText = "Backstage";
        /// <summary>
        /// Keys into _imageList. FolderImageName is the fallback for groups, category folders and
        /// commands without an icon; TabImageName and MenuImageName are the fallbacks GetImageKey
        /// uses for tab pages and menu items.
        /// </summary>
        private const string FolderImageName = "general.folder.ico";
        private const string BackstageImageName = "general.backstage.ico";
        private const string TabImageName = "general.tabSet.ico";
        private const string MenuImageName = "general.context.ico";
        /// <summary>
        /// Root text of both QAT subtrees and the label of the QatToolBar built on save.
        /// SelectAndExpandQatNode, CheckIfToolPaletteOrQAT and the group drop rules find the QAT
        /// subtree by this text.
        /// </summary>
        private const string QAT = "Quick Access Toolbar";
        /// <summary>
        /// Compared with a selected root's text when the right-side context menu opens, to decide
        /// whether New Tab is offered.
        /// </summary>
        private const string StandardGroup = "Standard";
        /// <summary>
        /// Image list shared by both trees. _imageNames mirrors its keys, so each icon is fetched
        /// from RuntimeResourceManager once and no key is added twice; the form disposes the list.
        /// </summary>
        private ImageList _imageList;
        private HashSet<string> _imageNames;
        /// <summary>
        /// Clipboard for Copy, Cut and Paste. It holds the live left-side node in the two command
        /// views and a clone in every other case.
        /// </summary>
        private TreeNode _copyNode;
        private DaldarenPropertyGrid _grid;
        /// <summary>
        /// Commands by ID as supplied by the caller. They give each command its category, pick the
        /// initial style of dropped commands and resolve Command objects when the edited tree is
        /// rebuilt.
        /// </summary>
        private readonly Dictionary<Guid, Command> _lookupCommands;
        /// <summary>
        /// One CommandTag per command ID, built once in the constructor; only the first tag for an
        /// ID is kept. Tabs, items and menu items with no name or image take their defaults from
        /// here.
        /// </summary>
        private Dictionary<Guid, CommandTag> _lookupAttributes;
        /// <summary>
        /// Command nodes per category, ordered by category name. UpdateCommandTree reuses these
        /// same TreeNode objects each time it refills the left tree, so node state such as
        /// expansion carries over between refills.
        /// </summary>
        private SortedDictionary<string, List<TreeNode>> _commandList;
        /// <summary>
        /// Snapshots of the root nodes used to rebuild a tree while searching. The right list holds
        /// the live roots of the editable tree; the left list holds clones.
        /// </summary>
        private List<TreeNode> _TreeViewBackUp = new List<TreeNode>();
        private List<TreeNode> _TreeViewBackUpLeft = new List<TreeNode>();
        /// <summary>
        /// Ribbon being edited and the system default ribbon. _commandTree is replaced by the
        /// rebuilt tree when Save succeeds.
        /// </summary>
        private CommandTree _commandTree;
        private CommandTree _systemCommandTree;
        /// <summary>
        /// Set once by the constructor; system mode shows the context indicator and puts the
        /// backstage node into the right tree from the start.
        /// </summary>
        private bool _system;
        private bool restoreDefaults;
        /// <summary>
        /// Texts of expanded nodes, shared by both search boxes and UpdateCommandTree. It is
        /// refilled when a search has exactly one character and replayed when the search is
        /// cleared; matching is by text, so any node with a recorded text can be expanded.
        /// </summary>
        private List<string> expandedNodes = new List<string>();
        /// <summary>
        /// Root nodes of both trees, kept in fields so UpdateCommandTree can put the system roots
        /// back into the left tree and TryFindDefaultTreeNode can pair each custom root with its
        /// system counterpart.
        /// </summary>
        private TreeNode _systemStandardNode;
        private TreeNode _customStandardNode;
        private TreeNode _systemCommandPaletteNode;
        private TreeNode _customCommandPaletteNode;
        private TreeNode _systemQAT;
        private TreeNode _customQAT;
        /// <summary>
        /// False until the constructor has filled the trees, so OnAfterSelectionCommands ignores
        /// selections raised during construction.
        /// </summary>
        private bool _initialized;
        private MainFrame _mainFrm;
        /// <summary>
        /// When true, PopulateTreeViewRibbons selects and expands the QAT roots and collapses the
        /// others instead of clearing the selection.
        /// </summary>
        private bool _customizeQAT;
        /// <summary>
        /// True when the next click of the matching expand/collapse button expands everything.
        /// Typing a search sets it false, because search results are shown expanded and the button
        /// then offers to collapse.
        /// </summary>
        private bool rightSideExpand = true;
        private bool leftSideExpand = true;
        /// <summary>
        /// Tooltips for the two expand/collapse buttons; their text names the action the next click
        /// performs.
        /// </summary>
        private ToolTip ToolTipRight = new ToolTip();
        private ToolTip ToolTipLeft = new ToolTip();
        #endregion

        #region Properties
        public DaldarenPropertyGrid Grid
        {
            get { return _grid; }
            set 
            { 
                _grid = value; 
            }
        }
        public CommandTree CommandTree
        {
            get { return _commandTree; }
        }
        public CommandTree SystemCommandTree
        {
            get { return _systemCommandTree; }
        }
        /// <summary>
        /// The combo box items are added in InitializeComponent as All Commands, Unused Commands
        /// and System Defaults; these three properties map indexes 0, 1 and 2 to them, so
        /// reordering the items changes every view test. At index -1 all three are false.
        /// </summary>
        private bool ShowAllCommands
        {
            get { return _commandViewComboBox.SelectedIndex == 0; }
        }
        private bool ShowUnusedCommands
        {
            get { return _commandViewComboBox.SelectedIndex == 1; }
        }
        private bool ShowSystemRibbon
        {
            get { return _commandViewComboBox.SelectedIndex == 2; }
        }
        public bool IsSystem
        {
            get { return _system; }
        }
        public bool IsUser
        {
            get { return !IsSystem; }
        }
        /// <summary>
        /// Set by the Restore To Defaults button just before the dialog closes with Cancel, so the
        /// caller can tell a restore request from a plain cancel.
        /// </summary>
        public bool RestoreDefaults
        {
            get { return restoreDefaults; }
            set { restoreDefaults = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls only; the lookups and command trees stay unset and no tree is
        /// filled.
        /// </summary>
        public FormCustomizeRibbon()
        {
            InitializeComponent();
            InitializeRuntimeResources();
        }

        /// <summary>
        /// Order matters here: the controls must exist before the image list is attached, the image
        /// list before command nodes are built (they add icons to it), and the tag lookup before
        /// SetDefaultVisibility builds the ribbon trees from it.
        /// </summary>
        public FormCustomizeRibbon(Dictionary<Guid, Command> lookupCommands, CommandTree commandTree, CommandTree systemCommandTree, bool systemMode, MainFrame mainFrm, bool customizeQAT)
        {
            // The wait cursor covers the tree building below and is reset once that is done.
            Cursor = Cursors.WaitCursor;
            _lookupCommands = lookupCommands;
            _commandTree = commandTree;
            _systemCommandTree = systemCommandTree;
            _system = systemMode;
            _mainFrm = mainFrm;
            _customizeQAT = customizeQAT;
            InitializeComponent();
            InitializeRuntimeResources();
            if (!systemMode)
            {
                // The context indicator is only appended in system mode, so its legend is hidden
                // otherwise.
                _Label_ContextCommand.Visible = false;
            }
            CreateImageList();
            _leftSideTreeViewDefaultRibbon.ImageList = _imageList;

            // Fills _lookupAttributes and _commandList through the out parameters.
            PopulateTreeViewCommands(out _lookupAttributes, out _commandList);

            _leftSideTreeViewDefaultRibbon.ImageList = _imageList;
            _rightSideTreeViewCustomRibbon.ImageList = _imageList;
            ToolTipLeft.SetToolTip(expandCollapseAllSystemSearchCommands, "Expand All");
            ToolTipRight.SetToolTip(expandCollapseAllCustomSearchCommands, "Expand All");
            // Builds both ribbon trees, then fills the left tree while the combo box index is
            // still -1, which takes the system-defaults branch of UpdateCommandTree.
            SetDefaultVisibility();

            Cursor = Cursors.Default;

            _initialized = true;

            // Right side Defaults. The grid is made first: Mono raises AfterSelect for a node
            // selected before the tree has its handle, and that handler fills the grid.
            _grid = new DaldarenPropertyGrid();
            // Nodes[0] is the backstage node in system mode when one was created, otherwise the
            // Standard root; this replaces whatever selection PopulateTreeViewRibbons left on the
            // right tree.
            _rightSideTreeViewCustomRibbon.SelectedNode = _rightSideTreeViewCustomRibbon.Nodes[0];
            CustomizeRibbonsDisplayProperties displayProperties = new CustomizeRibbonsDisplayProperties(_rightSideTreeViewCustomRibbon.SelectedNode);
            _grid.Dock = DockStyle.Fill;
            _grid.SelectedObject = displayProperties;
            _grid.PropertyValueChanged += OngridPropertyValueChanged;
            _grid.Parent = _panelFillProps;
            _grid.LineColor = Color.LightGray;
            _grid.PropertySort = PropertySort.Categorized;
            // Hides the grid's Property Pages button by scanning the grid's child tool strips for
            // a button with that text.
            foreach (Control ctrl in _grid.Controls)
            {
                ToolStrip ctrlStrip = ctrl as ToolStrip;
                if (ctrlStrip != null)
                {
                    foreach (ToolStripItem item in ctrlStrip.Items)
                    {
                        ToolStripButton tb = item as ToolStripButton;
                        if (tb != null && tb.Text == "Property Pages")
                        {
                            tb.Visible = false;
                        }
                    }
                }
            }

            // Setting the index raises SelectedValueChanged, so OnShowCommandsComboBoxChange
            // refills the left tree as Unused Commands, replacing the system layout it got during
            // SetDefaultVisibility.
            _commandViewComboBox.SelectedIndex = 1;

            WindowSaver.RegisterWindow(this);
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Both buttons start with the expand icon, matching rightSideExpand and leftSideExpand
        /// starting as true.
        /// </summary>
        private void InitializeRuntimeResources()
        {
            expandCollapseAllSystemSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.expand All.ico");
            expandCollapseAllCustomSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.expand All.ico");
        }

        /// <summary>
        /// PopulateTreeViewRibbons clears and rebuilds both trees, then UpdateCommandTree refills
        /// the left one for the current view and search text.
        /// </summary>
        private void SetDefaultVisibility()
        {
            PopulateTreeViewRibbons(_lookupAttributes);
            _leftSideTreeViewDefaultRibbon.Visible = true;
            _searchCommandsLeft.Visible = true;
            _searchCommandsLabel_Left.Visible = true;
            _searchCommandsRight.Visible = true;
            _searchCommandsLabel_Right.Visible = true;
            _rightSideTreeViewCustomRibbon.Visible = true;
            UpdateCommandTree(_searchCommandsLeft.Text);
        }

        /// <summary>
        /// Preloads the folder, backstage and tab icons. Other icons, the menu icon among them, are
        /// loaded on first use by GetImageKey or AddCommandsToCommandList.
        /// </summary>
        private void CreateImageList()
        {
            _imageList = new ImageList();
            _imageNames = new HashSet<string>();
            foreach (string imageName in new[] { FolderImageName, BackstageImageName, TabImageName })
            {
                if (!_imageNames.Contains(imageName))
                {
                    _imageNames.Add(imageName);
                    Image image = RuntimeResourceManager.GetImage(imageName);
                    _imageList.Images.Add(imageName, image);
                }
            }
        }

        /// <summary>
        /// Creates the two collections and fills them; the constructor passes its own fields as the
        /// out targets.
        /// </summary>
        private void PopulateTreeViewCommands(out Dictionary<Guid, CommandTag> tagLookup, out SortedDictionary<string, List<TreeNode>> commandList)
        {
            tagLookup = new Dictionary<Guid, CommandTag>();
            commandList = new SortedDictionary<string, List<TreeNode>>();
            AddCommandsToCommandList(commandList, tagLookup);
        }

        /// <summary>
        /// Turns each command into a left-side node and files it under its category. Commands with
        /// no category, an empty ID or a blank display name get no node. The node's Tag is a
        /// CommandTag, which is how the drag and paste code recognizes a plain command coming from
        /// the left tree.
        /// </summary>
        private void AddCommandsToCommandList(SortedDictionary<string, List<TreeNode>> commandList, Dictionary<Guid, CommandTag> tagLookup)
        {
            foreach (Command command in _lookupCommands.Values)
            {
                string category = Command.InvariantToCategory(command.Invariant);
                if (category != null)
                {
                    CommandTag tag = new CommandTag(command.UniqueID, command.DisplayName, command.CommandIconName, command);
                    string displayname = tag.DisplayName;
                    if (command.UniqueID != Guid.Empty && !string.IsNullOrWhiteSpace(command.DisplayName))
                    {
                        // The node shows the name without its hotkey, while the tag keeps the
                        // command's DisplayName.
                        displayname = command.DisplayNameWithoutHotkey;

                        // Duplicate IDs keep the first tag in the lookup, while each duplicate
                        // still gets its own node.
                        if (!tagLookup.ContainsKey(tag.ID))
                        {
                            tagLookup.Add(tag.ID, tag);
                        }

                        if ((Command.MenuToken)command.MenuCategory == Command.MenuToken.Context)
                        {
                            if (IsSystem)
                            {
                                displayname += ContextIndicator;
                            }
                        }

                        TreeNode node = new TreeNode(displayname);
                        node.Tag = tag;
                        // Add image
                        string imageKey = FolderImageName;
                        // Icon priority: a named icon, then the command's embedded icon converted
                        // to a bitmap, then the folder icon.
                        if (!string.IsNullOrEmpty(tag.ImageName))
                        {
                            if (!_imageNames.Contains(tag.ImageName))
                            {
                                Image image = RuntimeResourceManager.GetImage(tag.ImageName);
                                if (image != null)
                                {
                                    _imageNames.Add(tag.ImageName);
                                    _imageList.Images.Add(tag.ImageName, image);
                                }
                            }
                            imageKey = tag.ImageName;
                        }
                        else if (command.EmbeddedImage != null)
                        {
                            // Embedded images are keyed by display name plus the command's ID, so
                            // each command keeps its own entry.
                            string shortImageName = command.DisplayName + "_" + command.UniqueID;
                            if (!_imageNames.Contains(shortImageName))
                            {
                                _imageNames.Add(shortImageName);
                                _imageList.Images.Add(shortImageName, command.EmbeddedImage.ToBitmap());
                            }
                            imageKey = shortImageName;
                        }
                        node.ImageKey = imageKey;
                        node.SelectedImageKey = imageKey;
                        List<TreeNode> intermed;
                        // Creates the category list on first use; SortedDictionary keeps
                        // categories ordered by the default string comparer.
                        if (!commandList.TryGetValue(category, out intermed))
                        {
                            intermed = new List<TreeNode>();
                            commandList.Add(category, intermed);
                        }
                        intermed.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the fixed root layout of both trees: Standard tabs, tool palette and QAT, with
        /// the system tree on the left and the edited tree on the right. In system mode the right
        /// tree also gets the backstage node at index 0. Only tab pages of Standard style are
        /// shown, and layout is suspended while nodes are added.
        /// </summary>
        private void PopulateTreeViewRibbons(Dictionary<Guid, CommandTag> tagLookup)
        {
            _leftSideTreeViewDefaultRibbon.SuspendLayout();
            _rightSideTreeViewCustomRibbon.SuspendLayout();
            _leftSideTreeViewDefaultRibbon.Nodes.Clear();
            _rightSideTreeViewCustomRibbon.Nodes.Clear();

            if(IsSystem)
                CreateBackStage(_rightSideTreeViewCustomRibbon);
            _systemStandardNode = _leftSideTreeViewDefaultRibbon.Nodes.Add(Strings.Text(Strings.ID.CustomizeRibbonStandardNodeText));
            _customStandardNode = _rightSideTreeViewCustomRibbon.Nodes.Add(Strings.Text(Strings.ID.CustomizeRibbonStandardNodeText));
            _systemCommandPaletteNode = _leftSideTreeViewDefaultRibbon.Nodes.Add(ToolPalette);
            _customCommandPaletteNode = _rightSideTreeViewCustomRibbon.Nodes.Add(ToolPalette);
            _systemQAT = _leftSideTreeViewDefaultRibbon.Nodes.Add(QAT);
            _customQAT = _rightSideTreeViewCustomRibbon.Nodes.Add(QAT);

            // Tab pages that CreateTabPageNode leaves out for licensing come back as null and are
            // skipped.
            foreach (CommandTabPage tabPage in _systemCommandTree.TabSet)
            {
                if (tabPage.Style != CommandTree.TabStyle.Standard)
                    continue;
                TreeNode node = CreateTabPageNode(tabPage, tagLookup);
                if (node != null)
                {
                    _systemStandardNode.Nodes.Add(node);
                }
            }
            foreach (CommandTabPage tabPage in _commandTree.TabSet)
            {
                if (tabPage.Style != CommandTree.TabStyle.Standard)
                    continue;
                TreeNode node = CreateTabPageNode(tabPage, tagLookup);
                if (node != null)
                {
                    _customStandardNode.Nodes.Add(node);
                }
            }

            foreach (CommandGroup commandGroup in _systemCommandTree.ToolPalette)
            {
                _systemCommandPaletteNode.Nodes.Add(CreateGroupNode(commandGroup, tagLookup));
            }
            foreach (CommandGroup commandGroup in _commandTree.ToolPalette)
            {
                _customCommandPaletteNode.Nodes.Add(CreateGroupNode(commandGroup, tagLookup));
            }

            // Each QAT root gets a single child, the toolbar node carrying a TagQAT.
            // BuildRibbonCommandTree and SelectAndExpandQatNode read it as the first child.
            _customQAT.Nodes.Add(CreateQATNode(_commandTree.QAT, tagLookup));
            _systemQAT.Nodes.Add(CreateQATNode(_systemCommandTree.QAT, tagLookup));

            _systemStandardNode.Expand();
            _customStandardNode.Expand();

            // With _customizeQAT both QAT roots are opened and selected; otherwise neither tree
            // starts with a selection.
            if (_customizeQAT)
            {
                SelectAndExpandQatNode(_leftSideTreeViewDefaultRibbon);
                SelectAndExpandQatNode(_rightSideTreeViewCustomRibbon);
            }
            else
            {
                _leftSideTreeViewDefaultRibbon.SelectedNode = null;
                _rightSideTreeViewCustomRibbon.SelectedNode = null;
            }
            _leftSideTreeViewDefaultRibbon.ResumeLayout();
            _rightSideTreeViewCustomRibbon.ResumeLayout();
        }

        /// <summary>
        /// Selects and expands the root whose text is QAT together with its first child, the
        /// toolbar node, and collapses every other root. PopulateTreeViewRibbons adds that child
        /// before calling this.
        /// </summary>
        private void SelectAndExpandQatNode(TreeView TreeToFindQat)
        {
            foreach (TreeNode subNode in TreeToFindQat.Nodes)
            {
                if (subNode.Text == QAT)
                {
                    TreeToFindQat.SelectedNode = subNode;
                    subNode.Expand();
                    subNode.FirstNode.Expand();
                }
                else
                    subNode.Collapse();
            }
        }

        /// <summary>
        /// Adds one node per menu item under parentNode and recurses into each item's own menu
        /// items, so the nodes mirror the menu nesting. Each node carries a TagMenuItem.
        /// </summary>
        private void AddMenuItemNodes(TreeNode parentNode, IEnumerable<CommandMenuItem> menuItems, Dictionary<Guid, CommandTag> tagLookup)
        {
            foreach (CommandMenuItem menuItem in menuItems)
            {
                string displayName;
                string imageName;
                // Without a resolved command and with a missing label or image, the blanks are
                // filled from the command's CommandTag when its ID is in the lookup; values
                // already present are kept.
                if (menuItem.Command == null && (string.IsNullOrEmpty(menuItem.Label) || string.IsNullOrEmpty(menuItem.ImageName)))
                {
                    // Note that labels or imagename could be empty strings in which we put back the default from MessageToolControls
                    displayName = menuItem.Label;
                    imageName = menuItem.ImageName;
                    CommandTag tag;
                    if (menuItem.CommandID != Guid.Empty && tagLookup.TryGetValue(menuItem.CommandID, out tag))
                    {
                        if (string.IsNullOrEmpty(displayName))
                        {
                            displayName = tag.DisplayName;
                        }
                        if (string.IsNullOrEmpty(imageName))
                        {
                            imageName = tag.ImageName;
                        }
                    }
                }
                else
                {
                    displayName = menuItem.DisplayName;
                    imageName = menuItem.DisplayImage;
                }
                TreeNode node = new TreeNode(displayName);
                node.Tag = new TagMenuItem(menuItem);
                // Menu items without a loadable image get the menu icon.
                node.ImageKey = node.SelectedImageKey = GetImageKey(MenuImageName, imageName);
                AddMenuItemNodes(node, menuItem, tagLookup);
                parentNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Builds a tab node with one child per group. Unless SecurityChecker.IsSystemTrace is set,
        /// a page whose ValidLicense option is not selected yields null and the caller skips it. A
        /// page with no command and no label takes its name from the command's CommandTag.
        /// </summary>
        private TreeNode CreateTabPageNode(CommandTabPage tabPage, Dictionary<Guid, CommandTag> tagLookup)
        {
            if (!SecurityChecker.IsSystemTrace)
                if (tabPage.ValidLicense != null)
                    if (!SecurityChecker.IsOptionSelected(tabPage.ValidLicense))
                    {
                        return null;
                    }
            string displayName;
            if (tabPage.Command == null && string.IsNullOrEmpty(tabPage.Label))
            {
                displayName = tabPage.Label;
                CommandTag tag;
                if (tabPage.CommandID != Guid.Empty && tagLookup.TryGetValue(tabPage.CommandID, out tag))
                {
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = tag.DisplayName;
                    }
                }
            }
            else
            {
                displayName = tabPage.DisplayName;
            }
            TreeNode node = new TreeNode(displayName);
            node.Tag = new TagTabPage(tabPage);
            node.ImageKey = node.SelectedImageKey = GetImageKey(TabImageName, tabPage.DisplayImage);
            foreach (CommandGroup group in tabPage)
            {
                TreeNode childGroup = CreateGroupNode(group, tagLookup);
                node.Nodes.Add(childGroup);
            }
            return node;
        }

        /// <summary>
        /// Builds the QAT toolbar node: a TagQAT wrapping the toolbar's group, with one item node
        /// per command in it.
        /// </summary>
        private TreeNode CreateQATNode(QatToolBar toolBar, Dictionary<Guid, CommandTag> tagLookup)
        {
            TreeNode node = new TreeNode(toolBar.Label);
            node.Tag = new TagQAT(toolBar.QATGroup, _commandTree.QAT.OnBottom);
            node.ImageKey = node.SelectedImageKey = GetImageKey(FolderImageName, FolderImageName);
            foreach (CommandItem item in toolBar.QATGroup)
            {
                TreeNode childItem = CreateItemNode(item, tagLookup);
                node.Nodes.Add(childItem);
            }
            return node;
        }

        /// <summary>
        /// Builds a group node whose children are the group's items, each built recursively by
        /// CreateItemNode.
        /// </summary>
        private TreeNode CreateGroupNode(CommandGroup group, Dictionary<Guid, CommandTag> tagLookup)
        {
            TreeNode node = new TreeNode(group.Label);
            node.Tag = new TagGroup(group);
            node.ImageKey = node.SelectedImageKey = GetImageKey(FolderImageName, FolderImageName);
            foreach (CommandItem item in group)
            {
                TreeNode childItem = CreateItemNode(item, tagLookup);
                node.Nodes.Add(childItem);
            }
            return node;
        }

        /// <summary>
        /// Builds an item node and, recursively, nodes for its sub-items. The resolved name and
        /// image are stored in the TagItem, so later copies keep them without another lookup.
        /// </summary>
        private TreeNode CreateItemNode(CommandItem item, Dictionary<Guid, CommandTag> tagLookup)
        {
            string displayName;
            string displayImage;
            if (tagLookup != null && item.Command == null && string.IsNullOrEmpty(item.DisplayName) || string.IsNullOrEmpty(item.DisplayImage))
            {
                // Note that labels or imagename could be empty strings in which we put back the default from MessageToolControls
                displayName = item.DisplayName;
                displayImage = item.DisplayImage;
                CommandTag tag;
                // A blank name or image is taken from the command's CommandTag; a name taken this
                // way gets the context suffix in system mode.
                if (item.CommandID != Guid.Empty && tagLookup.TryGetValue(item.CommandID, out tag))
                {
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = tag.DisplayName;
                        if ((Command.MenuToken)tag.Command.MenuCategory == Command.MenuToken.Context)
                        {
                            if (IsSystem)
                            {
                                displayName += ContextIndicator;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(displayImage))
                    {
                        displayImage = tag.ImageName;
                    }
                }
            }
            else
            {
                displayName = item.DisplayName;
                displayImage = item.DisplayImage;
                // A name the item already has gets the context suffix here when its command is a
                // context command and IsSystem holds.
                if (item.Command != null && (Command.MenuToken)item.Command.MenuCategory == Command.MenuToken.Context)
                {
                    if (IsSystem)
                    {
                        displayName += ContextIndicator;
                    }
                }
            }

            TreeNode node = new TreeNode(displayName);
            node.Tag = new TagItem(item, displayName, displayImage);
            // The default is empty, so an item with no loadable image gets an empty image key.
            node.ImageKey = node.SelectedImageKey = GetImageKey(string.Empty, displayImage);
            foreach (CommandItem subItem in item)
            {
                TreeNode childItem = CreateItemNode(subItem, tagLookup);
                node.Nodes.Add(childItem);
            }
            return node;
        }

        /// <summary>
        /// Returns displayImage when that icon is already in the list or can be loaded, adding it
        /// on first load; otherwise returns defaultName. For example, GetImageKey(TabImageName,
        /// "x.ico") with no such resource returns TabImageName. A failed load is not recorded, so a
        /// later call with the same name asks RuntimeResourceManager again.
        /// </summary>
        private string GetImageKey(string defaultName, string displayImage)
        {
            string key = defaultName;
            if (!string.IsNullOrEmpty(displayImage))
            {
                key = displayImage;
                if (!_imageNames.Contains(key))
                {
                    Image image = RuntimeResourceManager.GetImage(key);
                    if (image != null)
                    {
                        _imageNames.Add(key);
                        _imageList.Images.Add(key, image);
                    }
                    else
                    {
                        key = defaultName;
                    }
                }
            }
            return key;
        }
        #endregion

        #region Tree View Control

        /// <summary>
        /// Any non-empty text switches the expand button to Collapse All, because filtered results
        /// are shown expanded.
        /// </summary>
        private void OnSearchCommandsTextChangedRight(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;
            string text = box.Text;
            if(text.Length > 0)
            {
                rightSideExpand = false;
                expandCollapseAllCustomSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.collapse All.ico");
                ToolTipRight.SetToolTip(expandCollapseAllCustomSearchCommands, "Collapse All");
            }
            // The backup holds the live root nodes, taken on the first search keystroke. It is
            // emptied again once the search box is cleared and the roots are shown again.
            if (_TreeViewBackUp.Count == 0)
            {
                foreach (TreeNode nodeItem in _rightSideTreeViewCustomRibbon.Nodes)
                {
                    _TreeViewBackUp.Add(nodeItem);
                }
            }
            UpdateTreeViewRibbon(text, _rightSideTreeViewCustomRibbon);
            
        }

        /// <summary>
        /// In the two command views the left search filters the category lists through
        /// UpdateCommandTree; in the system-defaults view it filters the ribbon nodes like the
        /// right side, from a backup of clones.
        /// </summary>
        private void OnSearchCommandsTextChangedLeft(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;
            string text = box.Text;
            if (text.Length > 0)
            {
                leftSideExpand = false;
                expandCollapseAllSystemSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.collapse All.ico");
                ToolTipLeft.SetToolTip(expandCollapseAllSystemSearchCommands, "Collapse All");
            }
            if (!ShowSystemRibbon)
            {
                UpdateCommandTree(text);
            }
            else
            {
                if (_TreeViewBackUpLeft.Count == 0)
                {
                    foreach (TreeNode nodeItem in _leftSideTreeViewDefaultRibbon.Nodes)
                    {
                        _TreeViewBackUpLeft.Add((TreeNode)nodeItem.Clone());
                    }
                }
                UpdateTreeViewRibbon(text, _leftSideTreeViewDefaultRibbon);
            }
        }

        /// <summary>
        /// Rebuilds a tree from its backup, then prunes it to the nodes matching filter,
        /// case-insensitively, and expands what is left. expandedNodes is refilled on the first
        /// character and replayed when the filter becomes empty.
        /// </summary>
        private void UpdateTreeViewRibbon(string filter, TreeView view)
        {
            view.BeginUpdate();
            // Each search rebuilds the view from clones of the backup, so filtering never loses
            // nodes permanently. An empty right-side search shows the backed-up roots themselves.
            view.Nodes.Clear();
            // Lower-casing once here suits RecurseTree, which compares against lower-cased node
            // text.
            filter = filter.ToLower();
            bool rightView = view == _rightSideTreeViewCustomRibbon;
            foreach (TreeNode nodeItem in rightView ? _TreeViewBackUp : _TreeViewBackUpLeft)
            {
                view.Nodes.Add(rightView && filter == string.Empty ? nodeItem : (TreeNode)nodeItem.Clone());
            }
            // The right backup is dropped once its live nodes are back in place, so the next
            // search snapshots the tree again, including any edits made meanwhile.
            if (rightView && filter == string.Empty)
            {
                _TreeViewBackUp.Clear();
            }
            // Pruning runs on every root before expansion, so only the surviving branches are
            // expanded.
            if (filter != string.Empty)
            {
                foreach (TreeNode nodeItem in view.Nodes)
                {
                    RecurseTree(filter, nodeItem);
                }
                foreach (TreeNode nodeItem in view.Nodes)
                {
                    ExpandAllChildren(nodeItem);
                }
            }

            // On a one-character filter, the texts of the nodes in the pruned and expanded tree
            // are recorded; an empty filter later replays this list.
            if (filter.Length == 1)
            {
                expandedNodes = new List<string>();
                foreach (TreeNode nodeItem in view.Nodes)
                {
                    AddExpanded(nodeItem);
                }
            }
            // An empty filter collapses everything and then re-expands the nodes whose texts were
            // recorded.
            if (filter == string.Empty)
            {
                foreach (TreeNode nodeItem in view.Nodes)
                {
                    CollapseAllChildren(nodeItem);
                }
                foreach (string expandedNode in expandedNodes)
                {
                    foreach (TreeNode nodeItem in view.Nodes)
                    {
                        ExpandByString(expandedNode, nodeItem);
                    }
                }
            }
            
            view.EndUpdate();
        }

        /// <summary>
        /// Toggles between expanding and collapsing every node of the right tree. The flag, icon
        /// and tooltip are flipped together, so the button names what its next click will do.
        /// </summary>
        private void ExpandCollapseAllRight_Click(object sender, EventArgs e)
        {
            _rightSideTreeViewCustomRibbon.BeginUpdate();
            if (rightSideExpand)
            {
                expandCollapseAllCustomSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.collapse All.ico");
                ToolTipRight.SetToolTip(expandCollapseAllCustomSearchCommands, "Collapse All");
                rightSideExpand = !rightSideExpand;
                foreach (TreeNode parentNode in _rightSideTreeViewCustomRibbon.Nodes)
                {
                    ExpandAllChildren(parentNode);
                }
            }
            else
            {
                expandCollapseAllCustomSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.expand All.ico");
                ToolTipRight.SetToolTip(expandCollapseAllCustomSearchCommands, "Expand All");
                rightSideExpand = !rightSideExpand;
                foreach (TreeNode parentNode in _rightSideTreeViewCustomRibbon.Nodes)
                {
                    CollapseAllChildren(parentNode);
                }
            }
            _rightSideTreeViewCustomRibbon.EndUpdate();
        }

        /// <summary>
        /// Same toggle as ExpandCollapseAllRight_Click, for the left tree and leftSideExpand.
        /// </summary>
        private void ExpandCollapseAllLeft_Click(object sender, EventArgs e)
        {
            _leftSideTreeViewDefaultRibbon.BeginUpdate();
            if (leftSideExpand)
            {
                expandCollapseAllSystemSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.collapse All.ico");
                leftSideExpand = !leftSideExpand;
                ToolTipLeft.SetToolTip(expandCollapseAllSystemSearchCommands, "Collapse All");
                foreach (TreeNode parentNode in _leftSideTreeViewDefaultRibbon.Nodes)
                {
                    ExpandAllChildren(parentNode);
                }
            }
            else
            {
                expandCollapseAllSystemSearchCommands.Image = ImageArchiveCustom.GetCommonImage("general.expand All.ico");
                ToolTipLeft.SetToolTip(expandCollapseAllSystemSearchCommands, "Expand All");
                leftSideExpand = !leftSideExpand;
                foreach (TreeNode parentNode in _leftSideTreeViewDefaultRibbon.Nodes)
                {
                    CollapseAllChildren(parentNode);
                }
            }
            _leftSideTreeViewDefaultRibbon.EndUpdate();
        }

        /// <summary>
        /// Expands nodes whose text equals name, searching depth-first. Once a node matches, its
        /// subtree is not searched further, while sibling branches still are, so each match not
        /// nested under an earlier match is expanded.
        /// </summary>
        private void ExpandByString(string name, TreeNode currentNode)
        {
            if(currentNode == null)
            {
                return;
            }
            if(currentNode.Text == name)
            {
                currentNode.Expand();
                return;
            }
            foreach (TreeNode found in currentNode.Nodes)
            {
                ExpandByString(name, found);
            }
            return;
        }

        /// <summary>
        /// Expands currentNode and every descendant, depth-first.
        /// </summary>
        private void ExpandAllChildren(TreeNode currentNode)
        {
            if (currentNode == null)
            {
                return;
            }
            currentNode.Expand();
            foreach (TreeNode found in currentNode.Nodes)
            {
                ExpandAllChildren(found);
            }
            return;
        }

        /// <summary>
        /// Collapses currentNode and every descendant, depth-first.
        /// </summary>
        private void CollapseAllChildren(TreeNode currentNode)
        {
            if (currentNode == null)
            {
                return;
            }
            currentNode.Collapse();
            foreach (TreeNode found in currentNode.Nodes)
            {
                CollapseAllChildren(found);
            }
            return;
        }

        /// <summary>
        /// Appends the text of each expanded node in the subtree to expandedNodes, parent before
        /// child; the same text can be added more than once.
        /// </summary>
        private void AddExpanded(TreeNode currentNode)
        {
            if (currentNode == null)
            {
                return;
            }
            if (currentNode.IsExpanded)
            {
                expandedNodes.Add(currentNode.Text);
            }
            foreach (TreeNode found in currentNode.Nodes)
            {
                AddExpanded(found);
            }
            return;
        }

        /// <summary>
        /// Prunes casheNode's descendants to those matching filter, bottom-up. Indexes run from the
        /// last child down, so a removal never shifts a child not yet visited. Children are pruned
        /// first, so a branch whose children all vanish becomes a leaf and is removed in the same
        /// pass unless its own text matches. With filter "cut", group Edit holding Cut and Paste
        /// keeps Edit and Cut. casheNode itself is never removed, and filter must already be lower
        /// case.
        /// </summary>
        private static void RecurseTree(string filter, TreeNode casheNode)
        {
            for (int i = casheNode.Nodes.Count - 1; i >= 0; i--)
            {
                if (casheNode.Nodes[i] != null)
                {
                    if (casheNode.Nodes[i].Nodes.Count != 0)
                        RecurseTree(filter, casheNode.Nodes[i]);
                    if (!casheNode.Nodes[i].Text.ToLower().Contains(filter) &&
                        casheNode.Nodes[i].Nodes.Count == 0)
                        casheNode.Nodes[i].Remove();
                }
            }
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Refills the left tree for the newly selected view, keeping the current left search text.
        /// </summary>
        private void OnShowCommandsComboBoxChange(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            UpdateCommandTree(_searchCommandsLeft.Text);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the left tree for the selected view. All Commands keeps every command node
        /// whose text contains the filter; Unused Commands also drops commands _commandTree reports
        /// as assigned; System Defaults puts back the system ribbon roots and a backstage node.
        /// Matching is case-insensitive containment, and an empty filter keeps everything.
        /// </summary>
        private void UpdateCommandTree(string filter)
        {
            string lowerFilter = filter.ToLower();
            SortedDictionary<string, List<TreeNode>> newCommandList = new SortedDictionary<string, List<TreeNode>>();
            if (ShowAllCommands)
            {
                foreach (KeyValuePair<string, List<TreeNode>> kvpCategory in  _commandList)
                {
                    List<TreeNode> nodes = new List<TreeNode>();
                    foreach (TreeNode node in kvpCategory.Value)
                    {
                        if (filter == string.Empty)
                        {
                            nodes.Add(node);
                        }
                        else if (node.Text.ToLower().Contains(lowerFilter))
                        {
                            nodes.Add(node);
                            ExpandAllChildren(node);
                        }
                    }
                    if (nodes.Count > 0)
                    {
                        newCommandList.Add(kvpCategory.Key, nodes);
                    }
                }
                AddCommandsToTreeView(newCommandList, filter);
            }
            else if (ShowUnusedCommands)
            {
                foreach (KeyValuePair<string, List<TreeNode>> kvpCategory in _commandList)
                {
                    List<TreeNode> nodes = new List<TreeNode>();
                    foreach (TreeNode node in kvpCategory.Value)
                    {
                        CommandTag tag = (CommandTag)node.Tag;
                        // Assignment is judged against _commandTree, which changes only when Save
                        // succeeds; commands dropped into the right tree while editing are instead
                        // removed from the left tree by the drop handlers.
                        if (_commandTree.IsCommandAssigned(tag.ID))
                        {
                            // Do not show already assigned commands
                            continue;
                        }
                        if (filter == string.Empty)
                        {
                            nodes.Add(node);
                            // With no filter, expansion is reset and the recorded texts are
                            // replayed on each kept command node.
                            CollapseAllChildren(node);
                            foreach (string expandedNode in expandedNodes)
                            {
                                ExpandByString(expandedNode, node);
                            }
                        }
                        else if (node.Text.ToLower().Contains(lowerFilter))
                        {
                            nodes.Add(node);
                            ExpandAllChildren(node);
                        }
                    }
                    if (nodes.Count > 0)
                    {
                        newCommandList.Add(kvpCategory.Key, nodes);
                    }
                }
                AddCommandsToTreeView(newCommandList, filter);
            }
            else
            {
                // Reuses the system root nodes built by PopulateTreeViewRibbons, so their contents
                // and expansion persist between view switches; the backstage node is built fresh
                // from _commandTree.Backstage each time.
                _leftSideTreeViewDefaultRibbon.SuspendLayout();
                _leftSideTreeViewDefaultRibbon.Nodes.Clear();
                _leftSideTreeViewDefaultRibbon.Nodes.Add(_systemStandardNode);
                _leftSideTreeViewDefaultRibbon.Nodes.Add(_systemCommandPaletteNode);
                _leftSideTreeViewDefaultRibbon.Nodes.Add(_systemQAT);
                CreateBackStage(_leftSideTreeViewDefaultRibbon);
                _leftSideTreeViewDefaultRibbon.ResumeLayout();
            }
        }

        /// <summary>
        /// Replaces the left tree with one folder per category, commands sorted by text inside
        /// each. Folder nodes carry no Tag; DragCopyFolderContents and the drag-over rules
        /// recognize a category folder by that null Tag together with CommandTag children.
        /// Expansion follows the filter length: none replays expandedNodes, one character expands
        /// all and records the result, longer filters expand all.
        /// </summary>
        private void AddCommandsToTreeView(SortedDictionary<string, List<TreeNode>> commandList, string filter)
        {
            _leftSideTreeViewDefaultRibbon.SuspendLayout();
            _leftSideTreeViewDefaultRibbon.Nodes.Clear();
            foreach (KeyValuePair<string, List<TreeNode>> kvpSubFolder in commandList)
            {
                TreeNode folder = new TreeNode(kvpSubFolder.Key);
                folder.ImageKey = FolderImageName;
                folder.SelectedImageKey = FolderImageName;
                foreach (TreeNode node in kvpSubFolder.Value.OrderBy(x => x.Text))
                {
                    folder.Nodes.Add(node);
                }
                _leftSideTreeViewDefaultRibbon.Nodes.Add(folder);
            }

            if (filter == string.Empty)
            {
                foreach (string expandedNode in expandedNodes)
                {
                    foreach (TreeNode node in _leftSideTreeViewDefaultRibbon.Nodes)
                    {
                        ExpandByString(expandedNode, node);
                    }
                }
            }
            else if (filter.Length == 1)
            {
                expandedNodes = new List<string>();
                foreach (TreeNode node in _leftSideTreeViewDefaultRibbon.Nodes)
                {
                    ExpandAllChildren(node);
                }
                foreach (TreeNode node in _leftSideTreeViewDefaultRibbon.Nodes)
                {
                    AddExpanded(node);
                }
            }
            else
            {
                foreach (TreeNode node in _leftSideTreeViewDefaultRibbon.Nodes)
                {
                    ExpandAllChildren(node);
                }
            }
            _leftSideTreeViewDefaultRibbon.ResumeLayout();
        }

        /// <summary>
        /// Starts a drag from the left tree. Only Move is offered; whether the source node actually
        /// leaves the left tree is decided by the drop handlers for the Unused view.
        /// </summary>
        private void OnItemDragCommand(object sender, ItemDragEventArgs e)
        {
            TreeNode itemDragged = e.Item as TreeNode;
            if (itemDragged != null)
            {
                DoDragDrop(itemDragged, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Starts a drag inside the right tree, except from the Backstage and Menus nodes.
        /// Selecting the node first shows its properties while it is dragged.
        /// </summary>
        private void _treeViewCustomRibbon_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node != null
                && (node.Text != BackstageText && node.Text != MenusText))
            {
                _rightSideTreeViewCustomRibbon.SelectedNode = node;
                DoDragDrop(node, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Adds to dropNode flat copies of every descendant of nodeToDrop, deepest first, followed
        /// by a copy of nodeToDrop itself unless a descendant already has its display name. Copies
        /// are deduplicated by CommandID. Example: item A with children B and C, where C holds C1,
        /// yields B, C1, C, A as siblings under dropNode.
        /// </summary>
        private static void UnpackGroupNode(TreeNode dropNode, TreeNode nodeToDrop)
        {
            List<TreeNode> expandedNodeList = new List<TreeNode>();
            TagItem ti = nodeToDrop.Tag as TagItem;
            bool copyRootNode = true;
            AddChildNodes(nodeToDrop, expandedNodeList);

            if(ti != null)
            {
                foreach (TreeNode node in expandedNodeList)
                {
                    if (node.Text == ti.DisplayName)
                    {
                        copyRootNode = false;
                    }
                }
            }
            if (copyRootNode)
            {
                CopyItemNotChildren(expandedNodeList, nodeToDrop);
            }

            foreach (TreeNode item in expandedNodeList)
            {
                dropNode.Nodes.Add(item);
            }
            return;
        }

        /// <summary>
        /// Appends copies of nodeToDrop's descendants in post-order, so a node's own descendants
        /// come before the node; CopyItemNotChildren skips duplicates by CommandID.
        /// </summary>
        private static void AddChildNodes(TreeNode nodeToDrop, List<TreeNode> expandedNodeList)
        {
            foreach (TreeNode item2 in nodeToDrop.Nodes)
            {
                if (item2.Nodes.Count != 0)
                    AddChildNodes(item2, expandedNodeList);
                CopyItemNotChildren(expandedNodeList, item2);

            }
            return;
        }

        /// <summary>
        /// Appends a childless copy of childNode with a fresh RibbonID. Nothing is added when the
        /// list already holds a node with the same CommandID, or any node whose tag is not a
        /// TagItem. childNode's tag must be a TagItem for the cast to succeed.
        /// </summary>
        private static void CopyItemNotChildren(List<TreeNode> expandedNodeList, TreeNode childNode)
        {
            TagItem itemTag = new TagItem((TagItem)childNode.Tag);
            foreach (TreeNode item in expandedNodeList)
            {
                TagItem ti = item.Tag as TagItem;
                if (ti == null || ti.CommandID == itemTag.CommandID)
                {
                    return;
                }
            }
            TreeNode newBoy = new TreeNode(itemTag.DisplayName);
            newBoy.ImageKey = childNode.ImageKey;
            newBoy.SelectedImageKey = childNode.SelectedImageKey;
            newBoy.Tag = itemTag;
            expandedNodeList.Add(newBoy);
            return;
        }

        /// <summary>
        /// Commands whose bar category is Menu start as text only; every other command starts with
        /// image and text.
        /// </summary>
        private CommandTree.ItemStyle GetInitialStyle(CommandTag cmdTag)
        {
            Command cmd;
            _lookupCommands.TryGetValue(cmdTag.ID, out cmd);
            if ((Command.BarToken)cmd.BarCategory == Command.BarToken.Menu)
            {
                return CommandTree.ItemStyle.TextOnly;
            }
            return CommandTree.ItemStyle.ImageAndText;
        }

        /// <summary>
        /// Handles drops on the right tree. Drops onto nothing, onto the dragged node itself or
        /// onto its direct child are ignored. A category folder from the left tree is handled by
        /// DragCopyFolderContents; anything else goes to DragOrPaste as a move.
        /// </summary>
        private void _treeViewCustomRibbon_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode dragNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
                if (dragNode == null)
                {
                    return;
                }
                // Drop coordinates arrive in screen space and are converted to the tree's client
                // space before hit-testing.
                Point clientPoint = _rightSideTreeViewCustomRibbon.PointToClient(new Point(e.X, e.Y));
                TreeNode dropNode = _rightSideTreeViewCustomRibbon.GetNodeAt(clientPoint);
                if(dropNode == null)
                {
                    return;
                }
                if (dropNode == dragNode)
                {
                    return; // same
                }
                if (dragNode == dropNode.Parent)
                {
                    return;
                }
                if (DragCopyFolderContents(dragNode, dropNode))
                {
                    return;
                }
                // If SHIFT key held, nest commands
                bool nestCommand = ((int)e.KeyState & (int)MODIFIERKEY.SHIFT) == (int)MODIFIERKEY.SHIFT;
                DragOrPaste(false, nestCommand, dragNode, dropNode);
            }
        }

        /// <summary>
        /// Handles a category folder dragged from the left tree: a node with no Tag whose first
        /// child carries a CommandTag. Dropped on a group (the QAT toolbar counts, as TagQAT
        /// derives from TagGroup), the commands go to the top of the group; on an item inside a
        /// group, right after that item; on a tab, into a new group named after the folder at the
        /// end of the tab. Returns false for other targets, so DragOrPaste runs instead.
        /// </summary>
        private bool DragCopyFolderContents(TreeNode dragNode, TreeNode dropNode)
        {
            bool bResult = false;
            // Copy and Paste commands to a new group
            if (dragNode.Tag == null && dragNode.Nodes.Count > 0 && dragNode.Nodes[0].Tag is CommandTag)
            {
                // indexOffset is where the first command lands: 0 for the top of a group, or one
                // past the drop item. Roots such as Standard also have no Tag, but their first
                // child carries a TagTabPage, so they fail the folder test above.
                int indexOffset = 0;
                TreeNode parent = null;
                if (dropNode.Tag is TagGroup)
                    parent = dropNode;
                else if (dropNode.Tag is TagItem && dropNode.Parent != null && dropNode.Parent.Tag is TagGroup)
                {
                    parent = dropNode.Parent;
                    indexOffset = dropNode.Index + 1;
                }
                else if (dropNode.Tag is TagTabPage)
                {
                    TagGroup tag = new TagGroup(dragNode.Text, false);
                    TreeNode node = new TreeNode(dragNode.Text);
                    node.Tag = tag;
                    node.ImageKey = node.SelectedImageKey = GetImageKey(FolderImageName, FolderImageName);
                    dropNode.Nodes.Add(node);
                    parent = node;
                }

                if (parent != null && parent.Tag is TagGroup)
                {
                    // Iterating backwards while always inserting at indexOffset keeps the folder's
                    // order: for folder A, B, C dropped on a group, C, then B, then A go in at 0,
                    // leaving A, B, C at the top. Going backwards also keeps RemoveAt from
                    // shifting nodes not yet copied.
                    for (int i = dragNode.Nodes.Count - 1; i >= 0; i--)
                    {
                        TreeNode node = dragNode.Nodes[i];
                        CommandTag nodeTag = (CommandTag)node.Tag;
                        TagItem morph = new TagItem(nodeTag, GetInitialStyle(nodeTag));
                        TreeNode childNode = new TreeNode(morph.DisplayName);
                        childNode.ImageKey = node.ImageKey;
                        childNode.SelectedImageKey = node.SelectedImageKey;
                        childNode.Tag = morph;
                        parent.Nodes.Insert(indexOffset, childNode);
                        // In the Unused view, moved commands leave the left folder.
                        if (ShowUnusedCommands)
                        {
                            dragNode.Nodes.RemoveAt(i);
                        }
                    }
                    bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Applies a drop or paste according to the drag node's tag type: tab pages, groups, plain
        /// commands from the left tree (CommandTag) and ribbon items (TagItem). copy is true for
        /// Paste, which copies instead of moving where a branch supports both; nestCommand makes an
        /// item a child of the drop item instead of its next sibling. Unless nested, a node is
        /// placed right after the drop node.
        /// </summary>
        private void DragOrPaste(bool copy, bool nestCommand, TreeNode dragNode, TreeNode dropNode)
        {
            GetNodParentTab(dropNode);

            // test the drag node 
            if (dragNode.Tag is TagTabPage)
            {
                //Re-Arng the Tab Pages around in custom ribbon here if same tree
                TagTabPage itemTag = dragNode.Tag as TagTabPage;
                // Only Standard-style tabs can be moved or copied.
                if (itemTag.Style != CommandTree.TabStyle.Standard)
                {
                    return;
                }
                // Within one tree a tab dropped on a tab moves to just after it; between trees a
                // copy with a fresh RibbonID and cloned groups is inserted after the drop node.
                if (dragNode.TreeView == dropNode.TreeView)
                {
                    if (dropNode.Tag as TagTabPage != null)
                    {
                        if (dragNode.Parent == null)
                        {
                            _rightSideTreeViewCustomRibbon.Nodes.Remove(dragNode);
                        }
                        else
                        {
                            if (!copy)
                                dragNode.Parent.Nodes.Remove(dragNode);
                        }
                        // The drop tab must have a parent to insert into; DragOver refuses tab
                        // drops on roots.
                        int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                        dropNode.Parent.Nodes.Insert(newIndex + 1, dragNode);
                        return;
                    }
                }
                else
                {
                    TagTabPage tag = new TagTabPage((TagTabPage)dragNode.Tag);
                    TreeNode node = new TreeNode(tag.Label);
                    foreach (TreeNode item in dragNode.Nodes)
                    {
                        node.Nodes.Add((TreeNode)item.Clone());
                    }
                    node.ImageKey = dragNode.ImageKey;
                    node.SelectedImageKey = dragNode.SelectedImageKey;
                    node.Tag = tag;
                    int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                    dropNode.Parent.Nodes.Insert(newIndex + 1, node);
                }
            }
            else if (dragNode.Tag is TagGroup)
            {
                //Re-Arng the groups around in custom ribbon here if same tree
                if (dropNode.Parent != null && dragNode.Parent == dropNode.Parent)
                {
                    // Sibling groups are reordered: removing first and then finding the drop index
                    // gives "after the drop node" in both directions. With G1, G2, G3, dragging G1
                    // onto G3 yields G2, G3, G1; dragging G3 onto G1 yields G1, G3, G2.
                    dragNode.Parent.Nodes.Remove(dragNode);
                    int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                    dropNode.Parent.Nodes.Insert(newIndex + 1, dragNode);
                    return;
                }

                if (dropNode.Tag is TagTabPage || dropNode.Tag is TagGroup || dropNode.Text == ToolPalette)
                {
                    // The QAT toolbar node carries a TagQAT, which is a TagGroup, so this
                    // parent-text check is what keeps groups out of the QAT.
                    string nodeOrParentTagText = dropNode.Parent != null ? dropNode.Parent.Text : dropNode.Text;
                    if (nodeOrParentTagText != QAT)
                    {
                        TreeNode folder;
                        // Paste and drags from the left tree copy the group with new RibbonIDs;
                        // drags within the right tree move the node itself.
                        if (copy || dragNode.TreeView.Name == _leftSideTreeViewDefaultRibbon.Name)
                        {
                            folder = CopyGroupNode(dragNode);
                        }
                        else
                        {
                            dragNode.Parent.Nodes.Remove(dragNode);
                            folder = dragNode;
                            
                        }
                        // Dropped on a tab or on the tool palette root, the group is appended as a
                        // child; dropped on a group, it goes in right after that group.
                        if (dropNode.Tag is TagTabPage || nodeOrParentTagText == ToolPalette && dropNode.Parent == null)
                        {
                            dropNode.Nodes.Add(folder);
                        }
                        else
                        {
                            int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                            // A group inserted beside a palette group has its items flattened in
                            // post-order, so item A holding A1 plus item B become A1, A, B with no
                            // nesting.
                            if (CheckIfToolPaletteOrQAT(dropNode))
                            {
                                List<TreeNode> expandedNodeList = new List<TreeNode>();
                                AddChildNodes(folder, expandedNodeList);
                                folder.Nodes.Clear();
                                foreach (TreeNode item in expandedNodeList)
                                {
                                    folder.Nodes.Add(item);
                                }
                            }
                            dropNode.Parent.Nodes.Insert(newIndex + 1, folder);
                        }
                    }
                }
            }
            else if (dragNode.Tag is CommandTag)
            {
                // A plain command becomes a new TagItem with a fresh RibbonID and the style from
                // GetInitialStyle. It nests under a group, under an item only with Shift and
                // outside the tool palette, and otherwise lands after the drop item.
                if (dropNode.Tag is TagGroup || dropNode.Tag is TagItem)
                {
                    CommandTag tag = (CommandTag)dragNode.Tag;
                    TagItem morph = new TagItem(tag, GetInitialStyle(tag));
                    TreeNode node = new TreeNode(morph.DisplayName);
                    node.ImageKey = dragNode.ImageKey;
                    node.SelectedImageKey = dragNode.SelectedImageKey;
                    node.Tag = morph;
                    TreeNode parentNode = GetParentNode(dropNode);
                    if (dropNode.Tag is TagGroup || (nestCommand && parentNode.Text != ToolPalette))
                    {
                        dropNode.Nodes.Add(node);
                    }
                    else
                    {
                        TreeNode parentOfDropNode = dropNode.Parent;
                        int newIndex = parentOfDropNode.Nodes.IndexOf(dropNode);
                        parentOfDropNode.Nodes.Insert(newIndex + 1, node);
                    }

                    // Remove only nodes from custom side, nodes from defualt ribbon remain constant...
                    if (dragNode.TreeView != null 
                        && dragNode.TreeView.Name == _leftSideTreeViewDefaultRibbon.Name
                        && ShowUnusedCommands)
                    {
                        // Only in the Unused view; the All Commands view keeps offering the
                        // command.
                        dragNode.Parent.Nodes.Remove(dragNode);
                    }
                }
            }
            else if (dragNode.Tag is TagItem)
            {
                //Re-Arng the commands around in custom ribbon here if the same tree
                if (!copy && !CheckIfToolPaletteOrQAT(dragNode) && !CheckIfToolPaletteOrQAT(dropNode))
                {
                    // Outside the palette and QAT, a move between items that GetTabPageNode places
                    // on the same tab reorders in place: Shift nests the item under the drop item,
                    // otherwise it follows it.
                    if ((dropNode.Tag as TagItem) != null && GetTabPageNode(dragNode) == GetTabPageNode(dropNode.Parent.Parent))
                    {
                        TreeNode parentNode;
                        dragNode.Parent.Nodes.Remove(dragNode);
                        if (nestCommand)
                        {
                            dropNode.Nodes.Add(dragNode);
                        }
                        else
                        {
                            parentNode = dropNode.Parent;
                            int newIndex = parentNode.Nodes.IndexOf(dropNode);
                            parentNode.Nodes.Insert(newIndex + 1, dragNode);
                        }
                        return;
                    }
                }
                if (dropNode.Tag is TagGroup || dropNode.Tag is TagItem)
                {
                    TreeNode node;
                    // Paste and drags from the left system-defaults view copy the item and clone
                    // its sub-items; a drag within the right tree moves the node itself.
                    if (copy || (dragNode.TreeView.Name == _leftSideTreeViewDefaultRibbon.Name && ShowSystemRibbon))
                    {
                        TagItem tag = new TagItem((TagItem)dragNode.Tag);
                        node = new TreeNode(tag.DisplayName);
                        foreach (TreeNode item in dragNode.Nodes)
                        {
                            node.Nodes.Add((TreeNode)item.Clone());
                        }
                        node.ImageKey = dragNode.ImageKey;
                        node.SelectedImageKey = dragNode.SelectedImageKey;
                        node.Tag = tag;
                    }
                    else
                    {
                        dragNode.Parent.Nodes.Remove(dragNode);
                        node = dragNode;
                    }
                    // Non-null only when the drop node lies in the tool palette; it is then the
                    // palette-level group containing the drop node.
                    TreeNode toolPaletteTN = CheckAndSetToolPaletteNodeToParent(dropNode);
                    if (dropNode.Tag is TagGroup || (dropNode.Tag is TagItem && toolPaletteTN != null))
                    {
                        // An item with sub-items dropped into the palette is flattened into that
                        // palette group, and one dropped into the QAT is flattened into the drop
                        // node, so neither keeps nesting.
                        if (toolPaletteTN != null && node.Nodes.Count != 0)
                        {
                            //Unpack group
                            UnpackGroupNode(toolPaletteTN, node);
                            return;
                        }
                        else if (CheckIfToolPaletteOrQAT(dropNode) && node.Nodes.Count != 0)
                        {
                            UnpackGroupNode(dropNode, node);
                            return;
                        }
                        TagGroup tagGroup = dropNode.Tag as TagGroup;
                        TagItem tagItem = node.Tag as TagItem;
                        // A drop on a group makes the item its child; a drop on an item inside the
                        // palette places it after that item, even with Shift.
                        if ((tagGroup != null && tagItem != null) || (nestCommand && tagGroup == null && toolPaletteTN == null))
                        {
                            dropNode.Nodes.Add(node);
                        }
                        else
                        {
                            int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                            dropNode.Parent.Nodes.Insert(newIndex + 1, node);
                        }
                    }
                    else
                    {
                        // Items dropped on an item outside the palette follow the Shift rule:
                        // nested under it, or placed after it.
                        if (nestCommand)
                        {
                            dropNode.Nodes.Add(node);
                        }
                        else
                        {
                            int newIndex = dropNode.Parent.Nodes.IndexOf(dropNode);
                            dropNode.Parent.Nodes.Insert(newIndex + 1, node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deep copy of a tab: every tag is copied with a fresh RibbonID while the tab's CommandID
        /// and each group's GroupID are kept, which is what lets TryFindDefaultTreeNode match a
        /// copy with its default. Each child must carry a TagGroup.
        /// </summary>
        private static TreeNode CopyTabPageNode(TreeNode dragNode)
        {
            TagTabPage tag = new TagTabPage((TagTabPage)dragNode.Tag);
            TreeNode node = new TreeNode(tag.Label);
            foreach (TreeNode item in dragNode.Nodes)
            {
                node.Nodes.Add(CopyGroupNode(item));
            }
            node.ImageKey = dragNode.ImageKey;
            node.SelectedImageKey = dragNode.SelectedImageKey;
            node.Tag = tag;
            return node;
        }

        /// <summary>
        /// Copies a group node and its items recursively; the group and every item get fresh
        /// RibbonIDs.
        /// </summary>
        private static TreeNode CopyGroupNode(TreeNode dragNode)
        {
            TreeNode fodler;
            TagGroup tag = new TagGroup((TagGroup)dragNode.Tag);
            fodler = new TreeNode(tag.Label);
            CopyNodesInGroup(dragNode, fodler);
            fodler.ImageKey = dragNode.ImageKey;
            fodler.SelectedImageKey = dragNode.SelectedImageKey;
            fodler.Tag = tag;
            return fodler;
        }

        /// <summary>
        /// Copies dragNode's descendants under copyNode, keeping their nesting; every descendant
        /// must carry a TagItem.
        /// </summary>
        private static void CopyNodesInGroup(TreeNode dragNode, TreeNode copyNode)
        {
            foreach (TreeNode item in dragNode.Nodes)
            {
                TagItem tag = new TagItem((TagItem)item.Tag);
                TreeNode node2 = new TreeNode(tag.DisplayName);
                node2.ImageKey = item.ImageKey;
                node2.SelectedImageKey = item.SelectedImageKey;
                node2.Tag = tag;
                if (item.Nodes.Count != 0)
                {
                    CopyNodesInGroup(item, node2);
                }
                copyNode.Nodes.Add(node2);
            }
        }

        /// <summary>
        /// Walks up from dropNode and returns the ancestor, or dropNode itself, whose parent is the
        /// tool palette root, which is the palette-level group containing it. Returns null when no
        /// ancestor is the palette root. An item in group G under the palette yields G.
        /// </summary>
        private TreeNode CheckAndSetToolPaletteNodeToParent(TreeNode dropNode)
        {
            while (dropNode.Parent != null)
            {
                if (dropNode.Parent.Text == ToolPalette)
                {
                    return dropNode;
                }
                dropNode = dropNode.Parent;
            }
            return null;
        }

        /// <summary>
        /// Returns the TagTabPage of the node or of its nearest ancestor carrying one, or null when
        /// there is none.
        /// </summary>
        private TagTabPage GetNodParentTab(TreeNode node)
        {
            TagTabPage tag = node.Tag as TagTabPage;
            if ((tag == null) && (node.Parent != null))
            {
                tag = GetNodParentTab(node.Parent);
            }
            return tag;
        }

        /// <summary>
        /// Returns the root node of the node's tree.
        /// </summary>
        private TreeNode GetParentNode(TreeNode node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }

        /// <summary>
        /// True when the node's root is the tool palette or QAT root, judged by text.
        /// </summary>
        private bool CheckIfToolPaletteOrQAT(TreeNode node)
        {
            while(node.Parent != null)
            {
                node = node.Parent;
            }
            if(node.Text == ToolPalette || node.Text == QAT)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks up to the nearest ancestor carrying a TagTabPage, returning the node itself when
        /// it carries one.
        /// </summary>
        private TreeNode GetTabPageNode(TreeNode node)
        {
            while(node.Tag as TagTabPage  == null)
            {
                 node = node.Parent;
                if(node.Parent == null && node.Tag as TagGroup != null)
                {
                    return node;
                }
                if (node == null)
                    break;
            }
            return node;
        }

        /// <summary>
        /// The left tree accepts no drops: every drag over it shows the no-drop effect.
        /// </summary>
        private void OnDragOverRibbon(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Decides the drop effect shown while dragging over the right tree; it stays None unless a
        /// rule below allows the target. Selecting the target also raises AfterSelect, so the
        /// property grid follows the pointer.
        /// </summary>
        private void _treeViewCustomRibbon_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            TreeNode dragNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (dragNode == null ) 
            {
                return;
            }
            Point clientDragOverPoint = _rightSideTreeViewCustomRibbon.PointToClient(new Point(e.X, e.Y));
            TreeNode dropNode = _rightSideTreeViewCustomRibbon.GetNodeAt(clientDragOverPoint);
            if (dropNode == null)
            {
                return;
            }

            if (dragNode == dropNode)
            {
                return; // same
            }
            if (dragNode == dropNode.Parent)
            {
                return;
            }
            _rightSideTreeViewCustomRibbon.SelectedNode = dropNode;

            //Check the content of the dragNode and determine the targets where the item should not be dropped
            if (dragNode.Tag is CommandTag)
            {
                // Plain commands may land on groups, items and the QAT toolbar node.
                if (dropNode.Tag is TagGroup || dropNode.Tag is TagItem || dropNode.Tag is TagQAT)
                {
                    e.Effect = DragDropEffects.Move;
                }
                return;
            }
            //Folders
            else if (dragNode.Tag == null)
            {
                // A tag-less drag node is a category folder from the left tree; it may land on
                // groups (QAT toolbar included), items and tabs.
                if (dropNode.Tag is TagGroup || dropNode.Tag is TagItem || dropNode.Tag is TagTabPage)
                {
                    e.Effect = DragDropEffects.Move;
                }
                return;
            }
            else if (dragNode.Tag is TagTabPage)
            {
                TagTabPage tagItemDrag = dragNode.Tag as TagTabPage;
                TagTabPage tagItemDrop = dropNode.Tag as TagTabPage;
                // Non-Standard tabs cannot be dragged, and tabs may only land on Standard tabs
                // that have a parent.
                if (tagItemDrag.Style != CommandTree.TabStyle.Standard)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (dropNode.Parent == null)
                {
                    // Top-level nodes refuse tab drops, because a tab is placed after a sibling
                    // tab and a root has no parent to insert into.
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    if (dropNode.Tag is TagTabPage)
                    {
                        if (tagItemDrop.Style != CommandTree.TabStyle.Standard)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                }
                return;
            }
            //GROUP
            else if (dragNode.Tag is TagGroup)
            {
                // Sibling groups may be reordered; otherwise a group may land on a tab or group,
                // shown as Copy while Ctrl is held.
                if (dragNode.Parent == dropNode.Parent)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
                if(dropNode.Tag is TagTabPage || dropNode.Tag is TagGroup)
                {
                    // Try to resolve whether CTRL key was pressed on DragOver state
                    if (((int)e.KeyState & (int)MODIFIERKEY.CONTROL) == (int)MODIFIERKEY.CONTROL)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                return;
            }
            //Item
            else if (dragNode.Tag is TagItem)
            {
                //Item to Item
                if ((dropNode.Tag as TagItem) != null && dragNode.Parent.Parent == dropNode.Parent.Parent)
                {
                    // Items sharing a grandparent may be reordered.
                    e.Effect = DragDropEffects.Move;
                    return;
                }
                else
                {
                    // Otherwise items may land on groups, items and the QAT toolbar, shown as Copy
                    // while Ctrl is held.
                    if (dropNode.Tag is TagGroup || dropNode.Tag is TagItem || dropNode.Tag is TagQAT)
                    {
                        // Try to resolve whether CTRL key was pressed on DragOver state
                        if (((int)e.KeyState & (int)MODIFIERKEY.CONTROL) == (int)MODIFIERKEY.CONTROL)
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                }
                return;
            }
            e.Effect = DragDropEffects.None;
            return;
        }

        /// <summary>
        /// Left tree: refuses entry in user mode and shows Move in system mode; OnDragOverRibbon
        /// then resets the effect to None as the pointer moves.
        /// </summary>
        private void OnDragEnterRibbon(object sender, DragEventArgs e)
        {
            if (IsUser)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// DragOver refines this effect for each target.
        /// </summary>
        private void _treeViewCustomRibbon_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Rebuilds the display-properties wrapper for the selected right-side node and re-parents
        /// the grid after clearing the panel, so the grid shows that node's settings.
        /// </summary>
        private void SetPropertyGridUsingSelectedNode()
        {
            _panelFillProps.Controls.Clear();
            CustomizeRibbonsDisplayProperties displayProperties = new CustomizeRibbonsDisplayProperties(_rightSideTreeViewCustomRibbon.SelectedNode);
            _grid.SelectedObject = displayProperties;
            _grid.Parent = _panelFillProps;
        }

        private void _rightSideTreeViewCustomRibbon_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SetPropertyGridUsingSelectedNode();
        }

        /// <summary>
        /// After a grid edit, an icon change is copied to the node's image keys, the wrapper is
        /// rebuilt so dependent values are read again, and tab or group labels are copied to the
        /// node text.
        /// </summary>
        private void OngridPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.Value is CustomizeRibbonsDisplayProperties.IconPicker)
            {
                _rightSideTreeViewCustomRibbon.SelectedNode.ImageKey =
                    _rightSideTreeViewCustomRibbon.SelectedNode.SelectedImageKey =
                    ((CustomizeRibbonsDisplayProperties.IconPicker)e.ChangedItem.Value).IconName;
            }
            CustomizeRibbonsDisplayProperties displayProperties = new CustomizeRibbonsDisplayProperties(_rightSideTreeViewCustomRibbon.SelectedNode);
            _grid.SelectedObject = displayProperties;
            if (_rightSideTreeViewCustomRibbon.SelectedNode.Tag is TagTabPage)
            {
                UpdateTabLabel();
            }
            if (_rightSideTreeViewCustomRibbon.SelectedNode.Tag is TagGroup)
            {
                UpdateGroupLabel();
            }
            this.Refresh();
        }

        private void OnAfterSelectionCommands(object sender, TreeViewEventArgs e)
        {
            if (!_initialized)
            {
                return;
            }
            string commandId = string.Empty;
            string description = string.Empty;
            TreeNode node = _leftSideTreeViewDefaultRibbon.SelectedNode;
            if (node != null)
            {
                CommandTag tag = node.Tag as CommandTag;
                if (tag != null)
                {
                    commandId = string.Format("{{{0}}}", tag.ID);
                    description = tag.DisplayName;
                }
            }
        }
        #endregion

        #region Tree View Rendering

        /// <summary>
        /// Both trees draw their own text (OwnerDrawText); each highlights matches of its own
        /// search box.
        /// </summary>
        private void TreeView_DrawLeftTreeNode(object sender, DrawTreeNodeEventArgs args)
        {
            DrawTreeNode(args, _searchCommandsLeft.Text);
        }

        private void TreeView_DrawRightTreeNode(object sender, DrawTreeNodeEventArgs args)
        {
            DrawTreeNode(args, _searchCommandsRight.Text);
        }

        /// <summary>
        /// Paints a node's text. Selected nodes in a focused tree get a filled background and a
        /// focus rectangle. With a search of two or more characters the text is drawn piece by
        /// piece, matches in red, each piece starting where the previous one's measured width
        /// ended.
        /// </summary>
        private void DrawTreeNode(DrawTreeNodeEventArgs args, string searchString)
        {
            TreeNodeStates treeNodeStates = args.State;
            TreeNode node = args.Node;
            string displayText = node.Text;
            Font nodeFont = node.NodeFont != null ? node.NodeFont : node.TreeView.Font;

            if ((treeNodeStates & TreeNodeStates.Selected) == TreeNodeStates.Selected && node.TreeView.Focused)
            {
                args.Graphics.FillRectangle(SystemBrushes.GradientActiveCaption, node.Bounds);
                ControlPaint.DrawFocusRectangle(args.Graphics, node.Bounds, SystemColors.ActiveBorder, node.TreeView.BackColor);
            }


            // Shorter searches are drawn as plain text, which also keeps SplitNodeString from
            // getting an empty search string.
            if (searchString.Length < 2)
            {
                TextRenderer.DrawText(args.Graphics, displayText, nodeFont,
                                node.Bounds, node.TreeView.ForeColor, TextFormatFlags.Default);
                return;
            }

            List<bool> searchStringInNodeText;
            var splitString = SplitNodeString(displayText, searchString, out searchStringInNodeText);

            System.Drawing.Size proposedSize = new Size(node.Bounds.Width, node.Bounds.Height);
            Point textPt = new Point(node.Bounds.X, node.Bounds.Y);
            TextFormatFlags formatFlags = TextFormatFlags.NoClipping | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            for (int i = 0; i < splitString.Count; i++)
            {
                Color brushColor = searchStringInNodeText[i] ? Color.Red : node.TreeView.ForeColor;

                // Measure the text.
                Size text_size = TextRenderer.MeasureText(args.Graphics, splitString[i], nodeFont, proposedSize, formatFlags);

                // Draw the text.
                TextRenderer.DrawText(args.Graphics, splitString[i], nodeFont,
                    textPt, brushColor, formatFlags);

                // Move the drawing point to the right of the text.
                textPt.X += text_size.Width;
            }
        }

        /// <summary>
        /// Splits nodeText around case-insensitive, non-overlapping matches of searchString, with a
        /// parallel list flagging which pieces are matches. "Copy Copy" with "copy" gives "Copy", "
        /// ", "Copy" flagged true, false, true. searchString must be non-empty; with an empty one
        /// the search position never advances.
        /// </summary>
        private List<string> SplitNodeString(string nodeText, string searchString, out List<bool> rangeInSearchString)
        {
            List<string> splitNodeText = new List<string>();
            rangeInSearchString = new List<bool>();
            int indexFrom = 0;
            int indexInNodeText = nodeText.IndexOf(searchString, StringComparison.OrdinalIgnoreCase);
            while (indexInNodeText != -1)
            {
                if (indexInNodeText > indexFrom)
                {
                    splitNodeText.Add(nodeText.Substring(indexFrom, indexInNodeText - indexFrom));
                    rangeInSearchString.Add(false);
                }
                splitNodeText.Add(nodeText.Substring(indexInNodeText, searchString.Length));
                rangeInSearchString.Add(true);
                indexFrom = indexInNodeText + searchString.Length;
                indexInNodeText = nodeText.IndexOf(searchString, indexFrom, StringComparison.OrdinalIgnoreCase);
            }
            if (indexFrom < nodeText.Length)
            {
                splitNodeText.Add(nodeText.Substring(indexFrom, nodeText.Length - indexFrom));
                rangeInSearchString.Add(false);
            }
            return splitNodeText;
        }
        #endregion
        #region Update Label Handlers
        /// <summary>
        /// Copies the edited label to the node text and marks the tab as non-system.
        /// </summary>
        private void UpdateTabLabel()
        {
            TreeNode node = _rightSideTreeViewCustomRibbon.SelectedNode;
            if (node == null || !(node.Tag is TagTabPage))
            {
                return;
            }
            TagTabPage tag = (TagTabPage)node.Tag;
            tag.System = false;
            node.Text = tag.Label;
        }

        /// <summary>
        /// Copies the edited label to the node text. In user mode, renaming a group on a tab also
        /// marks that tab non-system; palette and QAT groups have no tab to mark.
        /// </summary>
        private void UpdateGroupLabel()
        {
            TreeNode node = _rightSideTreeViewCustomRibbon.SelectedNode;
            if (node == null || !(node.Tag is TagGroup))
            {
                return;
            }
            TagGroup tag = (TagGroup)node.Tag;
            if (!CheckIfToolPaletteOrQAT(node))
            {
                TagTabPage tagTabPage = (TagTabPage)GetTabPageNode(node).Tag;
                if (!IsSystem)
                    tagTabPage.System = false;
            }
            node.Text = tag.Label;
        }
        #endregion

        /// <summary>
        /// Adds a new visible group named with the localized default text, then selects it and
        /// shows it in the grid. Inside the palette or QAT the group goes under the root; elsewhere
        /// it goes under the selected node's tab, and nothing happens when no tab is found.
        /// </summary>
        private void OnNewGroup(object sender, EventArgs e)
        {
            TreeNode node = _rightSideTreeViewCustomRibbon.SelectedNode;
            if(node == null)
            {
                node = _rightSideTreeViewCustomRibbon.Nodes[_leftSideTreeViewDefaultRibbon.Nodes.Count - 1];
            }
            if (CheckIfToolPaletteOrQAT(node))
            {
                while (node.Parent != null)
                {
                    node = node.Parent;
                }
            }
            else
            {
                if (!(node.Tag is TagTabPage))
                {
                    node = GetTabPageNode(node);
                    if (node == null || !(node.Tag is TagTabPage))
                    {
                        return;
                    }
                }
            }
            TagGroup tag = new TagGroup(Strings.Text(Strings.ID.CustomizeRibbonFolderNewText), false);
            TreeNode newNode = new TreeNode(tag.Label);
            newNode.Tag = tag;
            newNode.ImageKey = newNode.SelectedImageKey = GetImageKey(FolderImageName, FolderImageName);
            node.Nodes.Add(newNode);
            _rightSideTreeViewCustomRibbon.SelectedNode = newNode;
            SetPropertyGridUsingSelectedNode();
        }

        /// <summary>
        /// Adds a new Standard tab at the end of the custom Standard root, with a fresh Guid as its
        /// CommandID and visible in all views, then selects it.
        /// </summary>
        private void OnNewTab(object sender, EventArgs e)
        {
            Guid guid = Guid.NewGuid();
            TagTabPage tag = new TagTabPage(Strings.Text(Strings.ID.CustomizeRibbonTabNewText), guid, CommandTree.TabStyle.Standard);
            tag.Views = ViewType.AllViews;
            TreeNode newNode = new TreeNode(tag.Label);
            newNode.Tag = tag;
            newNode.ImageKey = newNode.SelectedImageKey = TabImageName;
            _customStandardNode.Nodes.Add(newNode);
            _rightSideTreeViewCustomRibbon.SelectedNode = newNode;
            SetPropertyGridUsingSelectedNode();
        }

        /// <summary>
        /// Removes the selected right-side node and its subtree after a yes/no confirmation.
        /// </summary>
        private void OnRemoveRibbonItem(object sender, EventArgs e)
        {
            TreeNode node = _rightSideTreeViewCustomRibbon.SelectedNode;
            if (node != null)
            {
                if (MessageBox.Show(string.Format("Remove {0}?", node.Text), "Confirm", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    node.Remove();
                }
            }
        }

        /// <summary>
        /// Copy is offered only for nodes with a tag, so category folders cannot be copied.
        /// </summary>
        private void _contextMenuStripLeftSide_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeNode node = _leftSideTreeViewDefaultRibbon.SelectedNode;
            copyLeftSide.Visible = false;
            if (node != null && node.Tag != null)
            {
                copyLeftSide.Visible = true;
            }
        }

        /// <summary>
        /// Hides every entry, then shows those that fit the selected node: New Group or New Tab on
        /// tag-less roots, Paste and Restore on the QAT toolbar, edit entries and Restore on
        /// Standard tabs and on groups, and edit entries plus Make Parent on items. Paste appears
        /// only when _copyNode holds something that target accepts.
        /// </summary>
        private void _contextMenuStripRightSide_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeNode node = null;
            pasteRightSide.Visible = false;
            cutRightSide.Visible = false;
            copyRightSide.Visible = false;
            makeParentMenuItem.Visible = false;
            _menuItemCustomNewGroup.Visible = false;
            _menuItemCustomRemove.Visible = false;
            _menuItemCustomNewTab.Visible = false;
            restoreDefaultsToolStripMenuItem.Visible = false;
            restoreDefaultsToolStripMenuItem.Enabled = false;
            if (_rightSideTreeViewCustomRibbon.Nodes.Count > 0)
            {
                node = _rightSideTreeViewCustomRibbon.SelectedNode;
            }
            if (node == null)
            {
                return;
            }
            if (node.Tag == null)
            {
                if (node.Text == ToolPalette)
                {
                    _menuItemCustomNewGroup.Visible = true;
                }
                if(node.Text == StandardGroup)
                {
                    _menuItemCustomNewTab.Visible = true;
                }
                return;
            }

            // QuickAccessToolbar
            if(node.Tag is TagQAT)
            {
                if (_copyNode != null)
                {
                    if (_copyNode.Tag is TagItem || _copyNode.Tag is CommandTag)
                    {
                        pasteRightSide.Visible = true;
                    }
                }
                restoreDefaultsToolStripMenuItem.Visible = true;
                TreeNode defaultNode = null;
                // Restore is shown for these nodes but enabled only when a matching default
                // exists; the match is stored in the menu entry's Tag for the click handler.
                if(TryFindDefaultTreeNode(node, out defaultNode))
                {
                    restoreDefaultsToolStripMenuItem.Enabled = true;
                    restoreDefaultsToolStripMenuItem.Tag = defaultNode;
                }
            }
            //ToolPalette
            else if(node.Text == ToolPalette)
            {
                _menuItemNewGroup.Visible = true;
            }
            //TABS-----
            else if (node == null || node.Tag == null)
            {
                return;
            }
            else if (node.Tag as TagTabPage != null)
            {
                TagTabPage tagItemDrag = node.Tag as TagTabPage;
                 if (tagItemDrag.Style == CommandTree.TabStyle.Standard)
                {
                    cutRightSide.Visible = true;
                    copyRightSide.Visible = true;
                    _menuItemCustomRemove.Visible = true;
                    _menuItemCustomNewTab.Visible = true;
                    _menuItemCustomNewGroup.Visible = true;
                    if (_copyNode != null)
                    {
                        if (_copyNode.Tag is TagTabPage || _copyNode.Tag is TagGroup)
                        {
                            pasteRightSide.Visible = true;
                        }
                    }
                    restoreDefaultsToolStripMenuItem.Visible = true;
                    TreeNode defaultNode2 = null;
                    if (TryFindDefaultTreeNode(node, out defaultNode2))
                    {
                        restoreDefaultsToolStripMenuItem.Enabled = true;
                        restoreDefaultsToolStripMenuItem.Tag = defaultNode2;
                    }
                }
            }
            //GROUPS-------
            else if (node.Tag as TagGroup != null)
            {
                cutRightSide.Visible = true;
                copyRightSide.Visible = true;
                _menuItemCustomRemove.Visible = true;
                _menuItemCustomNewGroup.Visible = true;
                if (_copyNode != null)
                {
                    if (_copyNode.Tag is TagGroup || _copyNode.Tag is TagItem || _copyNode.Tag is CommandTag)
                    {
                        pasteRightSide.Visible = true;
                    }
                }
                restoreDefaultsToolStripMenuItem.Visible = true;
                TreeNode defaultNode2 = null;
                if (TryFindDefaultTreeNode(node, out defaultNode2))
                {
                    restoreDefaultsToolStripMenuItem.Enabled = true;
                    restoreDefaultsToolStripMenuItem.Tag = defaultNode2;
                }
            }
            //Commands-----
            else if (node.Tag as TagItem != null)
            {
                cutRightSide.Visible = true;
                copyRightSide.Visible = true;
                _menuItemCustomRemove.Visible = true;
                if (_copyNode != null)
                {
                    if (_copyNode.Tag as TagItem != null || _copyNode.Tag as CommandTag != null)
                    {
                        pasteRightSide.Visible = true;
                    }
                }
                // Make Parent applies to a leaf item under another item. Its text tells whether
                // the parent's command already appears among the children, in which case the
                // parent is not kept as a copy.
                TagItem parentItem = node.Parent.Tag as TagItem;
                if (parentItem != null && node.Nodes.Count == 0)
                {
                    makeParentMenuItem.Visible = true;
                    if (IsNodeCommandSelfContained(node.Parent, parentItem))
                    {
                        makeParentMenuItem.Text = Strings.Text(Strings.ID.RuntimeRibbonMakeParentWithoutCopy);
                    }
                    else
                    {
                        makeParentMenuItem.Text = Strings.Text(Strings.ID.RuntimeRibbonMakeParentWithCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Command views store the live left node, so pasting it in the Unused view lets
        /// DragOrPaste remove it through its TreeView; the system-defaults view stores a clone,
        /// which leaves the left ribbon untouched.
        /// </summary>
        private void OnLeftSideCopyClick(object sender, EventArgs e)
        {
            _copyNode = null;
            if(ShowAllCommands || ShowUnusedCommands)
            {
                _copyNode = _leftSideTreeViewDefaultRibbon.SelectedNode;
            }
            else
            {
                _copyNode = (TreeNode)_leftSideTreeViewDefaultRibbon.SelectedNode.Clone();
            }
        }

        /// <summary>
        /// Stores a detached clone of the node and its subtree.
        /// </summary>
        private void OnRightSideCopyClick(object sender, EventArgs e)
        {
            _copyNode = null;
            _copyNode = (TreeNode)_rightSideTreeViewCustomRibbon.SelectedNode.Clone();
        }

        /// <summary>
        /// Pastes _copyNode relative to the selected right-side node, with the same guards as a
        /// drop. Shift alone, held at click time, nests the command.
        /// </summary>
        private void OnPasteClick(object sender, EventArgs e)
        {
            TreeNode dragNode = _copyNode;
            if (dragNode == null)
            {
                return;
            }
            TreeNode dropNode = _rightSideTreeViewCustomRibbon.SelectedNode;

            if (dropNode == null)
            {
                return;
            }
            if (dropNode == dragNode)
            {
                return; // same
            }
            if (dragNode == dropNode.Parent)
            {
                return;
            }

            // If SHIFT key held, nest commands
            bool nestCommand = ModifierKeys == Keys.Shift;
            DragOrPaste(true, nestCommand, dragNode, dropNode);
        }

        /// <summary>
        /// Cut stores a clone, then removes the original from the tree.
        /// </summary>
        private void OnCutClick(object sender, EventArgs e)
        {
            _copyNode = null;
            _copyNode = (TreeNode)_rightSideTreeViewCustomRibbon.SelectedNode.Clone();
            _rightSideTreeViewCustomRibbon.SelectedNode.Remove();
        }

        /// <summary>
        /// Promotes the selected leaf item to its parent item's place. The child takes the parent's
        /// style and AutoCollapse, and the parent takes the child's BeginGroup. Example: parent P
        /// with children A, C, B and C selected: C moves to P's position with children A, P, B,
        /// where P is a childless clone; when P's command already appears among the children, the
        /// child list stays A, C, B.
        /// </summary>
        private void OnMakeParentMenuClick(object sender, EventArgs e)
        {
            TreeNode childTN = _rightSideTreeViewCustomRibbon.SelectedNode;
            TreeNode parentTN = childTN.Parent;
            int childIndex = parentTN.Nodes.IndexOf(childTN);
            int parentIndex = parentTN.Parent.Nodes.IndexOf(parentTN);
            TagItem childTag = (TagItem)childTN.Tag;
            TagItem parentTag = (TagItem)parentTN.Tag;
            bool converted = IsNodeCommandSelfContained(parentTN, parentTag);

            // Swap the styles
            childTag.Style = parentTag.Style;
            childTag.AutoCollapse = parentTag.AutoCollapse;
            parentTag.BeginGroup = childTag.BeginGroup;

            // Prepare the child node (before we remove it)
            TreeNode[] nodes = new TreeNode[parentTN.Nodes.Count];
            parentTN.Nodes.CopyTo(nodes, 0);
            parentTN.Nodes.Clear();

            // Convert the parent to a child if it's a distinct command from the child
            if (!converted)
            {
                // The clone is taken after the parent's children were cleared, so the demoted
                // parent carries none.
                nodes[childIndex] = (TreeNode)parentTN.Clone();
            }

            // Reparent the child
            childTN = (TreeNode)childTN.Clone(); // clone without the child's children
            // The child's clone goes in at the parent's index before the parent is removed, so it
            // takes the parent's position.
            parentTN.Parent.Nodes.Insert(parentIndex, childTN);
            parentTN.Remove();

            // Replace the child's previous children
            childTN.Nodes.AddRange(nodes);

            // Open up the parent again
            childTN.Expand();
            _rightSideTreeViewCustomRibbon.SelectedNode = childTN;
            SetPropertyGridUsingSelectedNode();
        }

        /// <summary>
        /// True when any child of node has the same CommandID as nodeTag; each child must carry a
        /// TagItem.
        /// </summary>
        private static bool IsNodeCommandSelfContained(TreeNode node, TagItem nodeTag)
        {
            bool selfcontained = false;
            foreach (TreeNode item in node.Nodes)
            {
                TagItem tag = (TagItem)item.Tag;
                if (nodeTag.CommandID == tag.CommandID)
                {
                    selfcontained = true;
                    break;
                }
            }
            return selfcontained;
        }

        /// <summary>
        /// Replaces the selected node with a copy of the default found when the menu opened. Tabs
        /// and groups are swapped for fresh deep copies at the same index; the QAT toolbar keeps
        /// its node and only its items are replaced.
        /// </summary>
        private void restoreDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = _rightSideTreeViewCustomRibbon.SelectedNode;
            if (selectedNode == null || selectedNode.Tag == null || selectedNode.Parent == null || restoreDefaultsToolStripMenuItem.Tag == null)
            {
                return;
            }

            string suffix = Strings.Text(Strings.ID.CustomizeRibbonRestoreDefaultSuffix);
            if (MessageBox.Show(string.Format(Strings.Text(Strings.ID.CustomizeRibbonRestoreDefaultWarning), selectedNode.Text), suffix, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                TreeNode defaultNode = (TreeNode)(restoreDefaultsToolStripMenuItem.Tag);
                TreeNode defaultNodeCopy = null;
                if (defaultNode.Tag as TagTabPage != null)
                {
                    defaultNodeCopy = CopyTabPageNode(defaultNode);
                }
                else if (defaultNode.Tag is TagQAT)
                {
                    // The toolbar group keeps its own tag, and only its items are replaced by
                    // copies of the default items.
                    selectedNode.Nodes.Clear();
                    CopyNodesInGroup(defaultNode, selectedNode);
                }
                else if (defaultNode.Tag as TagGroup != null)
                {
                    defaultNodeCopy = CopyGroupNode(defaultNode);
                }
                if (defaultNodeCopy != null)
                {
                    // Inserting the copy at the selected node's index before removing the original
                    // keeps the position.
                    selectedNode.Parent.Nodes.Insert(selectedNode.Index, defaultNodeCopy);
                    selectedNode.Remove();
                }
            }
        }

        /// <summary>
        /// Finds the system node matching a right-side node: custom roots map to system roots, tabs
        /// are matched by CommandID and groups (QAT toolbar included) by GroupID inside the
        /// matching system root. Returns false for nodes outside these roots or without a match.
        /// </summary>
        private bool TryFindDefaultTreeNode(TreeNode selectedNode, out TreeNode defaultNode)
        {
            defaultNode = null;
            TreeNode topMostNode = FindTopMostNode(selectedNode);
            TreeNode defaultTreeNode = null;
            if (topMostNode == _customStandardNode)
            {
                defaultTreeNode = _systemStandardNode;
            }
            else if (topMostNode == _customCommandPaletteNode)
            {
                defaultTreeNode = _systemCommandPaletteNode;
            }
            else if (topMostNode == _customQAT)
            {
                defaultTreeNode = _systemQAT;
            }
            else
            {
                return false;
            }
            if (selectedNode == defaultTreeNode)
            {
                defaultNode = defaultTreeNode;
                return true;
            }

            Guid id = Guid.Empty;
            TagTabPage tagTabPage = selectedNode.Tag as TagTabPage;
            if (tagTabPage != null)
            {
                id = tagTabPage.CommandID;
            }
            TagGroup tagGroup = selectedNode.Tag as TagGroup;
            if (tagGroup != null)
            {
                id = tagGroup.GroupID;
            }
            if (id != Guid.Empty)
            {
                if (TryFindNodeFromID(defaultTreeNode, id, out defaultNode))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the root of the node's tree, recursively.
        /// </summary>
        private TreeNode FindTopMostNode(TreeNode node)
        {
            if (node.Parent != null)
            {
                return FindTopMostNode(node.Parent);
            }
            return node;
        }

        /// <summary>
        /// Depth-first, pre-order search below selectedNode for a tab with CommandID id or a group
        /// with GroupID id; the first match wins.
        /// </summary>
        private bool TryFindNodeFromID(TreeNode selectedNode, Guid id, out TreeNode foundNode)
        {
            foundNode = null;
            TagTabPage tagTabPage = selectedNode.Tag as TagTabPage;
            if (tagTabPage != null)
            {
                if (tagTabPage.CommandID == id)
                {
                    foundNode = selectedNode;
                    return true;
                }
            }
            TagGroup tagGroup = selectedNode.Tag as TagGroup;
            if (tagGroup != null)
            {
                if (tagGroup.GroupID == id)
                {
                    foundNode = selectedNode;
                    return true;
                }
            }
            foreach (TreeNode child in selectedNode.Nodes)
            {
                if (TryFindNodeFromID(child, id, out foundNode))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The ribbon is not changed here; the flag and the Cancel result tell the caller to
        /// restore the defaults, and setting DialogResult on a modal dialog closes it.
        /// </summary>
        private void _buttonRestore_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.Text(Strings.ID.CustomizeRibbonRestorePopupWarning), Strings.Text(Strings.ID.CustomizeRibbonRestoreDefaultSuffix), MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RestoreDefaults = true;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Any exception while rebuilding is shown and turns the result into Cancel, so OK is
        /// returned only when BuildRibbonCommandTree completes.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            try
            {
                _commandTree = BuildRibbonCommandTree();
                DialogResult = DialogResult.OK;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }


        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Converts the right tree back into a CommandTree: backstage, one CommandTabPage per tab
        /// under the custom Standard root in display order, the tool palette groups and the QAT
        /// toolbar. Returns null when there are no tabs.
        /// </summary>
        private CommandTree BuildRibbonCommandTree()
        {
            // When the box holds text, clearing it raises TextChanged, which puts the backed-up
            // live root nodes back, so the whole tree is saved rather than a filtered set of
            // clones.
            _searchCommandsRight.Clear();
            // In user mode the backstage node is not shown while editing, so it is built now and
            // inserted at index 0 for the read below.
            if(IsUser)
                CreateBackStage(_rightSideTreeViewCustomRibbon);
            CommandTabPage backstage = BuildTabPage(_rightSideTreeViewCustomRibbon.Nodes[0], 0);
            CommandTabSet commandTabSet;
            List<CommandTabPage> tabPages = new List<CommandTabPage>();
            foreach (TreeNode node in _customStandardNode.Nodes)
            {
                if (node.Tag is TagTabPage)
                {
                    tabPages.Add(BuildTabPage(node, tabPages.Count));
                }
            }
            ToolPalette toolPalette = new ToolPalette(BuildGroups(_customCommandPaletteNode));
            // The toolbar node is the QAT root's first child, as added by PopulateTreeViewRibbons.
            TagQAT tagQAT = _customQAT.Nodes[0].Tag as TagQAT;
            QatToolBar toolBar = new QatToolBar(QAT, BuildQAT(_customQAT.Nodes[0], 0), tagQAT.QATOnBottom);
            if (tabPages.Count > 0)
            {
                commandTabSet = new CommandTabSet(0, tabPages, true);
                return new CommandTree(backstage, commandTabSet, toolPalette, toolBar);
            }
            return null;
        }

        /// <summary>
        /// Builds the backstage node from _commandTree.Backstage, names it BackstageText with the
        /// backstage icon and inserts it at index 0; nothing is added when licensing leaves the
        /// page out.
        /// </summary>
        private void CreateBackStage(TreeView viewToInsertBackStageInto)
        {
            TreeNode backstageNode = CreateTabPageNode(_commandTree.Backstage, _lookupAttributes);
            if (backstageNode != null)
            {
                backstageNode.SelectedImageKey = backstageNode.ImageKey = BackstageImageName;
                backstageNode.Text = BackstageText;
                viewToInsertBackStageInto.Nodes.Insert(0, backstageNode);
            }
        }

        private List<CommandMenuItem> BuildMenuItems(TreeNode parentNode)
        {
            List<CommandMenuItem> children = new List<CommandMenuItem>();
            foreach (TreeNode childNode in parentNode.Nodes)
            {
                TagMenuItem tag = childNode.Tag as TagMenuItem;
                if (tag == null)
                {
                    throw new ApplicationException("Program error - why is node not of type menu item?");
                }
                List<CommandMenuItem> children2 = BuildMenuItems(childNode);
                Command command;
                _lookupCommands.TryGetValue(tag.CommandID, out command);
                
            }
            return children;
        }

        /// <summary>
        /// Builds a CommandTabPage from a tab node: groups from its children, the Command looked up
        /// by the tab's CommandID (null when absent) and indexTabPage as its position.
        /// </summary>
        private CommandTabPage BuildTabPage(TreeNode tabPageNode, int indexTabPage)
        {
            TagTabPage tagTabPage = tabPageNode.Tag as TagTabPage;
            if (tabPageNode == null)
            {
                throw new ApplicationException("Program error - why is node not of type tab page?");
            }
            List<CommandGroup> groups = BuildGroups(tabPageNode);
            Command command;
            _lookupCommands.TryGetValue(tagTabPage.CommandID, out command);
            CommandTabPage tp = new CommandTabPage(tagTabPage.Label,
                                             tagTabPage.Style,
                                             tagTabPage.Tip,
                                             tagTabPage.CommandID,
                                             command,
                                             tagTabPage.Image,
                                             indexTabPage,
                                             groups,
                                             tagTabPage.System,
                                             tagTabPage.Views,
                                             tagTabPage.Mode,
                                             tagTabPage.ViewEntity,
                                             tagTabPage.RequiredLicense);
            tp.VisibilityStyle = tagTabPage.Visibility;
            return tp;
        }

        /// <summary>
        /// Builds one CommandGroup per child node, each indexed by its position.
        /// </summary>
        private List<CommandGroup> BuildGroups(TreeNode parentNode)
        {
            List<CommandGroup> children = new List<CommandGroup>();
            foreach (TreeNode childNode in parentNode.Nodes)
            {
                CommandGroup group = BuildGroup(childNode, children.Count);
                children.Add(group);
            }
            return children;
        }

        /// <summary>
        /// Every child of a tab or of the palette root must carry a TagGroup; otherwise this throws
        /// and OnOK cancels the dialog with the message. A null from BuildItems is passed on.
        /// </summary>
        private CommandGroup BuildGroup(TreeNode groupNode, int index)
        {
            TagGroup tag = groupNode.Tag as TagGroup;
            if (tag == null)
            {
                throw new ApplicationException("Program error - why is child node of tab page not a group type?");
            }
            List<CommandItem> children = BuildItems(groupNode);
            if (children == null)
            {
                return null;
            }
            CommandGroup cg = new CommandGroup(tag.Label,
                                           tag.Style,
                                           tag.Tip,
                                           index,
                                           children,
                                           tag.GroupID);
            cg.VisibilityStyle = tag.Visibility;
            return cg;
        }

        /// <summary>
        /// Same as BuildGroup for the QAT toolbar node, which carries a TagQAT; label, style, tip
        /// and GroupID come from its TagGroup base.
        /// </summary>
        private CommandGroup BuildQAT(TreeNode groupNode, int index)
        {
            TagQAT tag = groupNode.Tag as TagQAT;
            if (tag == null)
            {
                throw new ApplicationException("Program error - why is child node of tab page not a group type?");
            }
            List<CommandItem> children = BuildItems(groupNode);
            if (children == null)
            {
                return null;
            }
            CommandGroup cg = new CommandGroup(tag.Label,
                                           tag.Style,
                                           tag.Tip,
                                           index,
                                           children,
                                           tag.GroupID);
            cg.VisibilityStyle = tag.Visibility;
            return cg;
        }

        /// <summary>
        /// Recursively builds CommandItems from item nodes, each indexed by its position among its
        /// siblings and resolved to its Command by CommandID. Every descendant must carry a
        /// TagItem, or this throws.
        /// </summary>
        private List<CommandItem> BuildItems(TreeNode parentNode)
        {
            List<CommandItem> children = new List<CommandItem>();
            foreach (TreeNode childNode in parentNode.Nodes)
            {
                TagItem tag = childNode.Tag as TagItem;
                if (tag == null)
                {
                    throw new ApplicationException("Program error - why is child node of group/item not an item type?");
                }
                List<CommandItem> children2 = BuildItems(childNode);
                if (children2 == null)
                {
                    return null;
                }
                Command command;
                _lookupCommands.TryGetValue(tag.CommandID, out command);
                CommandItem ci = new CommandItem(tag.Style,
                                             false,
                                             tag.Tip,
                                             tag.CommandID,
                                             command,
                                             children.Count,
                                             children2,
                                             tag.AutoCollapse,
                                             tag.BeginGroup);
                ci.VisibilityStyle = tag.Visibility;
                ci.EnabledModes = tag.EnableModes;
                children.Add(ci);
            }
            return children;
        }

        /// <summary>
        /// The image list was created by this form and is disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_imageList != null)
                {
                    _imageList.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer Generated Code
        /// <summary>
        /// Designer layout. It also wires the left tree as a drag source that accepts no drops, the
        /// right tree as the drop target, owner-drawn text on both trees, the two context menus,
        /// and the combo box items whose order the view properties rely on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _splitContainer1 = new SplitContainer();
            _splitContainer2 = new SplitContainer();
            _contextMenuStripLeftSide = new ContextMenuStrip(components);
            copyLeftSide = new ToolStripMenuItem();
            _contextMenuStripRightSide = new ContextMenuStrip(components);
            _menuItemCustomRemove = new ToolStripMenuItem();
            restoreDefaultsToolStripMenuItem = new ToolStripMenuItem();
            _menuItemCustomNewTab = new ToolStripMenuItem();
            _menuItemCustomNewGroup = new ToolStripMenuItem();
            cutRightSide = new ToolStripMenuItem();
            copyRightSide = new ToolStripMenuItem();
            pasteRightSide = new ToolStripMenuItem();
            makeParentMenuItem = new ToolStripMenuItem();
            _menuItemRemove = new ToolStripMenuItem();
            _menuItemNewGroup = new ToolStripMenuItem();
            label7 = new Label();
            View = new ColumnHeader();
            label1 = new Label();
            label8 = new Label();
            label3 = new Label();
            _toolTip = new ToolTip(components);
            _buttonSave = new Button();
            _buttonCancel = new Button();
            _panelFillCommands = new DoubleBufferPanel();
            _leftSideTreeViewDefaultRibbon = new TreeView();
            _panelBottomCommands = new DoubleBufferPanel();
            _Label_ContextCommand = new Label();
            _panelTopCommands = new DoubleBufferPanel();
            _commandViewComboBox = new ComboBox();
            _labelCommands = new Label();
            expandCollapseAllSystemSearchCommands = new Button();
            _searchCommandsLabel_Left = new Label();
            _commandViewLabelLeft = new Label();
            _searchCommandsLeft = new TextBox();
            _panelFillRibbon = new DoubleBufferPanel();
            _rightSideTreeViewCustomRibbon = new TreeView();
            _panelBottomRibbon = new DoubleBufferPanel();
            _buttonRestore = new Button();
            _labelHelp = new Label();
            _panelTopRibbon = new DoubleBufferPanel();
            _labelCustomize = new Label();
            expandCollapseAllCustomSearchCommands = new Button();
            _searchCommandsLabel_Right = new Label();
            _searchCommandsRight = new TextBox();
            _panelFillProps = new DoubleBufferPanel();
            _panelBottomProps = new DoubleBufferPanel();
            _panelTopProps = new DoubleBufferPanel();
            _labelProps = new Label();
            ((System.ComponentModel.ISupportInitialize)_splitContainer1).BeginInit();
            _splitContainer1.Panel1.SuspendLayout();
            _splitContainer1.Panel2.SuspendLayout();
            _splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_splitContainer2).BeginInit();
            _splitContainer2.Panel1.SuspendLayout();
            _splitContainer2.Panel2.SuspendLayout();
            _splitContainer2.SuspendLayout();
            _contextMenuStripLeftSide.SuspendLayout();
            _contextMenuStripRightSide.SuspendLayout();
            _panelFillCommands.SuspendLayout();
            _panelBottomCommands.SuspendLayout();
            _panelTopCommands.SuspendLayout();
            _panelFillRibbon.SuspendLayout();
            _panelBottomRibbon.SuspendLayout();
            _panelTopRibbon.SuspendLayout();
            _panelBottomProps.SuspendLayout();
            _panelTopProps.SuspendLayout();
            SuspendLayout();
            // 
            // _splitContainer1
            // 
            _splitContainer1.Dock = DockStyle.Fill;
            _splitContainer1.Location = new Point(0, 0);
            _splitContainer1.Name = "_splitContainer1";
            // 
            // _splitContainer1.Panel1
            // 
            _splitContainer1.Panel1.Controls.Add(_splitContainer2);
            // 
            // _splitContainer1.Panel2
            // 
            _splitContainer1.Panel2.Controls.Add(_panelFillProps);
            _splitContainer1.Panel2.Controls.Add(_panelBottomProps);
            _splitContainer1.Panel2.Controls.Add(_panelTopProps);
            _splitContainer1.Size = new Size(1101, 558);
            _splitContainer1.SplitterDistance = 711;
            _splitContainer1.TabIndex = 0;
            // 
            // _splitContainer2
            // 
            _splitContainer2.Dock = DockStyle.Fill;
            _splitContainer2.Location = new Point(0, 0);
            _splitContainer2.Name = "_splitContainer2";
            // 
            // _splitContainer2.Panel1
            // 
            _splitContainer2.Panel1.Controls.Add(_panelFillCommands);
            _splitContainer2.Panel1.Controls.Add(_panelBottomCommands);
            _splitContainer2.Panel1.Controls.Add(_panelTopCommands);
            // 
            // _splitContainer2.Panel2
            // 
            _splitContainer2.Panel2.Controls.Add(_panelFillRibbon);
            _splitContainer2.Panel2.Controls.Add(_panelBottomRibbon);
            _splitContainer2.Panel2.Controls.Add(_panelTopRibbon);
            _splitContainer2.Size = new Size(711, 558);
            _splitContainer2.SplitterDistance = 351;
            _splitContainer2.TabIndex = 0;
            // 
            // _contextMenuStripLeftSide
            // 
            _contextMenuStripLeftSide.Items.AddRange(new ToolStripItem[] { copyLeftSide });
            _contextMenuStripLeftSide.Name = "_contextMenuStripLeftSide";
            _contextMenuStripLeftSide.Size = new Size(103, 26);
            _contextMenuStripLeftSide.Opening += _contextMenuStripLeftSide_Opening;
            // 
            // copyLeftSide
            // 
            copyLeftSide.Name = "copyLeftSide";
            copyLeftSide.Size = new Size(102, 22);
            copyLeftSide.Text = "Copy";
            copyLeftSide.Click += OnLeftSideCopyClick;
            // 
            // _contextMenuStripRightSide
            // 
            _contextMenuStripRightSide.Items.AddRange(new ToolStripItem[] { _menuItemCustomRemove, restoreDefaultsToolStripMenuItem, _menuItemCustomNewTab, _menuItemCustomNewGroup, cutRightSide, copyRightSide, pasteRightSide, makeParentMenuItem });
            _contextMenuStripRightSide.Name = "_contextMenuStripRibbon";
            _contextMenuStripRightSide.Size = new Size(174, 180);
            _contextMenuStripRightSide.Opening += _contextMenuStripRightSide_Opening;
            // 
            // _menuItemCustomRemove
            // 
            _menuItemCustomRemove.Name = "_menuItemCustomRemove";
            _menuItemCustomRemove.Size = new Size(173, 22);
            _menuItemCustomRemove.Text = "Remove";
            _menuItemCustomRemove.Click += OnRemoveRibbonItem;
            // 
            // restoreDefaultsToolStripMenuItem
            // 
            restoreDefaultsToolStripMenuItem.Name = "restoreDefaultsToolStripMenuItem";
            restoreDefaultsToolStripMenuItem.Size = new Size(173, 22);
            restoreDefaultsToolStripMenuItem.Text = "Restore to Defaults";
            restoreDefaultsToolStripMenuItem.Click += restoreDefaultsToolStripMenuItem_Click;
            // 
            // _menuItemCustomNewTab
            // 
            _menuItemCustomNewTab.Name = "_menuItemCustomNewTab";
            _menuItemCustomNewTab.Size = new Size(173, 22);
            _menuItemCustomNewTab.Text = "New Tab";
            _menuItemCustomNewTab.Click += OnNewTab;
            // 
            // _menuItemCustomNewGroup
            // 
            _menuItemCustomNewGroup.Name = "_menuItemCustomNewGroup";
            _menuItemCustomNewGroup.Size = new Size(173, 22);
            _menuItemCustomNewGroup.Text = "New Group";
            _menuItemCustomNewGroup.Click += OnNewGroup;
            // 
            // cutRightSide
            // 
            cutRightSide.Name = "cutRightSide";
            cutRightSide.Size = new Size(173, 22);
            cutRightSide.Text = "Cut";
            cutRightSide.Click += OnCutClick;
            // 
            // copyRightSide
            // 
            copyRightSide.Name = "copyRightSide";
            copyRightSide.Size = new Size(173, 22);
            copyRightSide.Text = "Copy";
            copyRightSide.Click += OnRightSideCopyClick;
            // 
            // pasteRightSide
            // 
            pasteRightSide.Name = "pasteRightSide";
            pasteRightSide.Size = new Size(173, 22);
            pasteRightSide.Text = "Paste";
            pasteRightSide.Click += OnPasteClick;
            // 
            // makeParentMenuItem
            // 
            makeParentMenuItem.Name = "makeParentMenuItem";
            makeParentMenuItem.Size = new Size(173, 22);
            makeParentMenuItem.Click += OnMakeParentMenuClick;
            // 
            // _menuItemRemove
            // 
            _menuItemRemove.Name = "_menuItemRemove";
            _menuItemRemove.Size = new Size(134, 22);
            _menuItemRemove.Text = "Remove";
            _menuItemRemove.Click += OnRemoveRibbonItem;
            // 
            // _menuItemNewGroup
            // 
            _menuItemNewGroup.Name = "_menuItemNewGroup";
            _menuItemNewGroup.Size = new Size(134, 22);
            _menuItemNewGroup.Text = "New Group";
            _menuItemNewGroup.Click += OnNewGroup;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label7.Location = new Point(8, 16);
            label7.Name = "label7";
            label7.Size = new Size(72, 13);
            label7.TabIndex = 43;
            label7.Text = "Tab Details";
            // 
            // View
            // 
            View.Text = "Views Available In";
            View.Width = 150;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(22, 47);
            label1.Name = "label1";
            label1.Size = new Size(60, 13);
            label1.TabIndex = 40;
            label1.Text = "Tab Name:";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label8.Location = new Point(8, 16);
            label8.Name = "label8";
            label8.Size = new Size(104, 13);
            label8.TabIndex = 55;
            label8.Text = "Command Details";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(69, 60);
            label3.Name = "label3";
            label3.Size = new Size(38, 13);
            label3.TabIndex = 52;
            label3.Text = "Name:";
            // 
            // _toolTip
            // 
            _toolTip.ToolTipTitle = "Button Style";
            // 
            // _buttonSave
            // 
            _buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonSave.Location = new Point(218, 28);
            _buttonSave.Name = "_buttonSave";
            _buttonSave.Size = new Size(75, 23);
            _buttonSave.TabIndex = 1;
            _buttonSave.Text = "Save";
            _buttonSave.UseVisualStyleBackColor = true;
            _buttonSave.Click += OnOK;
            // 
            // _buttonCancel
            // 
            _buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonCancel.CausesValidation = false;
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Location = new Point(299, 28);
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new Size(75, 23);
            _buttonCancel.TabIndex = 2;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            _buttonCancel.Click += OnCancel;
            // 
            // _panelFillCommands
            // 
            _panelFillCommands.Controls.Add(_leftSideTreeViewDefaultRibbon);
            _panelFillCommands.Dock = DockStyle.Fill;
            _panelFillCommands.Location = new Point(0, 93);
            _panelFillCommands.Name = "_panelFillCommands";
            _panelFillCommands.Size = new Size(351, 402);
            _panelFillCommands.TabIndex = 2;
            // 
            // _leftSideTreeViewDefaultRibbon
            // 
            _leftSideTreeViewDefaultRibbon.AllowDrop = true;
            _leftSideTreeViewDefaultRibbon.ContextMenuStrip = _contextMenuStripLeftSide;
            _leftSideTreeViewDefaultRibbon.Dock = DockStyle.Fill;
            _leftSideTreeViewDefaultRibbon.FullRowSelect = true;
            _leftSideTreeViewDefaultRibbon.HideSelection = false;
            _leftSideTreeViewDefaultRibbon.Location = new Point(0, 0);
            _leftSideTreeViewDefaultRibbon.Name = "_leftSideTreeViewDefaultRibbon";
            _leftSideTreeViewDefaultRibbon.Size = new Size(351, 402);
            _leftSideTreeViewDefaultRibbon.TabIndex = 0;
            _leftSideTreeViewDefaultRibbon.ItemDrag += OnItemDragCommand;
            _leftSideTreeViewDefaultRibbon.AfterSelect += OnAfterSelectionCommands;
            _leftSideTreeViewDefaultRibbon.DragEnter += OnDragEnterRibbon;
            _leftSideTreeViewDefaultRibbon.DragOver += OnDragOverRibbon;
            _leftSideTreeViewDefaultRibbon.DrawMode = TreeViewDrawMode.OwnerDrawText;
            _leftSideTreeViewDefaultRibbon.DrawNode += TreeView_DrawLeftTreeNode;
            // 
            // _panelBottomCommands
            // 
            _panelBottomCommands.Controls.Add(_Label_ContextCommand);
            _panelBottomCommands.Dock = DockStyle.Bottom;
            _panelBottomCommands.Location = new Point(0, 495);
            _panelBottomCommands.Name = "_panelBottomCommands";
            _panelBottomCommands.Size = new Size(351, 63);
            _panelBottomCommands.TabIndex = 1;
            // 
            // _Label_ContextCommand
            // 
            _Label_ContextCommand.AutoSize = true;
            _Label_ContextCommand.Location = new Point(95, 3);
            _Label_ContextCommand.Name = "_Label_ContextCommand";
            _Label_ContextCommand.Size = new Size(149, 13);
            _Label_ContextCommand.TabIndex = 0;
            _Label_ContextCommand.Text = "* Indicates Context Command.";
            // 
            // _panelTopCommands
            // 
            _panelTopCommands.BorderStyle = BorderStyle.FixedSingle;
            _panelTopCommands.Controls.Add(_commandViewComboBox);
            _panelTopCommands.Controls.Add(_labelCommands);
            _panelTopCommands.Controls.Add(expandCollapseAllSystemSearchCommands);
            _panelTopCommands.Controls.Add(_searchCommandsLabel_Left);
            _panelTopCommands.Controls.Add(_commandViewLabelLeft);
            _panelTopCommands.Controls.Add(_searchCommandsLeft);
            _panelTopCommands.Dock = DockStyle.Top;
            _panelTopCommands.Location = new Point(0, 0);
            _panelTopCommands.Name = "_panelTopCommands";
            _panelTopCommands.Size = new Size(351, 93);
            _panelTopCommands.TabIndex = 0;
            // 
            // _commandViewComboBox
            // 
            _commandViewComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _commandViewComboBox.FormattingEnabled = true;
            _commandViewComboBox.Items.AddRange(new object[] { "All Commands", "Unused Commands", "System Defaults" });
            _commandViewComboBox.Location = new Point(97, 27);
            _commandViewComboBox.Name = "_commandViewComboBox";
            _commandViewComboBox.Size = new Size(149, 21);
            _commandViewComboBox.TabIndex = 8;
            _commandViewComboBox.SelectedValueChanged += OnShowCommandsComboBoxChange;
            // 
            // _labelCommands
            // 
            _labelCommands.AutoSize = true;
            _labelCommands.Location = new Point(3, 8);
            _labelCommands.Name = "_labelCommands";
            _labelCommands.Size = new Size(59, 13);
            _labelCommands.TabIndex = 7;
            _labelCommands.Text = "Commands";
            // 
            // expandCollapseAllSystemSearchCommands
            // 
            expandCollapseAllSystemSearchCommands.Location = new Point(215, 58);
            expandCollapseAllSystemSearchCommands.Name = "expandCollapseAllSystemSearchCommands";
            expandCollapseAllSystemSearchCommands.Size = new Size(27, 23);
            expandCollapseAllSystemSearchCommands.TabIndex = 6;
            expandCollapseAllSystemSearchCommands.UseVisualStyleBackColor = true;
            expandCollapseAllSystemSearchCommands.Click += ExpandCollapseAllLeft_Click;
            // 
            // _searchCommandsLabel_Left
            // 
            _searchCommandsLabel_Left.AutoSize = true;
            _searchCommandsLabel_Left.Location = new Point(50, 66);
            _searchCommandsLabel_Left.Name = "_searchCommandsLabel_Left";
            _searchCommandsLabel_Left.Size = new Size(41, 13);
            _searchCommandsLabel_Left.TabIndex = 5;
            _searchCommandsLabel_Left.Text = "Search";
            // 
            // _commandViewLabelLeft
            // 
            _commandViewLabelLeft.AutoSize = true;
            _commandViewLabelLeft.Location = new Point(11, 35);
            _commandViewLabelLeft.Name = "_commandViewLabelLeft";
            _commandViewLabelLeft.Size = new Size(80, 13);
            _commandViewLabelLeft.TabIndex = 0;
            _commandViewLabelLeft.Text = "Command View";
            // 
            // _searchCommandsLeft
            // 
            _searchCommandsLeft.Location = new Point(97, 59);
            _searchCommandsLeft.Name = "_searchCommandsLeft";
            _searchCommandsLeft.Size = new Size(100, 20);
            _searchCommandsLeft.TabIndex = 4;
            _searchCommandsLeft.TextChanged += OnSearchCommandsTextChangedLeft;
            // 
            // _panelFillRibbon
            // 
            _panelFillRibbon.Controls.Add(_rightSideTreeViewCustomRibbon);
            _panelFillRibbon.Dock = DockStyle.Fill;
            _panelFillRibbon.Location = new Point(0, 93);
            _panelFillRibbon.Name = "_panelFillRibbon";
            _panelFillRibbon.Size = new Size(356, 402);
            _panelFillRibbon.TabIndex = 2;
            // 
            // _rightSideTreeViewCustomRibbon
            // 
            _rightSideTreeViewCustomRibbon.AllowDrop = true;
            _rightSideTreeViewCustomRibbon.ContextMenuStrip = _contextMenuStripRightSide;
            _rightSideTreeViewCustomRibbon.Dock = DockStyle.Fill;
            _rightSideTreeViewCustomRibbon.FullRowSelect = true;
            _rightSideTreeViewCustomRibbon.HideSelection = false;
            _rightSideTreeViewCustomRibbon.Location = new Point(0, 0);
            _rightSideTreeViewCustomRibbon.Name = "_rightSideTreeViewCustomRibbon";
            _rightSideTreeViewCustomRibbon.Size = new Size(356, 402);
            _rightSideTreeViewCustomRibbon.TabIndex = 1;
            _rightSideTreeViewCustomRibbon.ItemDrag += _treeViewCustomRibbon_ItemDrag;
            _rightSideTreeViewCustomRibbon.AfterSelect += _rightSideTreeViewCustomRibbon_AfterSelect;
            _rightSideTreeViewCustomRibbon.DragDrop += _treeViewCustomRibbon_DragDrop;
            _rightSideTreeViewCustomRibbon.DragEnter += _treeViewCustomRibbon_DragEnter;
            _rightSideTreeViewCustomRibbon.DragOver += _treeViewCustomRibbon_DragOver;
            _rightSideTreeViewCustomRibbon.DrawMode = TreeViewDrawMode.OwnerDrawText;
            _rightSideTreeViewCustomRibbon.DrawNode += TreeView_DrawRightTreeNode;
            // 
            // _panelBottomRibbon
            // 
            _panelBottomRibbon.Controls.Add(_buttonRestore);
            _panelBottomRibbon.Controls.Add(_labelHelp);
            _panelBottomRibbon.Dock = DockStyle.Bottom;
            _panelBottomRibbon.Location = new Point(0, 495);
            _panelBottomRibbon.Name = "_panelBottomRibbon";
            _panelBottomRibbon.Size = new Size(356, 63);
            _panelBottomRibbon.TabIndex = 1;
            // 
            // _buttonRestore
            // 
            _buttonRestore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonRestore.Location = new Point(122, 28);
            _buttonRestore.Name = "_buttonRestore";
            _buttonRestore.Size = new Size(120, 23);
            _buttonRestore.TabIndex = 3;
            _buttonRestore.Text = "Restore To Defaults";
            _buttonRestore.UseVisualStyleBackColor = true;
            _buttonRestore.Click += _buttonRestore_Click;
            // 
            // _labelHelp
            // 
            _labelHelp.AutoSize = true;
            _labelHelp.Location = new Point(95, 3);
            _labelHelp.Name = "_labelHelp";
            _labelHelp.Size = new Size(169, 13);
            _labelHelp.TabIndex = 0;
            _labelHelp.Text = "Use <Shift> key to nest command.";
            // 
            // _panelTopRibbon
            // 
            _panelTopRibbon.BorderStyle = BorderStyle.FixedSingle;
            _panelTopRibbon.Controls.Add(_labelCustomize);
            _panelTopRibbon.Controls.Add(expandCollapseAllCustomSearchCommands);
            _panelTopRibbon.Controls.Add(_searchCommandsLabel_Right);
            _panelTopRibbon.Controls.Add(_searchCommandsRight);
            _panelTopRibbon.Dock = DockStyle.Top;
            _panelTopRibbon.Location = new Point(0, 0);
            _panelTopRibbon.Name = "_panelTopRibbon";
            _panelTopRibbon.Size = new Size(356, 93);
            _panelTopRibbon.TabIndex = 0;
            // 
            // _labelCustomize
            // 
            _labelCustomize.AutoSize = true;
            _labelCustomize.Location = new Point(2, 8);
            _labelCustomize.Name = "_labelCustomize";
            _labelCustomize.Size = new Size(55, 13);
            _labelCustomize.TabIndex = 6;
            _labelCustomize.Text = "Customize";
            // 
            // expandCollapseAllCustomSearchCommands
            // 
            expandCollapseAllCustomSearchCommands.Location = new Point(184, 57);
            expandCollapseAllCustomSearchCommands.Name = "expandCollapseAllCustomSearchCommands";
            expandCollapseAllCustomSearchCommands.Size = new Size(27, 23);
            expandCollapseAllCustomSearchCommands.TabIndex = 5;
            expandCollapseAllCustomSearchCommands.UseVisualStyleBackColor = true;
            expandCollapseAllCustomSearchCommands.Click += ExpandCollapseAllRight_Click;
            // 
            // _searchCommandsLabel_Right
            // 
            _searchCommandsLabel_Right.AutoSize = true;
            _searchCommandsLabel_Right.Location = new Point(12, 66);
            _searchCommandsLabel_Right.Name = "_searchCommandsLabel_Right";
            _searchCommandsLabel_Right.Size = new Size(41, 13);
            _searchCommandsLabel_Right.TabIndex = 4;
            _searchCommandsLabel_Right.Text = "Search";
            // 
            // _searchCommandsRight
            // 
            _searchCommandsRight.Location = new Point(66, 59);
            _searchCommandsRight.Name = "_searchCommandsRight";
            _searchCommandsRight.Size = new Size(100, 20);
            _searchCommandsRight.TabIndex = 3;
            _searchCommandsRight.TextChanged += OnSearchCommandsTextChangedRight;
            // 
            // _panelFillProps
            // 
            _panelFillProps.Dock = DockStyle.Fill;
            _panelFillProps.Location = new Point(0, 93);
            _panelFillProps.Name = "_panelFillProps";
            _panelFillProps.Size = new Size(386, 402);
            _panelFillProps.TabIndex = 1;
            // 
            // _panelBottomProps
            // 
            _panelBottomProps.Controls.Add(_buttonCancel);
            _panelBottomProps.Controls.Add(_buttonSave);
            _panelBottomProps.Dock = DockStyle.Bottom;
            _panelBottomProps.Location = new Point(0, 495);
            _panelBottomProps.Name = "_panelBottomProps";
            _panelBottomProps.Size = new Size(386, 63);
            _panelBottomProps.TabIndex = 2;
            // 
            // _panelTopProps
            // 
            _panelTopProps.BorderStyle = BorderStyle.FixedSingle;
            _panelTopProps.Controls.Add(_labelProps);
            _panelTopProps.Dock = DockStyle.Top;
            _panelTopProps.Location = new Point(0, 0);
            _panelTopProps.Name = "_panelTopProps";
            _panelTopProps.Size = new Size(386, 93);
            _panelTopProps.TabIndex = 0;
            // 
            // _labelProps
            // 
            _labelProps.AutoSize = true;
            _labelProps.Location = new Point(1, 9);
            _labelProps.Name = "_labelProps";
            _labelProps.Size = new Size(45, 13);
            _labelProps.TabIndex = 0;
            _labelProps.Text = "Settings";
            // 
            // FormCustomizeRibbon
            // 
            AcceptButton = _buttonSave;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _buttonCancel;
            ClientSize = new Size(1101, 558);
            Controls.Add(_splitContainer1);
            MinimizeBox = false;
            Name = "FormCustomizeRibbon";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Customize Ribbon";
            _splitContainer1.Panel1.ResumeLayout(false);
            _splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_splitContainer1).EndInit();
            _splitContainer1.ResumeLayout(false);
            _splitContainer2.Panel1.ResumeLayout(false);
            _splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_splitContainer2).EndInit();
            _splitContainer2.ResumeLayout(false);
            _contextMenuStripLeftSide.ResumeLayout(false);
            _contextMenuStripRightSide.ResumeLayout(false);
            _panelFillCommands.ResumeLayout(false);
            _panelBottomCommands.ResumeLayout(false);
            _panelBottomCommands.PerformLayout();
            _panelTopCommands.ResumeLayout(false);
            _panelTopCommands.PerformLayout();
            _panelFillRibbon.ResumeLayout(false);
            _panelBottomRibbon.ResumeLayout(false);
            _panelBottomRibbon.PerformLayout();
            _panelTopRibbon.ResumeLayout(false);
            _panelTopRibbon.PerformLayout();
            _panelBottomProps.ResumeLayout(false);
            _panelTopProps.ResumeLayout(false);
            _panelTopProps.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Private Controls
        private System.ComponentModel.IContainer components;
        private SplitContainer _splitContainer1;
        private SplitContainer _splitContainer2;
        private DoubleBufferPanel _panelFillCommands;
        /// <summary>
        /// Left tree: the command lists or the system default ribbon, depending on the combo box.
        /// </summary>
        private TreeView _leftSideTreeViewDefaultRibbon;
        private DoubleBufferPanel _panelBottomCommands;
        private DoubleBufferPanel _panelTopCommands;
        private Label _commandViewLabelLeft;
        private DoubleBufferPanel _panelFillRibbon;
        private DoubleBufferPanel _panelBottomRibbon;
        private DoubleBufferPanel _panelTopRibbon;
        private DoubleBufferPanel _panelFillProps;
        private DoubleBufferPanel _panelBottomProps;
        private DoubleBufferPanel _panelTopProps;
        private Label _labelProps;
        private Button _buttonCancel;
        private Button _buttonSave;
        private ContextMenuStrip _contextMenuStripLeftSide;
        private ToolStripMenuItem _menuItemNewGroup;
        private ToolStripMenuItem _menuItemRemove;
        /// <summary>
        /// Right tree: the ribbon being edited; BuildRibbonCommandTree reads it on Save.
        /// </summary>
        private TreeView _rightSideTreeViewCustomRibbon;
        private ContextMenuStrip _contextMenuStripRightSide;
        private ToolStripMenuItem _menuItemCustomRemove;
        private ToolStripMenuItem _menuItemCustomNewTab;
        private ToolStripMenuItem _menuItemCustomNewGroup;
        private ToolTip _toolTip;
        private Button _buttonRestore;
        private ColumnHeader View;
        private Label label1;
        private Label label3;
        private Label label8;
        private Label label7;
        private TextBox _searchCommandsLeft;
        private Label _searchCommandsLabel_Left;
        private Label _searchCommandsLabel_Right;
        private TextBox _searchCommandsRight;
        private Button expandCollapseAllSystemSearchCommands;
        private Button expandCollapseAllCustomSearchCommands;
        /// <summary>
        /// Chooses the left tree's view; see ShowAllCommands.
        /// </summary>
        private ComboBox _commandViewComboBox;
        private Label _labelCommands;
        private Label _labelCustomize;
        private ToolStripMenuItem copyLeftSide;
        private ToolStripMenuItem cutRightSide;
        private ToolStripMenuItem copyRightSide;
        private ToolStripMenuItem pasteRightSide;
        private ToolStripMenuItem makeParentMenuItem;
        private Label _labelHelp;
        private Label _Label_ContextCommand;
        private ToolStripMenuItem restoreDefaultsToolStripMenuItem;
        #endregion

        #region Private Structures
        /// <summary>
        /// Per-node state of a ribbon item in the right tree, read back by BuildItems. Items built
        /// from a CommandItem keep its RibbonID, while items made from a left-side command and
        /// copies get a fresh one; each constructor carries the command's ID, which deduplication
        /// and Make Parent compare.
        /// </summary>
        internal class TagItem
        {
            private bool _isContextItem;
            private bool _beginGroup;
            private string _displayName;
            private readonly Guid _ribbonID;
            private string _imageName;
            private CommandTree.ItemStyle _style;
            private JobModeFlags _visibility;
            private JobModeFlags _enabledModes;
            private Tip _tip;
            private readonly Guid _commandID;

            public bool IsContextItem
            {
                get { return _isContextItem; }
            }
            public bool BeginGroup
            {
                get { return _beginGroup; }
                set { _beginGroup = value; }
            }
            public bool AutoCollapse
            {
                get { return _autoCollapse; }
                set { _autoCollapse = value; }
            }
            /// <summary>
            /// For a context item under system trace, the getter appends ContextIndicator and
            /// stores the result, so later reads and copies keep it; the EndsWith check stops the
            /// suffix doubling when the name already has it.
            /// </summary>
            public string DisplayName
            {
                get 
                {
                    if (_isContextItem && SecurityChecker.IsSystemTrace)
                        if(!_displayName.EndsWith(ContextIndicator))
                            _displayName += ContextIndicator;
                    return _displayName; 
                }
                set { _displayName = value; }
            }
            public Guid RibbonID
            {
                get { return _ribbonID; }
            }
            public string ImageName
            {
                get { return _imageName; }
                set { _imageName = value; }
            }
            public CommandTree.ItemStyle Style
            {
                get { return _style; }
                set { _style = value; }
            }
            public JobModeFlags Visibility
            {
                get { return _visibility; }
                set { _visibility = value; }
            }
            public JobModeFlags EnableModes
            {
                get { return _enabledModes; }
                set { _enabledModes = value; }
            }
            public Tip Tip
            {
                get { return _tip; }
                set { _tip = value; }
            }
            public Guid CommandID
            {
                get { return _commandID; }
            }
            
            /// <summary>
            /// Defaults to true; each constructor also sets it.
            /// </summary>
            private bool _autoCollapse = true;
            public TagItem(CommandItem item, string displayName, string displayImage)
            {
                // A context item is one whose command's menu category is Context; an item without
                // a command is not one.
                _isContextItem = item.Command != null && (Command.MenuToken)item.Command.MenuCategory == Command.MenuToken.Context;

                _beginGroup = item.BeginGroup;
                _autoCollapse = item.AutoCollapse;
                _displayName = displayName;
                _ribbonID = item.RibbonID;
                _imageName = displayImage;
                _style = item.Style;
                _visibility = item.VisibilityStyle;
                _enabledModes = item.EnabledModes;
                // The tip is copied only when it has text. Otherwise the tag has no tip.
                _tip = item.Tip != null && !String.IsNullOrEmpty(item.Tip.Text) ? new Tip(item.Tip) : null;
                _commandID = item.CommandID;
            }
            public TagItem(CommandTag commandTag, CommandTree.ItemStyle initialStyle)
            {
                _isContextItem = (Command.MenuToken)commandTag.Command.MenuCategory == Command.MenuToken.Context;

                _beginGroup = false;
                _autoCollapse = true;
                _displayName = commandTag.DisplayName;
                _ribbonID = Guid.NewGuid();
                _imageName = commandTag.ImageName;
                _style = initialStyle;
                _tip = null;
                // New items are visible and enabled in all job modes.
                _visibility = _enabledModes = JobModeFlags.All;
                _commandID = commandTag.ID;
            }
            /// <summary>
            /// Copy constructor: all settings and the CommandID are kept, the RibbonID is new, and
            /// a tip is deep-copied only when it has text.
            /// </summary>
            public TagItem(TagItem tagItem)
            {
                _isContextItem = tagItem._isContextItem;

                _beginGroup = tagItem._beginGroup;
                _autoCollapse = tagItem._autoCollapse;
                _displayName = tagItem._displayName;
                _ribbonID = Guid.NewGuid();
                _imageName = tagItem._imageName;
                _style = tagItem._style;
                _visibility = tagItem._visibility;
                _enabledModes = tagItem._enabledModes;
                _tip = tagItem._tip != null && !String.IsNullOrEmpty(tagItem._tip.Text) ? new Tip(tagItem._tip) : null;
                _commandID = tagItem._commandID;
            }
        }

        /// <summary>
        /// Per-node state of a group. GroupID survives copies and is what TryFindDefaultTreeNode
        /// matches on; RibbonID is new for each copy.
        /// </summary>
        internal class TagGroup
        {
            private readonly Guid _groupID;
            private readonly Guid _ribbonID;
            private string _label;
            private readonly CommandTree.GroupStyle _style;
            private JobModeFlags _visibility;
            private Tip _tip;

            public Guid GroupID
            {
                get { return _groupID; }
            }
            public Guid RibbonID
            {
                get { return _ribbonID; }
            }
            public string Label
            {
                get { return _label; }
                set { _label = value; }
            }
            public CommandTree.GroupStyle Style
            {
                get { return _style; }
            }
            public JobModeFlags Visibility
            {
                get { return _visibility; }
                set { _visibility = value; }
            }
            public Tip Tip
            {
                get { return _tip; }
                set { _tip = value; }
            }

            /// <summary>
            /// A fresh group with new IDs and Standard style; hide selects JobModeFlags.None
            /// instead of All for its visibility.
            /// </summary>
            public TagGroup(String label, bool hide)
            {
                _ribbonID = Guid.NewGuid();
                _label = label;
                _style = CommandTree.GroupStyle.Standard;
                _visibility = hide ? JobModeFlags.None : JobModeFlags.All;
                _tip = null;
                _groupID = System.Guid.NewGuid();
            }
            /// <summary>
            /// Keeps both IDs of an existing group.
            /// </summary>
            public TagGroup(CommandGroup group)
            {
                _ribbonID = group.RibbonID;
                _label = group.Label;
                _style = group.Style;
                _visibility = group.VisibilityStyle;
                _tip = group.Tip != null && !String.IsNullOrEmpty(group.Tip.Text) ? new Tip(group.Tip) : null;
                _groupID = group.GroupID;
            }
            public TagGroup(TagGroup tagGroup)
            {
                _ribbonID = Guid.NewGuid();
                _label = tagGroup._label;
                _style = tagGroup._style;
                _visibility = tagGroup._visibility;
                _tip = tagGroup._tip != null && !String.IsNullOrEmpty(tagGroup._tip.Text) ? new Tip(tagGroup._tip) : null;
                _groupID = tagGroup._groupID;
            }
        }

        /// <summary>
        /// Per-node state of a tab page, read back by BuildTabPage. CommandID identifies the tab
        /// for default matching; for tabs made by OnNewTab it is the Guid created there.
        /// </summary>
        internal class TagTabPage
        {
            private readonly Guid _ribbonID;
            private string _label;
            private CommandTree.TabStyle _style;
            private JobModeFlags _visibility;
            private bool _system;
            private ViewType _views;
            private ViewTypeEntity _viewEntity;
            private Tip _tip;
            private readonly Guid _commandID;
            private readonly Command _command;
            public string _image;
            private LicenseCategory[] _requiredLicense;
            private TabMode _mode;
            public Guid RibbonID
            {
                get { return _ribbonID; }
            }
            /// <summary>
            /// An empty label is replaced by the command's name without hotkey and stored; a null
            /// label or a missing command leaves it as is.
            /// </summary>
            public string Label
            {
                get
                {
                    if (_label == String.Empty)
                    {
                        if (_command != null)
                        {
                            _label = _command.DisplayNameWithoutHotkey;
                        }
                    }
                    return _label;
                }
                set { _label = value;}
            }
            public CommandTree.TabStyle Style
            {
                get { return _style; }
                set { _style = value; }
            }
            public JobModeFlags Visibility
            {
                get { return _visibility; }
                set { _visibility = value; }
            }
            public bool System
            {
                get { return _system; }
                set { _system = value; }
            }
            public ViewType Views
            {
                get { return _views; }
                set { _views = value; }
            }
            public ViewTypeEntity ViewEntity
            {
                get { return _viewEntity; }
                set { _viewEntity = value; }
            }
            public Tip Tip
            {
                get { return _tip; }
            }
            public Guid CommandID
            {
                get { return _commandID; }
            }
            public Command Command
            {
                get { return _command; }
            }
            public string Image 
            {
                get { return _image; }
                set { _image = value; }
            }
            public LicenseCategory[] RequiredLicense
            {
                get { return _requiredLicense; }
                set { _requiredLicense = value; }
            }

            public TabMode Mode
            {
                get { return _mode; }
                set { _mode = value; }
            }


            /// <summary>
            /// A new tab: fresh RibbonID, the given Guid as CommandID, no command, image or tip,
            /// and not a system tab.
            /// </summary>
            public TagTabPage(String label, Guid guid, CommandTree.TabStyle style)
            {
                _ribbonID = Guid.NewGuid();
                _label = label;
                _style = style;
                _visibility = JobModeFlags.All;
                _system = false;
                _tip = null;
                _commandID = guid;
                _command = null;
                _image = null;
            }
            public TagTabPage(CommandTabPage tabPage)
            {
                _requiredLicense = tabPage.ValidLicense;
                tabPage.ValidLicense = null; // set to null so a cloned command tree doesn't have the license
                _ribbonID = tabPage.RibbonID;
                _label = tabPage.Label;
                _style = tabPage.Style;
                _visibility = tabPage.VisibilityStyle;
                _system = tabPage.System;
                _tip = tabPage.Tip != null && !String.IsNullOrEmpty(tabPage.Tip.Text) ? new Tip(tabPage.Tip) : null;
                _commandID = tabPage.CommandID;
                _command = tabPage.Command;
                _image = tabPage.DisplayImage;
                _views = tabPage.Views;
                _mode = tabPage.mode;
                _viewEntity = tabPage.ViewEntity;
                // done changing the valid license so re-assign it
                tabPage.ValidLicense = _requiredLicense;
            }
            /// <summary>
            /// Copy constructor: RibbonID is new; label, style, visibility, system flag, tip,
            /// CommandID, command, image, views, mode and view entity are carried over.
            /// </summary>
            public TagTabPage(TagTabPage tagTabPage)
            {
                _ribbonID = Guid.NewGuid();
                _label = tagTabPage._label;
                _style = tagTabPage._style;
                _visibility = tagTabPage._visibility;
                _system = tagTabPage._system;
                _tip = tagTabPage._tip != null && !String.IsNullOrEmpty(tagTabPage._tip.Text) ? new Tip(tagTabPage._tip) : null;
                _commandID = tagTabPage._commandID;
                _command = tagTabPage.Command;
                _image = tagTabPage._image;
                _views = tagTabPage._views;
                _mode = tagTabPage._mode;
                _viewEntity = tagTabPage._viewEntity;
            }
        }

        /// <summary>
        /// Carries only a RibbonID: new for the label and copy constructors, kept from the tab set
        /// otherwise.
        /// </summary>
        internal class TagTabSet
        {
            private readonly Guid _ribbonID;
            public Guid RibbonID
            {
                get { return _ribbonID; }
            }
            public TagTabSet(String label)
            {
                _ribbonID = Guid.NewGuid();
            }
            public TagTabSet(CommandTabSet tabSet)
            {
                _ribbonID = tabSet.RibbonID;
            }
            public TagTabSet(TagTabSet tagTabSet)
            {
                _ribbonID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Per-node state of a menu item node built by AddMenuItemNodes. Copies and items made from
        /// a CommandTag get a new MenuItemID; each constructor carries the CommandID.
        /// </summary>
        internal class TagMenuItem
        {
            private readonly Guid _menuItemID;
            private string _displayName;
            private string _imageName;
            private bool _insertBreak;
            private JobModeFlags _visibility;
            private readonly Guid _commandID;
            public Guid MenuItemID
            {
                get { return _menuItemID; }
            }
            public String DisplayName
            {
                get { return _displayName; }
                set { _displayName = value; }
            }
            public String ImageName
            {
                get { return _imageName; }
                set { _imageName = value; }
            }
            public bool InsertBreak
            {
                get { return _insertBreak; }
                set { _insertBreak = value; }
            }
            public JobModeFlags Visibility
            {
                get { return _visibility; }
                set { _visibility = value; }
            }
            public Guid CommandID
            {
                get { return _commandID; }
            }
            public TagMenuItem(CommandMenuItem menuItem)
            {
                _menuItemID = menuItem.MenuItemID;
                _displayName = menuItem.Label;
                _imageName = menuItem.ImageName;
                _insertBreak = menuItem.InsertBreak;
                _visibility = menuItem.VisibilityStyle;
                _commandID = menuItem.CommandID;
            }
            public TagMenuItem(CommandTag commandTag)
            {
                _menuItemID = System.Guid.NewGuid();
                _displayName = commandTag.DisplayName;
                _imageName = commandTag.ImageName;
                _insertBreak = false;
                _visibility = JobModeFlags.All;
                _commandID = commandTag.ID;
            }
            public TagMenuItem(TagMenuItem tagMenuItem)
            {
                _menuItemID = System.Guid.NewGuid();
                _displayName = tagMenuItem._displayName;
                _imageName = tagMenuItem._imageName;
                _insertBreak = tagMenuItem._insertBreak;
                _visibility = tagMenuItem._visibility;
                _commandID = tagMenuItem._commandID;
            }
        }

        /// <summary>
        /// A QAT toolbar group plus its position flag, which BuildRibbonCommandTree passes to the
        /// new QatToolBar.
        /// </summary>
        internal class TagQAT : TagGroup
        {
            private bool _qatOnBottom;
            public bool QATOnBottom
            {
                get { return _qatOnBottom; }
                set { _qatOnBottom = value; }
            }
            public TagQAT(CommandGroup group, bool qatOnBottom) 
                : base(group)
            {
                _qatOnBottom = qatOnBottom;
            }
        }
        #endregion
    }
}
