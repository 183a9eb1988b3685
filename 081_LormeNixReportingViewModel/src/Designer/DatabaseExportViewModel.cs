/*
 * Drives the database export dialog: exportable items from the packager are built into a tree with
 * one root per entity type, the user ticks items in it, and the Export command turns those ticks
 * into a set of export keys. ShowReportingExport runs the whole flow. It creates the package
 * manager and packager and shows the window with this view model. Only after the dialog closes
 * with a true result does it hand the keys to the packager, ask for a target file and write the
 * package. Tree nodes derive a tri-state check from their selectable children, pushing selection
 * down to children and change notifications up to ancestors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.EntityTranslations;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DatabaseExportViewModel : BaseViewModel
    {
        /// <summary>
        /// Source of the items shown in the tree; only read while the tree is built.
        /// </summary>
        private readonly ExportPackager _packager;
        /// <summary>
        /// One node per entity type that has at least one top-level item, ordered by the preferred
        /// type list once more than one exists.
        /// </summary>
        private readonly List<ExportTreeNode> _rootItems;
        /// <summary>
        /// Filled by OnExport; the hash set keeps a key that is reached twice (for example from the
        /// tree and from an optional entity list) as a single entry.
        /// </summary>
        private readonly HashSet<ExportKey> _exportItems;
        private bool _exportAsLormeNix;
        private bool _includeLanguages;
        private bool _includePageSizes;
        private bool _includeDefaults;

        public IEnumerable RootItems
        {
            get { return _rootItems; }
        }

        public IEnumerable<ExportKey> ExportItems
        {
            get { return _exportItems; }
        }

        /// <summary>
        /// Read by ShowReportingExport and passed to BuildPackage; like the other option setters it
        /// raises a change notification only when the value actually changes.
        /// </summary>
        public bool ExportAsLormeNix
        {
            get { return _exportAsLormeNix; }
            set
            {
                if (_exportAsLormeNix != value)
                {
                    _exportAsLormeNix = value;
                    OnNonEntityPropertyChanged("ExportAsLormeNix");
                }
            }
        }

        /// <summary>
        /// When set, OnExport adds the default reporting settings to the export keys.
        /// </summary>
        public bool IncludeDefaults
        {
            get { return _includeDefaults; }
            set
            {
                if (_includeDefaults != value)
                {
                    _includeDefaults = value;
                    OnNonEntityPropertyChanged("IncludeDefaults");
                }
            }
        }

        /// <summary>
        /// When set, OnExport adds every reporting language to the export keys.
        /// </summary>
        public bool IncludeLanguages
        {
            get { return _includeLanguages; }
            set
            {
                if (_includeLanguages != value)
                {
                    _includeLanguages = value;
                    OnNonEntityPropertyChanged("IncludeLanguages");
                }
            }
        }

        /// <summary>
        /// When set, OnExport adds every required page size to the export keys.
        /// </summary>
        public bool IncludePageSizes
        {
            get { return _includePageSizes; }
            set
            {
                if (_includePageSizes != value)
                {
                    _includePageSizes = value;
                    OnNonEntityPropertyChanged("IncludePageSizes");
                }
            }
        }

        public ICommand SelectAllCommand { get; private set; }
        public ICommand SelectNoneCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }

        /// <summary>
        /// Private because the view model is only created inside ShowReportingExport, which owns
        /// the packager and its manager.
        /// </summary>
        private DatabaseExportViewModel(ExportPackager packager)
        {
            _packager = packager;
            _rootItems = new List<ExportTreeNode>();
            _exportItems = new HashSet<ExportKey>();
            // The LormeNix export format is on by default.
            _exportAsLormeNix = true;
            SelectAllCommand = new DelegateCommand(OnSelectAll);
            SelectNoneCommand = new DelegateCommand(OnSelectNone);
            ExportCommand = new DelegateCommand(OnExport);

            // The tree is built here, so RootItems is already filled before the window receives
            // this object as its DataContext.
            BuildExportTree();
        }

        /// <summary>
        /// Returns true only when the package file was written without an exception; a cancelled
        /// dialog, a cancelled save prompt or a failed write all give false.
        /// </summary>
        public static bool ShowReportingExport()
        {
            bool retval = false;

            // The manager is disposed at the end of the block, after the package has been written
            // or the user has cancelled.
            using (DbPackageManager manager = ReportingExportPackager.CreateDefaultManager())
            {
                ReportingExportPackager packager = new ReportingExportPackager(manager);
                DatabaseExportViewModel vm = new DatabaseExportViewModel(packager);
                DatabaseExportWindow wnd = new DatabaseExportWindow();
                wnd.DataContext = vm;

                if (wnd.ShowDialog() == true)
                {
                    // The chosen keys are handed to the packager before the save prompt, so this
                    // step happens even if the user then cancels the file dialog.
                    packager.ExportTopLevelItems(vm.ExportItems);

                    SaveFileDialog saveDlg = new SaveFileDialog();
                    saveDlg.RestoreDirectory = true;
                    // Starts in the folder of the last saved package, with the documents folder
                    // passed as the alternative.
                    saveDlg.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousDatabasePackagePath, PathHelper.DocumentsFolder);
                    saveDlg.CheckPathExists = true;
                    saveDlg.OverwritePrompt = true;
                    saveDlg.Filter = saveDlg.Filter = ReportingResourceHelper.GetResourceString("DatabaseExportViewModel_PackageFileFilter");

                    if (saveDlg.ShowDialog(WindowHelper.GetActiveWindow()) == true)
                    {
                        string dbpakPath = saveDlg.FileName;
                        // The folder is remembered as soon as a file name is chosen, even if the
                        // export then fails.
                        ReportDesignerSettings.Instance.PreviousDatabasePackagePath = Path.GetDirectoryName(dbpakPath);
                        // Building the package sits outside the try block, so only errors from
                        // ExportPackage are turned into the failure message.
                        DatabasePackage package = packager.BuildPackage(vm.ExportAsLormeNix);
                        // The exception is captured so that the message box is shown after the
                        // try/catch rather than from inside the handler.
                        Exception x = null;

                        try
                        {
                            manager.ExportPackage(package, dbpakPath);
                        }
                        catch (Exception ex)
                        {
                            x = ex;
                        }

                        if (x == null)
                        {
                            retval = true;
                            MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("DatabaseExportViewModel_SuccessMessage"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // The failure text is a resource format string that receives the
                            // exception message.
                            string msg = string.Format(ReportingResourceHelper.GetResourceString("DatabaseExportViewModel_FailureErrorFormat"), x.Message);
                            MessageBox.Show(WindowHelper.GetActiveWindow(), msg, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            
            return retval;
        }

        /// <summary>
        /// Builds the tree in four passes: create one node per item grouped by entity type, attach
        /// nodes to their parents, gather parentless nodes under a root per type, then order the
        /// roots. For example, a report whose ParentId names a folder item ends up under that
        /// folder node and not directly under the report type's root.
        /// </summary>
        private void BuildExportTree()
        {
            _rootItems.Clear();

            // Tree will be sorted in a later step
            HashSet<ExportItem> displayItems = new HashSet<ExportItem>(_packager.ExportDisplayItems);
            Dictionary<Type, List<ExportItemNode>> nodesByType = new Dictionary<Type, List<ExportItemNode>>();
            // Lets the second pass find a parent node from an item's ParentId.
            Dictionary<ExportKey, ExportItemNode> nodesById = new Dictionary<ExportKey, ExportItemNode>();
            
            // First, group all nodes by their type
            foreach (ExportItem item in displayItems)
            {
                ExportKey key = item.Id;
                Type t = key.DataType;
                List<ExportItemNode> nodes;

                if (!nodesByType.TryGetValue(t, out nodes))
                {
                    nodes = new List<ExportItemNode>();
                    nodesByType.Add(t, nodes);
                }

                ExportItemNode itemNode = new ExportItemNode(item);
                nodes.Add(itemNode);
                // The indexer overwrites an existing entry instead of throwing on a repeated key.
                nodesById[item.Id] = itemNode;
            }
            
            // Second, build hierarchy by entity type
            foreach (List<ExportItemNode> nodes in nodesByType.Values)
            {
                foreach (ExportItemNode node in nodes)
                {
                    ExportKey parentId = node.Item.ParentId;

                    // Items with an empty ParentId stay parentless and become children of their
                    // type's root in the third pass.
                    if (!parentId.IsEmpty)
                    {
                        ExportItemNode parent;

                        // A ParentId that is not among the displayed items is ignored, so that
                        // node is treated as top level for its type.
                        if (nodesById.TryGetValue(node.Item.ParentId, out parent))
                        {
                            // The parent may be of another entity type; the child then appears
                            // only under that parent and not under its own type's root.
                            parent.AddChild(node);
                        }
                    }
                }
            }
            
            // Third, produce entity type root nodes with the items gathered in step two added as children
            foreach (var kvp in nodesByType)
            {
                ExportTreeNode rootNode = null;
                
                foreach (ExportItemNode node in kvp.Value)
                {
                    // Only accept items that are not children of other parents
                    if (node.Parent == null)
                    {
                        // Lazy-create root node for its entity type
                        if (rootNode == null)
                        {
                            // The root's caption comes from a resource key built from the type's
                            // Name. The root itself is selectable, but its check state is derived
                            // from its children.
                            rootNode = new ExportTreeNode(ReportingResourceHelper.GetResourceString("LormeNixOwnedEntity_EntityType_" + kvp.Key.Name), true);
                        }
                        
                        rootNode.AddChild(node);
                    }
                }
                
                // If a root node was created, sort its children and add it to root item collection
                if (rootNode != null)
                {
                    // Sorting recurses through all descendants, so the whole subtree is ordered
                    // once.
                    rootNode.SortChildren();
                    _rootItems.Add(rootNode);
                }
            }
            
            // Fourth, sort root nodes according to a hard-coded ordering, preferred types first
            if (_rootItems.Count > 1)
            {
                IComparer<ExportTreeNode> comparer = new ExportNodeComparer(ReportingExportPackager.PreferredTypesOrder);
                _rootItems.Sort(comparer);
            }

            // RootItems returns the same list instance, so the view is told explicitly that its
            // contents were rebuilt.
            OnNonEntityPropertyChanged("RootItems");
        }

        /// <summary>
        /// Shared by every node's SortChildren call.
        /// </summary>
        private static readonly IComparer<ExportTreeNode> _compareNodesByName = new CompareByTypeAndDisplayName();

        /// <summary>
        /// A tree node with a tri-state check. A node with no selectable children stores its own
        /// flag. A node with selectable children computes its state from them and forwards writes
        /// to them, so its own flag is not used.
        /// </summary>
        private class ExportTreeNode : INotifyPropertyChanged
        {
            private bool _canSelect;
            /// <summary>
            /// Counted in AddChild; counts only direct children that can be selected.
            /// </summary>
            private int _selectableChildren;
            private bool _isSelected;
            private string _displayName;
            private ExportTreeNode _parent;
            private List<ExportTreeNode> _children;

            public ExportTreeNode Parent
            {
                get { return _parent; }
                protected set { _parent = value; }
            }

            public bool HasChildren
            {
                get { return _children.Count > 0; }
            }

            public IEnumerable Children
            {
                get { return _children; }
            }

            public string DisplayName
            {
                get { return _displayName; }
            }

            public bool CanSelect
            {
                get { return _canSelect; }
            }

            /// <summary>
            /// True exactly when the node has at least one selectable direct child, which switches
            /// IsSelected from the stored flag to the computed state.
            /// </summary>
            public bool CanPartialSelect
            {
                get { return _selectableChildren > 0; }
            }

            /// <summary>
            /// Counts the selectable direct children that are fully selected. If any child is
            /// indeterminate, the count is forced so that IsSelected reports null. With three
            /// selectable children where one is selected and one indeterminate, the count is 1 (not
            /// 0 and not 3), so the result is null. With two children that are both indeterminate,
            /// 0 becomes 1.
            /// </summary>
            private int SelectedChildCount
            {
                get
                {
                    int selectCount = 0;

                    if (_selectableChildren > 0)
                    {
                        bool isIndeterminate = false;

                        foreach (ExportTreeNode entry in _children)
                        {
                            if (entry.CanSelect)
                            {
                                bool? isChildSelected = entry.IsSelected;

                                if (isChildSelected.HasValue)
                                {
                                    if (isChildSelected.Value)
                                    {
                                        selectCount++;
                                    }
                                }
                                else
                                {
                                    isIndeterminate = true;
                                }
                            }
                        }

                        // If there are children whose status is indeterminate, then ensure by default the value is not zero
                        if (isIndeterminate)
                        {
                            // With a single selectable child, a count of 1 would read as fully
                            // selected, so -1 is returned; it matches neither 0 nor the child
                            // count, which gives null.
                            selectCount = _selectableChildren > 1 ? Math.Max(selectCount, 1) : -1;
                        }
                    }
                    
                    return selectCount;
                }
            }

            private bool? IsSelectedInternal
            {
                get { return _isSelected; }
            }

            private static readonly PropertyChangedEventArgs _updateIsSelectedArgs = new PropertyChangedEventArgs("IsSelected");
            private static readonly PropertyChangedEventArgs _updateCanPartialSelectArgs = new PropertyChangedEventArgs("CanPartialSelect");

            public bool? IsSelected
            {
                get
                {
                    bool? retval;

                    // Non-selectable children never affect the result; only the CanSelect children
                    // are counted against _selectableChildren.
                    if (CanPartialSelect)
                    {
                        int selectedCount = SelectedChildCount;

                        if (selectedCount == 0)
                        {
                            retval = false;
                        }
                        else if (selectedCount == _selectableChildren)
                        {
                            retval = true;
                        }
                        else
                        {
                            retval = null;
                        }
                    }
                    else
                    {
                        retval = _isSelected;
                    }
                    
                    return retval;
                }
                // For a parent, true or false selects or clears every selectable descendant. Null,
                // which a three-state check box can send, is resolved from the current count. For
                // a leaf, null is stored as false.
                set
                {
                    if (CanPartialSelect)
                    {
                        bool reset = value ?? false;
                        
                        if (value.HasValue)
                        {
                            reset = value.Value;
                        }
                        else
                        {
                            // Toggles from the current state: all selected becomes none, none
                            // becomes all, and a partial state moves to whichever side holds more
                            // than half. With 5 selectable children and 3 selected, 3 > 5/2
                            // (integer 2), so all are selected; with 2 selected, all are cleared.
                            int selectedCount = SelectedChildCount;

                            if (selectedCount == _selectableChildren)
                            {
                                reset = false;
                            }
                            else if (selectedCount == 0)
                            {
                                reset = true;
                            }
                            else
                            {
                                reset = SelectedChildCount > (_selectableChildren / 2);
                            }
                        }

                        SelectAllChildren(reset);
                    }
                    else
                    {
                        UpdatePropertyValue("IsSelected", ref _isSelected, value ?? false);
                    }

                    // Notify parents who use us for their Selected calculations
                    for (ExportTreeNode p = _parent; p != null; p = p.Parent)
                    {
                        p.OnPropertyChanged(_updateIsSelectedArgs);
                    }
                }
            }

            /// <summary>
            /// Children are added afterwards through AddChild, which also keeps the
            /// selectable-child count in step.
            /// </summary>
            public ExportTreeNode(string name, bool canSelect)
            {
                _canSelect = canSelect;
                _displayName = name;
                _children = new List<ExportTreeNode>();
                _isSelected = false;
            }

            /// <summary>
            /// Sets the child's Parent, which IsSelected uses to notify ancestors; a node added
            /// this way should not be added to another parent as well.
            /// </summary>
            public void AddChild(ExportTreeNode node)
            {
                _children.Add(node);
                node.Parent = this;

                if (node.CanSelect)
                {
                    _selectableChildren++;
                }
            }

            public void SortChildren()
            {
                _children.Sort(_compareNodesByName);

                foreach (ExportTreeNode child in _children)
                {
                    child.SortChildren();
                }
            }

            /// <summary>
            /// Sets every selectable leaf below this node. It recurses through selectable children
            /// that have selectable children of their own and skips non-selectable children
            /// together with their subtrees. It notifies each changed leaf and this node, but not
            /// this node's ancestors.
            /// </summary>
            public void SelectAllChildren(bool isSelected)
            {
                foreach (ExportTreeNode node in _children)
                {
                    if (node.CanSelect)
                    {
                        if (node.CanPartialSelect)
                        {
                            node.SelectAllChildren(isSelected);
                        }
                        else
                        {
                            // The field is written directly, which bypasses the setter and its
                            // walk up to the ancestors; the single notification on this node
                            // follows after the loop.
                            node._isSelected = isSelected;
                            node.OnPropertyChanged(_updateIsSelectedArgs);
                        }
                    }
                }

                OnPropertyChanged(_updateIsSelectedArgs);
            }

            /// <summary>
            /// Assigns and raises PropertyChanged only when the value differs, returning whether a
            /// change happened.
            /// </summary>
            protected bool UpdatePropertyValue<T>(string propertyName, ref T originalValue, T value)
            {
                bool retval;

                if (Equals(originalValue, value))
                {
                    retval = false;
                }
                else
                {
                    originalValue = value;
                    OnPropertyChanged(propertyName);
                    retval = true;
                }

                return retval;
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs args)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, args);
                }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            
            /// <summary>
            /// Picks the caption for an item node: a resource lookup when the display name is a
            /// resource key, and the item's own display name otherwise. Custom report items are the
            /// exception: their definition is cloned and filled with instance data, and that
            /// instance's name is used if it is not blank.
            /// </summary>
            protected static string GetDisplayName(ExportItem item)
            {
                string retval;

                if (item.IsDisplayNameResource)
                {
                    retval = ReportingResourceHelper.GetResourceString(item.DisplayName);
                }
                else if (item.Id.DataType == typeof(CustomReportItemEntry))
                {
                    // CRIs need to instantiate to get instance-specific display names for exporting
                    string definitionId = item.Id.Id.ToString();
                    CustomReportItemEntry defineEntry;

                    // If the definition is not found or the instance data cannot be loaded, the
                    // item's stored display name is used.
                    if (EntityCustomReportItemHelper.CriManager.TryGetCriByType(definitionId, out defineEntry))
                    {
                        CustomReportItemEntry cri = defineEntry.CreateClone();

                        if (EntityCustomReportItemHelper.GetCriInstanceData(cri, null, null))
                        {
                            retval = !string.IsNullOrWhiteSpace(cri.DisplayName) ? cri.DisplayName : item.DisplayName;
                        }
                        else
                        {
                            retval = item.DisplayName;
                        }
                    }
                    else
                    {
                        retval = item.DisplayName;
                    }
                }
                else
                {
                    retval = item.DisplayName;
                }

                return retval;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public override string ToString()
            {
                return _displayName;
            }
        }

        /// <summary>
        /// Orders siblings so that nodes with children come before leaves, then by display name
        /// ignoring case. A folder named "Zeta" with children therefore sorts before a leaf named
        /// "Alpha".
        /// </summary>
        private class CompareByTypeAndDisplayName : IComparer<ExportTreeNode>
        {
            public int Compare(ExportTreeNode lhs, ExportTreeNode rhs)
            {
                int lhsCategory = lhs.HasChildren ? 0 : 1;
                int rhsCategory = rhs.HasChildren ? 0 : 1;

                int comparison = lhsCategory.CompareTo(rhsCategory);

                if (comparison == 0)
                {
                    comparison = string.Compare(lhs.DisplayName, rhs.DisplayName, true);
                }

                return comparison;
            }
        }

        /// <summary>
        /// Ties a tree node to the exportable item it represents; its caption and whether it can be
        /// selected come from that item.
        /// </summary>
        private class ExportItemNode : ExportTreeNode
        {
            private ExportItem _item;

            public ExportItem Item
            {
                get { return _item; }
            }

            public ExportItemNode(ExportItem item)
                : base(GetDisplayName(item), item.CanSelect)
            {
                _item = item;
            }
        }

        /// <summary>
        /// Orders root nodes by the position of their entity type in the preferred list. Types not
        /// in the list get int.MaxValue and so sort after all listed types. List.Sort is not
        /// stable, so the order among unlisted types is not fixed.
        /// </summary>
        private class ExportNodeComparer : IComparer<ExportTreeNode>
        {
            private Dictionary<Type, int> _priorityByType;

            /// <summary>
            /// Dictionary.Add throws if the preferred list names the same type twice.
            /// </summary>
            public ExportNodeComparer(ICollection<Type> preferredOrder)
            {
                int idx = 0;
                _priorityByType = new Dictionary<Type, int>();
                
                foreach (Type t in preferredOrder)
                {
                    _priorityByType.Add(t, idx++);
                }
            }

            private int GetPriority(ExportTreeNode node)
            {
                int retval = int.MaxValue;
                ExportItemNode itemNode = node as ExportItemNode;

                // Nodes without special child nodes...we have to get their priority by digging into a child node,
                // since all child nodes of root nodes must be export item nodes of the same type.  The root node class
                // is agnostic to all this...
                if (itemNode == null && node.HasChildren)
                {
                    foreach (object child in node.Children)
                    {
                        itemNode = child as ExportItemNode;
                        break;
                    }
                }

                if (itemNode != null)
                {
                    if (!_priorityByType.TryGetValue(itemNode.Item.Id.DataType, out retval))
                    {
                        retval = int.MaxValue;
                    }
                }

                return retval;
            }

            public int Compare(ExportTreeNode lhs, ExportTreeNode rhs)
            {
                int lhsPriority = GetPriority(lhs);
                int rhsPriority = GetPriority(rhs);

                return lhsPriority.CompareTo(rhsPriority);
            }
        }

        /// <summary>
        /// Sets every selectable leaf in the tree; each root raises IsSelected after its children
        /// change.
        /// </summary>
        private void OnSelectAll(object parameter)
        {
            foreach (ExportTreeNode entry in _rootItems)
            {
                entry.SelectAllChildren(true);
            }
        }

        private void OnSelectNone(object parameter)
        {
            foreach (ExportTreeNode entry in _rootItems)
            {
                entry.SelectAllChildren(false);
            }
        }

        /// <summary>
        /// Collects the keys to export. It walks the tree, then adds the optional languages, page
        /// sizes and default settings, then the translations entry. If nothing was collected it
        /// warns and leaves the dialog open; otherwise Close(true) ends the dialog, which
        /// ShowReportingExport needs as a true result before it exports.
        /// </summary>
        private void OnExport(object parameter)
        {
            // Clearing first means a second press, after an earlier one that found nothing, starts
            // from an empty set.
            _exportItems.Clear();

            foreach (ExportTreeNode entry in _rootItems)
            {
                EnumerateExportItems(entry, _exportItems);
            }

            if (IncludeLanguages)
            {
                AddExportEntities(ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().GetReportingLanguages());
            }

            if (IncludePageSizes)
            {
                AddExportEntities(ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingRequiredPageSizes());
            }

            if (IncludeDefaults)
            {
                AddExportEntities(ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetDefaultSettings());
            }

            // The translations entry is added whenever anything else is selected.
            if (_exportItems.Count > 0)
            {
                _exportItems.Add(new ExportKey(typeof(EntityTranslations), ReportingConstants.PackageTranslationsId));
            }

            if (_exportItems.Count < 1)
            {
                MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("DatabaseExportViewModel_NoItemsToExport"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                Close(true);
            }
        }

        /// <summary>
        /// Turns entities into export keys keyed by their runtime type. The Guid is used as the id
        /// when it is set, and the display name when the Guid is empty.
        /// </summary>
        private void AddExportEntities(IEnumerable<IDataMoverIntegration> items)
        {
            foreach (IDataMoverIntegration item in items)
            {
                Type entityType = item.GetType();
                object id;

                if (item.EntityId == Guid.Empty)
                {
                    id = item.EntityDisplayName;
                }
                else
                {
                    id = item.EntityId;
                }

                _exportItems.Add(new ExportKey(entityType, id));
            }
        }

        /// <summary>
        /// Adds the key of a fully selected item node and stops there, so its descendants are not
        /// added separately. It descends into indeterminate item nodes, skips unselected ones with
        /// their subtrees, and always descends through type roots and non-selectable items.
        /// </summary>
        private static void EnumerateExportItems(ExportTreeNode node, HashSet<ExportKey> items)
        {
            ExportItemNode itemNode = node as ExportItemNode;

            if (itemNode != null && itemNode.CanSelect)
            {
                bool? isSelected = itemNode.IsSelected;

                if (isSelected == true)
                {
                    // For a parent item, IsSelected is true only when all of its selectable
                    // children are, and then the parent's own key stands for the whole subtree.
                    items.Add(itemNode.Item.Id);
                }
                else if (!isSelected.HasValue)
                {
                    foreach (object child in node.Children)
                    {
                        EnumerateExportItems((ExportTreeNode)child, items);
                    }
                }
            }
            else
            {
                foreach (object child in node.Children)
                {
                    EnumerateExportItems((ExportTreeNode)child, items);
                }
            }
        }
    }
}
