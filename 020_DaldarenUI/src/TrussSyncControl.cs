/*
 * Shows truss entities from job change buffers in a list view and keeps that list in step with the
 * job tree. UpdateBuffer walks each change token's primitive tree through UpdatePrimitive, which
 * adds, updates or deletes items in two shared tables: one from entity ID to item, and one from
 * label text to a TrussLabelGroup. Groups touched during the pass are then recomputed for
 * quantities, visibility and icons. In combine mode one manufactured item stands in for each
 * label, and mouse and key input is forwarded to MainFrame.JobTree with the selection widened to
 * every item of that label. Per-job state is cached in TrussSyncInformation when the shown job
 * changes, restored when that job returns, and dropped when the job closes.
 */
namespace Daldaren.UI
{
    #region Using Directives
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Daldaren.Interfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DrawingPrimitives;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.Truss;
    using Daldaren.Utilities;
    using Daldaren.LocalizedStrings;
    using Daldaren.UI;
    using MenuCollection = System.Collections.Generic.List<int>;

    #endregion

    /// <summary>
    /// This class handles updating the Job Tree Truss Sync control.
    /// </summary>
    public class TrussSyncControl : EntityListControl
    {
        #region nested classes
        /// <summary>
        /// Collects every item whose label column has the same text, whether or not the item is
        /// currently in the list view; groups are created on first use and stay in the label table
        /// when they empty, until the table is cleared.
        /// </summary>
        public class TrussLabelGroup
        {
            /// <summary>
            /// Set during UpdatePrimitive or UpdateTruss when an item of this group is added,
            /// changed, moved or deleted; UpdateBuffer recomputes only flagged groups and then
            /// resets the flag to false.
            /// </summary>
            public bool GroupModifiedInLastUpdate;
            /// <summary>
            /// Holds EntityListViewItem objects; the casts elsewhere in the class assume nothing
            /// else is stored here.
            /// </summary>
            public ArrayList LabelItems = new ArrayList();
        }

        /// <summary>
        /// This class saves the information about a job that was closed.  This information can be used
        /// when the truss sync window gets the job information again.
        /// </summary>
        internal class TrussSyncInformation
        {
            #region Fields
            private JobComparisonData cachedJobData;
            private List<ListViewItem> cachedListItems;
            /// <summary>
            /// Positions in the list view at caching time; they are restored by position, so they
            /// only line up with the cached item order.
            /// </summary>
            private List<int> cachedSelectedListIndexes;
            private Hashtable cachedLabelLookupTable;
            private Hashtable cachedIDLookupTable;
            /// <summary>
            /// One enabled flag per toolbar button, in toolbar order; NewJob restores them only
            /// when the button count still matches.
            /// </summary>
            private List<bool> cachedToolbarButtonEnabledStates;
            #endregion

            #region Properties
            public JobComparisonData CachedJobData
            {
                get
                {
                    return cachedJobData;
                }

                set
                {
                    cachedJobData = value;
                }
            }

            public List<ListViewItem> CachedListItems
            {
                get
                {
                    return cachedListItems;
                }

                set
                {
                    cachedListItems = value;
                }
            }

            public List<int> CachedSelectedListIndexes
            {
                get
                {
                    return cachedSelectedListIndexes;
                }

                set
                {
                    cachedSelectedListIndexes = value;
                }
            }

            public Hashtable CachedLabelLookupTable
            {
                get
                {
                    return cachedLabelLookupTable;
                }

                set
                {
                    cachedLabelLookupTable = value;
                }
            }

            public Hashtable CachedIDLookupTable
            {
                get
                {
                    return cachedIDLookupTable;
                }

                set
                {
                    cachedIDLookupTable = value;
                }
            }

            public List<bool> CachedToolbarButtonEnabledStates
            {
                get
                {
                    return cachedToolbarButtonEnabledStates;
                }
                set
                {
                    cachedToolbarButtonEnabledStates = value;
                }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// The two hashtables are copied into new Hashtable instances, so clearing the live
            /// tables later does not empty the cache. The copies are shallow, though: the
            /// TrussLabelGroup and item objects are shared. List items and selected indexes are
            /// copied into new lists, because the live collections are cleared when another job is
            /// shown.
            /// </summary>
            public TrussSyncInformation(JobComparisonData jobData, ListView.ListViewItemCollection listViewItems, ListView.SelectedIndexCollection selectedListViewIndexes, Hashtable labelLookupTable, Hashtable idLookupTable, List<bool> toolbarStates)
            {
                cachedJobData = jobData;
                cachedLabelLookupTable = new Hashtable(labelLookupTable);
                cachedIDLookupTable = new Hashtable(idLookupTable);
                cachedListItems = new List<ListViewItem>();
                foreach (ListViewItem item in listViewItems)
                {
                    cachedListItems.Add(item);
                }
                cachedSelectedListIndexes = new List<int>();
                foreach (int index in selectedListViewIndexes)
                {
                    cachedSelectedListIndexes.Add(index);
                }
                cachedToolbarButtonEnabledStates = new List<bool>(toolbarStates);
            }
            #endregion

            #region Methods
            /// <summary>
            /// Empties the cache in place so NewJob can refill an existing entry without building a
            /// new one; the hashtables cleared here are the cache's own copies, not the live
            /// tables.
            /// </summary>
            public void Clear()
            {
                cachedJobData = JobComparisonData.Empty;

                cachedListItems.Clear();
                cachedSelectedListIndexes.Clear();
                cachedLabelLookupTable.Clear();
                cachedIDLookupTable.Clear();
                cachedToolbarButtonEnabledStates.Clear();
            }
            #endregion
        }
        #endregion

        #region Fields
        private IContainer components = null;
        /// <summary>
        /// Toggles between combine mode and show-all mode; it is created once in
        /// LoadDefaultToolbarButtons, and the CombineTrussMode setter requires it to exist.
        /// </summary>
        protected SortedToolBarButton toolBarButtonExpandCollapse;
        /// <summary>
        /// Index into the incoming TextFieldCollection, not a list view column; InitializeColumns
        /// sets it to the position of the label field.
        /// </summary>
        private int textFieldLabelIndex = 0;
        /// <summary>
        /// List view column indexes are field index plus one, because column 0 is the status
        /// column; all of them stay 0 until InitializeColumns recognises the matching header.
        /// </summary>
        private int columnLabel = 0;
        private int columnLabelQtyLayout = 0;
        /// <summary>
        /// A value of 0 means no engineering-quantity column was found, and
        /// UpdateGroupLabelQuantities treats that as having no engineering value.
        /// </summary>
        private int columnLabelQtyEng  = 0;
        /// <summary>
        /// Maps label text to TrussLabelGroup. Together with idLookupTable it records every known
        /// item, including ones hidden from the list view.
        /// </summary>
        private Hashtable labelLookupTable = new Hashtable();
        /// <summary>
        /// Maps entity Guid to its EntityListViewItem; an entity that is present here is updated or
        /// deleted by later changes even if they carry no sync info.
        /// </summary>
        private Hashtable idLookupTable = new Hashtable();
        private bool combineAll = false;
        /// <summary>
        /// True once InitializeColumns has built the columns. It decides whether SaveColumnState
        /// writes the layout, and UpdateBuffer passes it on as the flag for skipping level
        /// primitives.
        /// </summary>
        private bool columnsLoaded = false;
        private ImageListTracker imageTracker;
        /// <summary>
        /// Identity of the job currently shown, made of name and id; Empty means no job.
        /// </summary>
        private JobComparisonData jobData = JobComparisonData.Empty;
        /// <summary>
        /// Saved list state for jobs that are not currently shown, keyed by name and id; entries
        /// are added or refreshed by NewJob and removed by OnJobClosed.
        /// </summary>
        private Dictionary<JobComparisonData, TrussSyncInformation> trussSyncWindows = new Dictionary<JobComparisonData, TrussSyncInformation>();
        #endregion

        #region Constants
        /// <summary>
        /// Keys looked up in a primitive's PrimitiveInfo: the field collection for the columns, the
        /// primary flag and the manufactured flag.
        /// </summary>
        private const string TrussSynchronizationKey = "TrussSynchronization";
        private const string IsPrimaryKey = "IsPrimaryObj";
        private const string IsManufacturedKey = "IsManufactured";
        /// <summary>
        /// The status column is column 0, because InitializeColumns adds it before any field
        /// columns.
        /// </summary>
        private const int columnDesignStatus = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Toolbar image indexes returned by AddImageToToolbar in LoadDefaultToolbarImages, which
        /// must run before CombineTrussMode is first set.
        /// </summary>
        private int imageShowAllTrusses;
        private int imageCombineTrusses;
        /// <summary>
        /// The setter only updates the toggle button's tooltip and image to offer the other mode;
        /// it does not rebuild the list, so callers follow it with DisplayCombinedTrusses or
        /// DisplayAllTrusses.
        /// </summary>
        protected bool CombineTrussMode
        {
            get
            {
                return combineAll;
            }

            set
            {
                combineAll = value;
                if (combineAll)
                {
                    toolBarButtonExpandCollapse.ToolTipText = Strings.Text(Strings.ID.DisplayAllTrusses);
                    toolBarButtonExpandCollapse.ImageIndex = imageCombineTrusses;
                }
                else
                {
                    toolBarButtonExpandCollapse.ToolTipText = Strings.Text(Strings.ID.CombineIdenticalTrusses);
                    toolBarButtonExpandCollapse.ImageIndex = imageShowAllTrusses;
                }
            }
        }

        /// <summary>
        /// Read in UpdatePrimitive and UpdateTruss to pull the label text out of incoming fields;
        /// for fields [Label, Qty] it is 0 while ColumnIndexLabel is 1.
        /// </summary>
        internal int TrussLabelTextFieldIndex
        {
            get
            {
                return textFieldLabelIndex;
            }

            set
            {
                textFieldLabelIndex = value;
            }
        }

        internal int ColumnIndexLabel
        {
            get
            {
                return columnLabel;
            }

            set
            {
                columnLabel = value;
            }
        }

        /// <summary>
        /// Column that UpdateGroupLabelQuantities overwrites with the group size; it stays 0 if no
        /// header matched, which would target the status column.
        /// </summary>
        protected int LayoutQtyColumnIndex
        {
            get
            {
                return (columnLabelQtyLayout);
            }

            set
            {
                columnLabelQtyLayout = value;
            }
        }

        protected int EngineeringQtyColumnIndex
        {
            get
            {
                return (columnLabelQtyEng);
            }

            set
            {
                columnLabelQtyEng = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so that the components container exists before
        /// Initialize hooks events and loads toolbar content.
        /// </summary>
        public TrussSyncControl(MainFrame parent) : base(parent)
        {
            InitializeComponent();
            Initialize();
        }

        
        /// <summary>
        /// Order matters: toolbar images must be loaded before CombineTrussMode reads
        /// imageCombineTrusses, and LoadDefaultToolbarButtons must create the toggle button before
        /// that setter uses it.
        /// </summary>
        private void Initialize()
        {
            Text = Strings.Text(Strings.ID.TrussSynchronization);
            LoadDefaultToolbarImages();

            this.ToolBarControl.ButtonClick +=new ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            this.ListViewCtrl.MouseDown +=new MouseEventHandler(this.ListViewCtrl_MouseDown);
            this.ListViewCtrl.MouseUp +=new MouseEventHandler(this.ListViewCtrl_MouseUp);
            this.ListViewCtrl.KeyUp +=new KeyEventHandler(this.ListViewCtrl_KeyUp);
            this.ListViewCtrl.RightClickColumnHeader += new EntityList_ListView.RightClickColumnHeaderHandler(this.ColumnHeader_RightClick);

            // The tracker's image collection becomes the list's small image list, so the indexes
            // from GetImageIndex and the tracker refer to this same list.
            imageTracker = ImageListTracker.Create();
            imageTracker.Add("jobTree.designConnectionEstablishedAndBroken.ico","jobTree.designConnectionEstablishedAndBroken.ico");
            imageTracker.Add("jobTree.designConnectionEstablished.ico","jobTree.designConnectionEstablished.ico");
            ListViewCtrl.SmallImageList = imageTracker.ImagesCollection;
            LoadDefaultToolbarButtons();

            // start in combine mode
            CombineTrussMode = true;
        }

        /// <summary>
        /// Instantiate the Truss Sync list sorter.
        /// </summary>
        protected override void InitializeListSorter()
        {
            // The same sorter instance is attached to the list view, so setting SortColumn or
            // SortOrder on ListSorter changes how the view orders items.
            ListSorter = new TrussSyncColumnSorter(this);
            ListViewCtrl.ListViewItemSorter = ListSorter;
        }
        #endregion

        #region Component Initialization
        /// <summary>
        /// The toggle button is disposed here as well as the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (toolBarButtonExpandCollapse != null)
                {
                    toolBarButtonExpandCollapse.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // TrussSyncControl
            // 
            this.Name = "TrussSyncControl";
            this.Size = new System.Drawing.Size(688, 280);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The null check makes repeated calls reuse one button instance, but InsertToolbarButton
        /// runs on every call.
        /// </summary>
        protected override void LoadDefaultToolbarButtons()
        {
            base.LoadDefaultToolbarButtons();

            // Collapse/Expand Button
            if (toolBarButtonExpandCollapse == null)
            {
                toolBarButtonExpandCollapse = new SortedToolBarButton();
                
                toolBarButtonExpandCollapse.OrderMajor = 0;
                toolBarButtonExpandCollapse.OrderMinor = 0;
            }
            InsertToolbarButton(toolBarButtonExpandCollapse);
        }

        /// <summary>
        /// The show-all state uses the collapse icon and the combine state uses the expand icon;
        /// the stored values are positions in the toolbar image list.
        /// </summary>
        protected override void LoadDefaultToolbarImages()
        {
            base.LoadDefaultToolbarImages();

            imageShowAllTrusses = AddImageToToolbar("general.collapse All.ico");
            imageCombineTrusses = AddImageToToolbar("general.expand All.ico");
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The toggle button flips the mode and rebuilds the list from the label table. Any other
        /// button is expected to carry a boxed int command in Tag; -1 means no command, and a Tag
        /// holding some other type would make the unboxing cast throw.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e != null)
            {
                ToolBarButton button = e.Button;
                if (button.Equals(this.toolBarButtonExpandCollapse))
                {
                    CombineTrussMode = !combineAll;
                    if (CombineTrussMode)
                    {
                        DisplayCombinedTrusses();
                    }
                    else
                    {
                        DisplayAllTrusses();
                    }
                }
                else
                {
                    // because some toolbar buttons are 0, we must use something that is not 0 to test the null.
                    if (button.Tag != null)
                    {
                        int command = (int)button.Tag;
                        if (command != -1)
                        {
                            this.MainFrame.DoCommand(command);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes which items of one flagged group should be shown and queues them in newItems,
        /// which UpdateBuffer adds to the view afterwards. In combine mode every item of the group
        /// is taken out of the view and the queue, and a single representative is queued: a primary
        /// manufactured item (the last one found if several qualify), otherwise the first
        /// manufactured item, otherwise none. In show-all mode unmanufactured items are removed,
        /// and manufactured items that are not in the view (Index -1) and not already queued are
        /// added.
        /// </summary>
        private void UpdateGroupVisibility(List<ListViewItem> newItems, TrussLabelGroup labelGroup)
        {
            List<ListViewItem> allLabelItemsToDisplay = new List<ListViewItem>();
            if (CombineTrussMode)
            {
                EntityListViewItem productionItem = null;
                foreach (EntityListViewItem labelItem in labelGroup.LabelItems)
                {
                    // Removing every member first keeps a previously shown representative from
                    // staying beside the new one.
                    labelItem.Remove();
                    newItems.Remove(labelItem);
                    if (labelItem.IsPrimaryObj && labelItem.IsManufactured)
                    {
                        productionItem = labelItem;
                    }
                }
                if ((labelGroup.LabelItems.Count > 0))
                {
                    if(productionItem == null)
                    {
                        // no primary in the group; use the first one that is manufactured
                        foreach(EntityListViewItem labelItem in labelGroup.LabelItems)
                        {
                            if (labelItem.IsManufactured)
                            {
                                productionItem = labelItem;
                                break;
                            }
                        }
                    }
                    if(productionItem != null)
                    {
                        allLabelItemsToDisplay.Add(productionItem);
                    }
                }
            }
            else
            {
                foreach (EntityListViewItem labelItem in labelGroup.LabelItems)
                {
                    if (!labelItem.IsManufactured)
                    {
                        labelItem.Remove();
                        newItems.Remove(labelItem);
                    }
                    else if (labelItem.Index == -1 && !newItems.Contains(labelItem))
                    {
                        allLabelItemsToDisplay.Add(labelItem);
                    }
                }
            }
            newItems.AddRange(allLabelItemsToDisplay.ToArray());
        }

        /// <summary>
        /// Rebuilds the whole view in combine mode, adding one representative per label group: the
        /// first primary manufactured item, otherwise the first manufactured one; a group with no
        /// manufactured items adds nothing. Labels of items still reporting Selected are recorded
        /// first, so a selection made in show-all mode can be moved onto the matching
        /// representatives once the rebuild is done.
        /// </summary>
        private void DisplayCombinedTrusses()
        {
            bool trussesSelectedInAllTrussCase = false;
            List<string> selectedTrussLabels = new List<string>();
            ListViewCtrl.Items.Clear();
            ListViewCtrl.BeginUpdate();
            ArrayList itemsToDisplay = new ArrayList();

            ClearSelections();

            // choose the Primary object
            foreach (string key in labelLookupTable.Keys)
            {
                TrussLabelGroup group = labelLookupTable[key] as TrussLabelGroup;

                EntityListViewItem productionItem = null;
                foreach (EntityListViewItem item in group.LabelItems)
                {
                    if(item.Selected)
                    {
                        trussesSelectedInAllTrussCase = true;
                        selectedTrussLabels.Add(item.Label);
                    }
                }
                // first see if one of the items is the primary object
                foreach (EntityListViewItem labelItem in group.LabelItems)
                {
                    if (labelItem.IsPrimaryObj && labelItem.IsManufactured)
                    {
                        productionItem = labelItem;
                        break;
                    }
                }
                if (productionItem == null)
                {
                    // no primary in the group; use the first one that is manufactured
                    if (group.LabelItems.Count > 0)
                    {
                        foreach (EntityListViewItem labelItem in group.LabelItems)
                        {
                            if (labelItem.IsManufactured)
                            {
                                itemsToDisplay.Add(labelItem);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    itemsToDisplay.Add(productionItem);
                }
            }

            EntityListViewItem[] items = new EntityListViewItem[itemsToDisplay.Count];
            itemsToDisplay.CopyTo(items);
            ListViewCtrl.Items.AddRange(items);
            // Quantities must be recomputed after the items are in the view, because in combine
            // mode they show the group size rather than the 1 used in show-all mode.
            UpdateAllLabelQuantities();
            UpdateIconDisplay();

            bool noTrussSelected = true;
            foreach (EntityListViewItem item in itemsToDisplay)
            {
                if(item.Selected)
                {
                    noTrussSelected = false;
                    break;
                }
            }
            // Reselection by label only happens when none of the shown representatives is already
            // selected, so an existing combine-mode selection is kept as it is.
            if(noTrussSelected)
            {
                foreach (EntityListViewItem item in itemsToDisplay)
                {
                    if (trussesSelectedInAllTrussCase)
                    {
                        foreach (string label in selectedTrussLabels)
                        {
                            if (label == item.Label)
                            {
                                item.Selected = true;
                            }
                        }
                    }
                }
            }

            ListViewCtrl.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the view with every manufactured item of every group, sorted by label in
        /// ascending order; unmanufactured items are never shown in either mode.
        /// </summary>
        private void DisplayAllTrusses()
        {
            ListViewCtrl.BeginUpdate();
            ListSorter.SortColumn = ColumnIndexLabel;
            ListSorter.SortOrder = SortOrder.Ascending;
            ListViewCtrl.Items.Clear();

            ArrayList itemsToDisplay = new ArrayList();
            foreach (string key in labelLookupTable.Keys)
            {
                TrussLabelGroup group = labelLookupTable[key] as TrussLabelGroup;
                foreach (EntityListViewItem item in group.LabelItems)
                {
                    if (item.IsManufactured)
                    {
                        itemsToDisplay.Add(item);
                    }
                }
            }

            EntityListViewItem[] items = new EntityListViewItem[itemsToDisplay.Count];
            itemsToDisplay.CopyTo(items);
            ListViewCtrl.Items.AddRange(items);
            UpdateAllLabelQuantities();
            UpdateIconDisplay();

            ListViewCtrl.EndUpdate();
        }

        /// <summary>
        /// The layout is saved before the columns are removed. With zero columns, the next sync
        /// payload fails the column-count check in UpdatePrimitive and InitializeColumns runs
        /// again.
        /// </summary>
        public void Clear()
        {
            SaveColumnState();
            ListViewCtrl.Columns.Clear();
            ListViewCtrl.Items.Clear();
            labelLookupTable.Clear();
            idLookupTable.Clear();
        }

        /// <summary>
        /// Saves at most once per column build; resetting columnsLoaded also means the next
        /// UpdateBuffer passes level primitives through instead of skipping them.
        /// </summary>
        private void SaveColumnState()
        {
            if (columnsLoaded == true)
            {
                this.SaveOptions(typeof(TrussSyncLayout));
                columnsLoaded = false;
            }
        }

        /// <summary>
        /// Focuses the first row in display order whose entity is the selected Guid or, in combine
        /// mode, any member of that label's group. When nothing is selected, that row is also
        /// selected. When the row is already selected it is only focused and scrolled into view.
        /// When another row holds the selection, nothing changes. The scan stops at the first match
        /// in every case, and nothing happens when the label is not a key of the label table.
        /// </summary>
        private void SetTrussSynchWindowFocus(Guid selectedGuid, string trussLabel)
        {
            if (labelLookupTable.ContainsKey(trussLabel))
            {
                List<Guid> itemsToSelect = new List<Guid>();
                itemsToSelect.Add(selectedGuid);

                TrussLabelGroup labelGroup;

                if (CombineTrussMode)
                {
                    labelGroup = labelLookupTable[trussLabel] as TrussLabelGroup;
                    foreach (EntityListViewItem item in labelGroup.LabelItems)
                    {
                        itemsToSelect.Add(item.EntityID);
                    }
                }

                for (int i = 0; i < ListViewCtrl.Items.Count; i++)
                {
                    EntityListViewItem item = ListViewCtrl.Items[i] as EntityListViewItem;
                    if (itemsToSelect.Contains(item.EntityID))
                    {
                        ListView.SelectedIndexCollection indexCollection = ListViewCtrl.SelectedIndices;
                        if (indexCollection.Count == 0 || (indexCollection.Count > 0 && indexCollection.Contains(i)))
                        {
                            if (indexCollection.Count == 0)
                            {
                                item.Selected = true;
                            }
                            item.Focused = true;
                            ListViewCtrl.EnsureVisible(i);
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selections are cleared only in combine mode, so a show-all selection survives a buffer
        /// update untouched.
        /// </summary>
        private void ClearSelections()
        {
            if (CombineTrussMode)
            {
                foreach (EntityListViewItem listViewItem in ListViewCtrl.Items)
                {
                    listViewItem.Selected = false;
                }
            }
        }
        #endregion

        #region Item Management
        /// <summary>
        /// Applies one change buffer to the list. Sorting is suspended, every token's primitive
        /// tree goes through UpdatePrimitive, and each flagged group then has its quantities,
        /// visibility and icons recomputed. Queued items are added, sorting is switched back on,
        /// selections are restored by label in combine mode, and finally the last selected entity
        /// is focused.
        /// </summary>
        public void UpdateBuffer(PrimitiveChangeBuffer bufferUpdate)
        {
            List<string> currentSelections = new List<String>();

            ListViewCtrl.BeginUpdate();
            DisableSorting();
            ClearSelections();

            // A fresh random Guid matches no item, so focusing does nothing unless a selected
            // token overwrites it; when several tokens are selected, the last one wins.
            Guid selectedGuid = Guid.NewGuid();
            string trussLabel = "";

            List<ListViewItem> newItems = new List<ListViewItem>();

            // Once the columns exist, level primitives are skipped; their child primitives are
            // skipped too, because UpdatePrimitive returns before recursing.
            bool ignoreLevels = columnsLoaded;
            foreach (IEntityChangeTokenUI tokenUI in bufferUpdate)
            {
                UpdatePrimitive(newItems, tokenUI.PrimitiveBuffer, tokenUI.ChangeType, tokenUI.ActionChanged, ignoreLevels);

                if (tokenUI.PrimitiveBuffer.Selected)
                {
                    currentSelections.Add(tokenUI.EntityName);
                    selectedGuid = tokenUI.EntityID;
                    trussLabel = tokenUI.EntityName;
                }
            }

            // Every group is visited, not only flagged ones, so that the labels of all selected
            // items are collected for reselection.
            foreach (string key in labelLookupTable.Keys)
            {
                TrussLabelGroup group = labelLookupTable[key] as TrussLabelGroup;
                foreach (EntityListViewItem item in group.LabelItems)
                {
                    if (item.Selected)
                    {
                        currentSelections.Add(item.Label);
                    }
                }

                // Quantities come before visibility, so items moved into or out of the view
                // already carry the correct counts.
                if (group.GroupModifiedInLastUpdate)
                {
                    UpdateGroupLabelQuantities(group);
                    UpdateGroupVisibility(newItems, group);
                    UpdateIconDisplay(group);

                    group.GroupModifiedInLastUpdate = false;
                }
            }

            if(newItems.Count > 0)
            {
                foreach (EntityListViewItem item in newItems)
                {
                    ListViewCtrl.Items.Add(item);
                    UpdateItemIcons(item);
                }
            }

            // The mode toggle is usable only while something is shown.
            toolBarButtonExpandCollapse.Enabled = ListViewCtrl.Items.Count > 0;

            EnableSorting();

            // re-select item that was originally selected
            if (CombineTrussMode)
            {
                // Selection is matched by label, so selecting any member of a group reselects
                // whichever representative is shown for that label.
                foreach (EntityListViewItem item in ListViewCtrl.Items)
                {
                    foreach (string l in currentSelections)
                    {
                        if (item.Label == l)
                        {
                            item.Selected = true;
                        }
                    }
                }
            }

            SetTrussSynchWindowFocus(selectedGuid, trussLabel);

            ListViewCtrl.EndUpdate();
        }

        /// <summary>
        /// Handles one group primitive, then recurses into its child group primitives with the same
        /// change type and action. An entity is handled when it carries sync info or is already
        /// known. Added or Changed with info adds a new item or updates the existing one. Delete
        /// removes a known item. Afterwards the group under the label the item now has (or had, for
        /// a delete) is flagged; an empty or unknown label flags nothing.
        /// </summary>
        private void UpdatePrimitive(List<ListViewItem> newItems, GroupPrimitive gp, EntityChangeType changeType, EntityAction action, bool ignoreLevels)
        {
            bool containsValidationInfo = false;
            if (gp.IsLevelPrimitive && ignoreLevels)
            {
                // ignore levels when the buffer gets initialized.
                return;
            }

            if (gp.ContainsPrimitiveInfo)
            {
                containsValidationInfo = gp.PrimitiveInfo.Contains(TrussSynchronizationKey);
            }

            if (containsValidationInfo || idLookupTable.ContainsKey(gp.EntityID))
            {
                string previousLabel = String.Empty;
                // A known entity whose Changed payload carries no sync info falls through both
                // branches, so it keeps its old values and no group is flagged.
                if (containsValidationInfo && (action == EntityAction.Added || action == EntityAction.Changed))
                {
                    TextFieldCollection validationInfo = gp.PrimitiveInfo[TrussSynchronizationKey] as TextFieldCollection;
                    // Despite its name, in this branch the variable holds the incoming label, so
                    // the flag set below marks the group that receives the item; UpdateTruss flags
                    // the group the item left.
                    previousLabel = validationInfo[textFieldLabelIndex].Text;
                    // Columns are rebuilt only when the current column count is smaller than the
                    // incoming field count plus one; the extra 1 is the status column at index 0,
                    // so N fields need N+1 columns.
                    if (ListViewCtrl.Columns.Count < validationInfo.Count + 1)
                    {
                        // Example: with three incoming fields the view needs four columns, so a
                        // view holding fewer is rebuilt from these fields, including the headers,
                        // the label, quantity and sort columns, and the widths.
                        InitializeColumns(validationInfo);   
                    }

                    if (!idLookupTable.ContainsKey(gp.EntityID))
                    {
                       AddItem(newItems, gp, validationInfo);
                    }
                    else
                    {
                       EntityListViewItem updatedItem = idLookupTable[gp.EntityID] as EntityListViewItem;
                       UpdateTruss(updatedItem, gp, validationInfo);
                    }
                }
                else if(idLookupTable.ContainsKey(gp.EntityID) && action == EntityAction.Delete)
                {
                    // The ContainsKey check means DeleteItem finds the item, so the result is not
                    // null; its subitems still hold the old label after it leaves the view.
                    EntityListViewItem deletedItem = DeleteItem(gp);
                    previousLabel = deletedItem.SubItems[ColumnIndexLabel].Text;
                }

                if (labelLookupTable.ContainsKey(previousLabel))
                {
                    ((TrussLabelGroup)labelLookupTable[previousLabel]).GroupModifiedInLastUpdate = true;
                }
            }

            foreach (Primitive primitive in gp.Primitives)
            {
                if (primitive is GroupPrimitive)
                {
                    UpdatePrimitive(newItems, primitive as GroupPrimitive, changeType, action, ignoreLevels);
                }
            }
        }

        /// <summary>
        /// Rebuilds all columns from the field headers. Status goes in column 0 and field i goes in
        /// column i + 1, added with zero width. Headers equal to the localized label,
        /// layout-quantity and engineering-quantity texts set the matching indexes, and the label
        /// column also becomes the sort column. When ApplyOptions returns false, each width is the
        /// measured header width truncated plus 15 pixels: for example 42.7 becomes 42 + 15 = 57.
        /// </summary>
        private void InitializeColumns(TextFieldCollection validationInfo)
        {
            string layoutQuantityHeaderText = Strings.Text(Strings.ID.TrussSyncLayoutQuantity);
            Graphics gfx = Graphics.FromHwnd(ListViewCtrl.Handle);

            ListViewCtrl.Columns.Clear();
            ListViewCtrl.Columns.Add(new System.Windows.Forms.ColumnHeader());
            ListViewCtrl.Columns[0].Text = Strings.Text(Strings.ID.TrussSyncStatus);

            for (int i = 0; i < validationInfo.Count; i++)
            {
                TextField textField = validationInfo[i];
                ListViewCtrl.Columns.Add(textField.Header, 0, HorizontalAlignment.Left);
                int columnIndex = i + 1;

                if (validationInfo[i].Header == Strings.Text(Strings.ID.TrussSyncLabel))
                {
                    TrussLabelTextFieldIndex = i;
                    ColumnIndexLabel = columnIndex;
                    ListSorter.SortColumn = columnIndex;
                }
                else if(validationInfo[i].Header == layoutQuantityHeaderText)
                {
                    LayoutQtyColumnIndex = columnIndex;
                }
                else if (validationInfo[i].Header == Strings.Text(Strings.ID.TrussSyncEngineeringQuantity))
                {
                    EngineeringQtyColumnIndex = columnIndex;
                }
            }

            if (!ApplyOptions(typeof(TrussSyncLayout)))
            {
                for (int i = 0; i < ListViewCtrl.Columns.Count; i++)
                {
                    SizeF size = gfx.MeasureString(ListViewCtrl.Columns[i].Text, ListViewCtrl.Font);
                    int columnWidth = (int)size.Width + 15;
                    ListViewCtrl.Columns[i].Width = columnWidth;
                }
            }
            columnsLoaded = true;
            // The Graphics object from the list view's handle is needed only for the measurements
            // above and is released once the widths are set.
            gfx.Dispose();
        }

        /// <summary>
        /// Builds a new item from the fields and registers it in both tables. It is only queued in
        /// newItems here; UpdateBuffer adds it to the view after UpdateGroupVisibility has decided
        /// whether it should be shown.
        /// </summary>
        private void AddItem(List<ListViewItem> newItems, GroupPrimitive gp, TextFieldCollection validationInfo)
        {
            EntityListViewItem item = new EntityListViewItem(gp.EntityID, false);
            item.SetSubItems(validationInfo, imageTracker);
            UpdateItemProperties(item, gp, validationInfo);

            // The group key is read from the item's label column after SetSubItems, so it depends
            // on the subitem layout matching the column indexes set by InitializeColumns.
            string label = item.SubItems[ColumnIndexLabel].Text;
            newItems.Add(item);

            AddItemToCollections(item, label);
        }

        /// <summary>
        /// Creates the label group on first use. The id entry is added only when absent, so an
        /// entity that is already present keeps its existing item.
        /// </summary>
        private void AddItemToCollections(EntityListViewItem item, string label)
        {
            if (!labelLookupTable.ContainsKey(label))
            {
                labelLookupTable.Add(label, new TrussLabelGroup());
            }
            (labelLookupTable[label] as TrussLabelGroup).LabelItems.Add(item);

            if (!idLookupTable.ContainsKey(item.EntityID))
            {
                idLookupTable.Add(item.EntityID, item);
            }
        }

        /// <summary>
        /// Returns null when the id is unknown. The group is found from the item's current label
        /// column, so this must run before that column is overwritten; UpdateTruss deletes before
        /// it calls UpdateSubItems for that reason.
        /// </summary>
        private EntityListViewItem RemoveItemFromCollections(Guid id)
        {
            EntityListViewItem itemToRemove = null;
            if (idLookupTable.ContainsKey(id))
            {
                itemToRemove = idLookupTable[id] as EntityListViewItem;
                idLookupTable.Remove(itemToRemove.EntityID);

                string label = itemToRemove.SubItems[ColumnIndexLabel].Text;
                if (labelLookupTable.ContainsKey(label))
                {
                    (labelLookupTable[label] as TrussLabelGroup).LabelItems.Remove(itemToRemove);
                }
            }

            return itemToRemove;
        }

        /// <summary>
        /// Refreshes an existing item in place. When the label changes, the old group is flagged
        /// and the item is taken out of the tables and the view, then reregistered under the new
        /// label after its subitems are updated. The item is not requeued here; the visibility pass
        /// over the new group, flagged by UpdatePrimitive, puts it back if it is manufactured.
        /// </summary>
        private void UpdateTruss(EntityListViewItem item, GroupPrimitive gp, TextFieldCollection validationInfo)
        {
            string previousLabel = item.SubItems[ColumnIndexLabel].Text;
            string updatedLabel = validationInfo[textFieldLabelIndex].Text;
            bool labelChanged = !previousLabel.Equals(updatedLabel);

            if (labelChanged)
            {
                if (labelLookupTable.ContainsKey(previousLabel))
                {
                    ((TrussLabelGroup)labelLookupTable[previousLabel]).GroupModifiedInLastUpdate = true;
                }  

                DeleteItem(gp);
            }
            item.UpdateSubItems(validationInfo, imageTracker);
            UpdateItemProperties(item, gp, validationInfo);
            
            if (labelChanged)
            {
                AddItemToCollections(item, validationInfo[textFieldLabelIndex].Text);
            }
        }

        /// <summary>
        /// SetLabel and SetDesignTag read the sync field collection straight from PrimitiveInfo, so
        /// this is only reached for primitives known to carry it. The item's selection mirrors the
        /// primitive's selection.
        /// </summary>
        private void UpdateItemProperties(EntityListViewItem item, GroupPrimitive gp, TextFieldCollection validationInfo)
        {
            item.Selected = gp.Selected;
            item.ImageIndex = GetImageIndex(gp);
            SetFonts(item, validationInfo);
            SetProductionStatus(item, gp);
            SetManufacturedStatus(item, gp);
            SetLabel(item, gp);
            SetDesignTag(item, gp);
        }

        private void UpdateAllLabelQuantities()
        {
            foreach (string key in labelLookupTable.Keys)
            {
                TrussLabelGroup group = labelLookupTable[key] as TrussLabelGroup;
                UpdateGroupLabelQuantities(group);
            }
        }

        /// <summary>
        /// In combine mode every item in the group shows the group size as its layout quantity, and
        /// the engineering quantity is parsed from the first item. A "-", an empty text or no
        /// engineering column gives -1, which turns emphasis off; a text that fails to parse leaves
        /// the value at 1. Example: three items with engineering "2" show 3, and 3 ≠ 2 makes both
        /// columns bold; with "3" they stay normal. In show-all mode the count is 1 and nothing is
        /// bolded.
        /// </summary>
        private void UpdateGroupLabelQuantities(TrussLabelGroup labelGroup)
        {
            // update the quantity for each label in the list.
            // Component serial number quantity is the total number of labeled groups in DDl.

            int numEntriesInGroup = 1;
            int engQuantity = 1;
            if (CombineTrussMode && labelGroup.LabelItems.Count > 0)
            {
                numEntriesInGroup = labelGroup.LabelItems.Count;
                string engQty = (labelGroup.LabelItems[0] as EntityListViewItem).SubItems[EngineeringQtyColumnIndex].Text;
                if ((engQty != "-") && (engQty != "") && (EngineeringQtyColumnIndex > 0))
                {
                    try
                    {
                        engQuantity = System.Int32.Parse(engQty);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    //---MI65465, MI66786--- Don't highlight quantity when the engineered for value doesn't exist
                    engQuantity = -1;
                }
            }
            foreach (EntityListViewItem item in labelGroup.LabelItems)
            {
                // layout component full serial number quantity
                EntityListViewSubItem sub = new EntityListViewSubItem(item.SubItems[LayoutQtyColumnIndex] as EntityListViewSubItem);
                sub.Text = numEntriesInGroup.ToString();
                sub.SortHint = numEntriesInGroup;
                item.SubItems[LayoutQtyColumnIndex] = sub;

                // only bold if it's combined mode and number of labels differ
                bool emphasizeLabel = (CombineTrussMode) && (numEntriesInGroup != engQuantity) && (engQuantity >= 0);
                item.SubItems[LayoutQtyColumnIndex].Font = emphasizeLabel ? EmphasizedFont : ListViewCtrl.Font;
                item.SubItems[EngineeringQtyColumnIndex].Font = emphasizeLabel ? EmphasizedFont : ListViewCtrl.Font;
            }
        }

        /// <summary>
        /// Icons are reapplied for every row after bulk changes such as AddRange, because the item
        /// icon helper sets images per subitem.
        /// </summary>
        private void UpdateIconDisplay()
        {
            //Reset the indices on the image list, and tell the item icons
            //to refresh the images.
            foreach (EntityListViewItem item in ListViewCtrl.Items)
            {
                UpdateItemIcons(item);
            }
        }
        private void UpdateIconDisplay(TrussLabelGroup group)
        {
            foreach(EntityListViewItem item in group.LabelItems)
            {
                UpdateItemIcons(item);
            }
        }

        /// <summary>
        /// Column 0 is skipped; for every other subitem flagged DisplayImage, its image index is
        /// applied at that column. Every subitem is expected to be an EntityListViewSubItem.
        /// </summary>
        private void UpdateItemIcons(EntityListViewItem item)
        {
            ListViewItemIcon itemIconHelper = new ListViewItemIcon(item);
            for (int i = 1; i < item.SubItems.Count; i++)
            {
                EntityListViewSubItem subItem = item.SubItems[i] as EntityListViewSubItem;
                bool displayIcon = subItem.DisplayImage;

                if (displayIcon)
                {
                    int imageIndex = subItem.ImageIndex;
                    itemIconHelper.SetItemImage(i, imageIndex);
                }
            }
        }

        /// <summary>
        /// Items whose primitive carries no primary flag count as not primary.
        /// </summary>
        private void SetProductionStatus(EntityListViewItem item, GroupPrimitive gp)
        {
            if (gp.ContainsPrimitiveInfo && gp.PrimitiveInfo.Contains(IsPrimaryKey))
            {
                bool isProduction = (bool)gp.PrimitiveInfo[IsPrimaryKey];
                item.IsPrimaryObj = isProduction;
            }
            else
            {
                item.IsPrimaryObj = false;
            }
        }

        /// <summary>
        /// Without the flag an item counts as manufactured, so it stays eligible for display in
        /// both modes.
        /// </summary>
        private void SetManufacturedStatus(EntityListViewItem item, GroupPrimitive gp)
        {
            if (gp.ContainsPrimitiveInfo && gp.PrimitiveInfo.Contains(IsManufacturedKey))
            {
                bool isManufactured = (bool)gp.PrimitiveInfo[IsManufacturedKey];
                item.IsManufactured = isManufactured;
            }

            // allow for backwards compatibility
            else
            {
                item.IsManufactured = true;
            }
        }

        /// <summary>
        /// item.Label is taken from the field whose header is exactly "Label", while group keys
        /// come from the label column text; when no field has that header, Label keeps its previous
        /// value. Selection matching in several places compares against item.Label.
        /// </summary>
        private void SetLabel(EntityListViewItem item, GroupPrimitive gp)
        {
            TextFieldCollection fields = gp.PrimitiveInfo[TrussSynchronizationKey] as TextFieldCollection;
            foreach (TextField field in fields)
            {
                if (field.Header.Equals("Label"))
                {
                    item.Label = field.Text;
                    break;
                }
            }
        }

        private void SetDesignTag(EntityListViewItem item, GroupPrimitive gp)
        {
            TextFieldCollection fields = gp.PrimitiveInfo[TrussSynchronizationKey] as TextFieldCollection;
            foreach (TextField field in fields)
            {
                if (field.Header.Equals("Design Tag"))
                {
                    item.DesignTag = field.Text;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the entity from both tables and, if found, from the list view; returns null for
        /// an unknown id.
        /// </summary>
        private EntityListViewItem DeleteItem(GroupPrimitive gp)
        {
            EntityListViewItem item = RemoveItemFromCollections(gp.EntityID);
            
            if(item != null)
            {
                item.Remove();
            }
            return item;
        }

        /// <summary>
        /// The overlay starts with no modifier bits unless the primitive carries an IconOverlay
        /// entry, and the tracker turns the primitive and overlay into an image name and then an
        /// index.
        /// </summary>
        private int GetImageIndex(GroupPrimitive gp)
        {
            IconModifiers overlay = (IconModifiers)0;
            if(gp.PrimitiveInfo.Contains("IconOverlay"))
            {
                overlay = (IconModifiers)gp.PrimitiveInfo["IconOverlay"];
            }
            string imageName = imageTracker.ResolveImageName(gp, overlay);
            return imageTracker.IndexOf(imageName);
        }

        /// <summary>
        /// Subitem i shows field i - 1, because column 0 is the status column. A font is reassigned
        /// only when its bold state disagrees with the field's Emphasized flag.
        /// </summary>
        private void SetFonts(EntityListViewItem item, TextFieldCollection validationInfo)
        {
            // top level gets set when we create.  Sometimes the bold gets wiped out when we go into or out of
            // clone mode.
            ListViewItem.ListViewSubItemCollection subItems = item.SubItems;
            for (int i = 1; i < subItems.Count; i++)
            {
                ListViewItem.ListViewSubItem subItem = subItems[i];
                bool emphasized = validationInfo[i-1].Emphasized;
                if (subItem.Font.Bold != emphasized)
                {
                    subItem.Font = emphasized ? EmphasizedFont : ListViewCtrl.Font;
                }
            }
        }
        #endregion

        #region User Interaction Event methods
        /// <summary>
        /// Reads the current Shift, Control and Alt state at event time and passes it with the
        /// mouse event to MainFrame to complete the input.
        /// </summary>
        private UserInput CreateMouseDetails(MouseEventArgs e)
        {
            return this.MainFrame.CompleteMouseDetails(e, (((Control.ModifierKeys & Keys.Shift) != 0) ? true : false), 
                                                          (((Control.ModifierKeys & Keys.Control) != 0) ? true : false), 
                                                          (((Control.ModifierKeys & Keys.Alt) != 0) ? true : false));
        }

        /// <summary>
        /// Only in combine mode: for each selected row it searches that label's group for a primary
        /// item. The break exits only the inner loop, so with several selected labels the last one
        /// that has a primary wins; it returns null when no primary is found or outside combine
        /// mode.
        /// </summary>
        private EntityListViewItem GetProductionTruss()
        {
            EntityListViewItem productionTruss = null;
            if (CombineTrussMode)
            {
                foreach (EntityListViewItem item in ListViewCtrl.SelectedItems)
                {
                    string label = item.SubItems[ColumnIndexLabel].Text;
                    if (labelLookupTable.ContainsKey(label))
                    {
                        foreach (EntityListViewItem labelItem in (labelLookupTable[label] as TrussLabelGroup).LabelItems)
                        {
                            if (labelItem.IsPrimaryObj)
                            {
                                productionTruss = labelItem;
                                break;
                            }
                        }
                    }
                }
            }
            return productionTruss;
        }

        /// <summary>
        /// The label comes from a selected row with this entity id, and stays empty when that row
        /// is not selected. Indexing a Hashtable with a missing key yields null, which the group
        /// check handles.
        /// </summary>
        private EntityListViewItem GetProductionTruss(Guid selectedGuid)
        {
            EntityListViewItem productionTruss = null;
            string label = GetTrussLabel(selectedGuid);
            if(CombineTrussMode && !label.Equals(String.Empty))
            {
                TrussLabelGroup group = labelLookupTable[label] as TrussLabelGroup;
                if(group != null)
                {
                    foreach(EntityListViewItem labelItem in group.LabelItems)
                    {
                        if(labelItem.IsPrimaryObj)
                        {
                            productionTruss = labelItem;
                            break;
                        }
                    }
                }
            }
            return productionTruss;
        }

        private string GetTrussLabel(Guid selectedGuid)
        {
            string trussLabel = String.Empty;
            foreach (EntityListViewItem item in ListViewCtrl.SelectedItems)
            {
                if (item.EntityID == selectedGuid)
                {
                    trussLabel = item.Label;
                    break;
                }
            }
            return trussLabel;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only a left double-click is handled. The selection is widened to whole label groups, and
        /// in combine mode the group's primary entity is put first, with UseFirstEntityOnly set.
        /// </summary>
        private void ListViewCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            UserInput input; 
            if (e.Button  == MouseButtons.Left && e.Clicks > 1)
            {
                input = CreateMouseDetails(e);
                input.Details |= UserInput.InputDetails.DoubleClick;
                input.LeftButtonDown = true;
                SetSelectedTrusses(ref input);

                if (CombineTrussMode && input.SelectedEntityIDs.Count > 0)
                {
                    EntityListViewItem truss = GetProductionTruss();
                    if (truss != null)
                    {
                        Guid prodTrussGuid = truss.EntityID;
                        input.UseFirstEntityOnly = true;
                        SetSelectedTrusses(prodTrussGuid, ref input);
                    }
                }
                // The double-click input is built here and sent to the job tree.
                input.ViewType = this.MainFrame.JobTree.ViewType;
                this.MainFrame.JobTree.MouseButton(input);
            }
        }

        /// <summary>
        /// A single left or right click sends an up event tagged with the truss sync view type,
        /// using the same primary-first selection as a double-click. A right click on a non-empty
        /// list then runs the job tree's idle UI update while its view type is forced, and opens
        /// the view's command menu at the click point, which is relative to this control.
        /// </summary>
        private void ListViewCtrl_MouseUp(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left ||
                e.Button == MouseButtons.Right) && e.Clicks == 1)
            {
                UserInput input = CreateMouseDetails(e);
                input.ViewType = ViewType.JobTreeTrussSync;
                SetSelectedTrusses(ref input);

                if (CombineTrussMode && input.SelectedEntityIDs.Count > 0)
                {
                    EntityListViewItem truss = GetProductionTruss();
                    if (truss != null)
                    {
                        Guid prodTrussGuid = truss.EntityID;
                        input.UseFirstEntityOnly = true;
                        SetSelectedTrusses(prodTrussGuid, ref input);
                    }
                }
                input.EventDetails = UserInput.InputEvent.UpEvent;
                this.MainFrame.JobTree.MouseButton(input);
            }

            if (e.Button == MouseButtons.Right && e.Clicks == 1 && ListViewCtrl.Items.Count > 0)
            {
                MainFrame.JobTree.ForceJobTreeViewType(true);
                MainFrame.JobTree.OnAppIdleUIUpdate();
                MainFrame.JobTree.ForceJobTreeViewType(false);
                
                Point cursorPosition = new Point(e.X, e.Y);
                this.MainFrame.CommandUI.CreatePopupMenuFromCommands(cursorPosition, this, this.MainFrame.JobTree.GetViewCommands(true));
            }
        }

        /// <summary>
        /// Only navigation keys are handled, and the input is built without mouse details. Each
        /// SetSelectedTrusses call assigns a new list to SelectedEntityIDs, while foreach keeps
        /// enumerating the original list, so the last selected id whose label has a primary decides
        /// which entity comes first.
        /// </summary>
        private void ListViewCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Next ||
                e.KeyCode == Keys.Prior || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
            {
                UserInput input = new UserInput();
                input.ViewType = ViewType.JobTreeTrussSync;
                SetSelectedTrusses(ref input);
                if (CombineTrussMode && input.SelectedEntityIDs.Count > 0)
                {
                    foreach(Guid guid in input.SelectedEntityIDs)
                    {
                        EntityListViewItem truss = GetProductionTruss(guid);
                        if(truss != null)
                        {
                            Guid prodTrussGuid = truss.EntityID;
                            input.UseFirstEntityOnly = true;
                            SetSelectedTrusses(prodTrussGuid, ref input);
                        }
                    }
                }

                input.EventDetails = UserInput.InputEvent.UpEvent;
                this.MainFrame.JobTree.InputEvent(input);
            }
        }

        /// <summary>
        /// Always replaces SelectedEntityIDs. A non-empty primary id goes first, then each selected
        /// row adds all members of its label group in combine mode, or just itself in show-all
        /// mode. Duplicates are kept: a row labelled T1 with group {A, B (primary)} gives [B, A,
        /// B].
        /// </summary>
        private void SetSelectedTrusses(Guid prodTrussId, ref UserInput input)
        {
            input.SelectedEntityIDs = new List<Guid>();
            if (prodTrussId != Guid.Empty)
            {
                input.SelectedEntityIDs.Add(prodTrussId);
            }

            foreach (EntityListViewItem item in ListViewCtrl.SelectedItems)
            {
                if (CombineTrussMode)
                {
                    string label = item.SubItems[ColumnIndexLabel].Text;
                    if (labelLookupTable.ContainsKey(label))
                    {
                        foreach (EntityListViewItem labelItem in (labelLookupTable[label] as TrussLabelGroup).LabelItems)
                        {
                            input.SelectedEntityIDs.Add(labelItem.EntityID);
                        }
                    }
                }
                else
                {
                    input.SelectedEntityIDs.Add(item.EntityID);
                }
            }           
        }

        private void SetSelectedTrusses(ref UserInput input)
        {
            SetSelectedTrusses(Guid.Empty, ref input);
        }

        /// <summary>
        /// The list options are created from the list view on first use; dialog settings are
        /// applied to the view and kept only when the dialog returns OK.
        /// </summary>
        private void ColumnHeader_RightClick(object sender)
        {
            if (options == null)
            {
                options = new EntityListOptions((ListView)ListViewCtrl);
            }
            TrussSyncOptionsDialog dialog = new TrussSyncOptionsDialog(options);
            dialog.ShowInTaskbar = false;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                dialog.ListOptions.ApplySettings((ListView)ListViewCtrl, false);
                options = dialog.ListOptions;
            }
        }
        #endregion

        #region Job Comparison
        /// <summary>
        /// This class is used to combine the job name with the job id to compare jobs.  
        /// The is needed because job name is not unique.
        /// </summary>
        public JobComparisonData JobData
        {
            get { return jobData; }
            set { jobData = value; }
        }

        /// <summary>
        /// Set the Job used by the Truss Sync
        /// </summary>
        /// <param name="job">The new Job.</param>
        /// <returns>True if the job changed.</returns>
        public bool SetJob(Daldaren.ServiceInterfaces.IJobPortal job)
        {
            // Returns true only when the name and id pair differs from the current JobData.
            return SetJob(job, false);
        }

        /// <summary>
        /// A rename keeps the shown list and rekeys its cache entry instead of swapping lists.
        /// </summary>
        public void OnJobNameChanged(Daldaren.ServiceInterfaces.IJobPortal job)
        {
            SetJob(job, true);
        }

        /// <summary>
        /// Drops the closed job's cache entry. If it is the job on screen, the items, selection and
        /// tables are cleared, every toolbar button is disabled and JobData is reset to Empty; the
        /// columns are left in place.
        /// </summary>
        public void OnJobClosed(IJobPortal jobPortal)
        {
            if (jobPortal != null)
            {
                JobComparisonData oldJobData = new JobComparisonData(jobPortal.Name, jobPortal.JobId);

                // the job that is being closed may not have had a truss sync window in the job tree
                if (trussSyncWindows.ContainsKey(oldJobData))
                {
                    trussSyncWindows.Remove(oldJobData);
                }

                if (oldJobData == JobData)
                {
                    ListViewCtrl.Items.Clear();
                    ListViewCtrl.SelectedIndices.Clear();
                    labelLookupTable.Clear();
                    idLookupTable.Clear();
                    foreach (ToolBarButton toolbar in ToolBarControl.Buttons)
                    {
                        toolbar.Enabled = false;
                    }
                    JobData = JobComparisonData.Empty;
                }
            }
        }

        /// <summary>
        /// NewJob runs before JobData is assigned here, so it reads the outgoing job from JobData;
        /// this assignment then overwrites whatever NewJob left there.
        /// </summary>
        private bool SetJob(IJobPortal jobPortal, bool changeNameOnly)
        {
            bool changedJob = false;
            JobComparisonData newJobData = new JobComparisonData(jobPortal.Name, jobPortal.JobId);
            if (newJobData != JobData)
            {
                NewJob(jobPortal, changeNameOnly);
                JobData = newJobData;
                changedJob = true;
            }

            return changedJob;
        }

        /// <summary>
        /// Caches the outgoing list, but only if it has items. A rename moves an existing cache
        /// entry to the new key. A real switch either refills the existing entry or adds a new one
        /// keyed by the outgoing job, then clears the live state and disables the toolbar. For a
        /// real switch, the incoming job's cache entry, if any, is then restored.
        /// </summary>
        private void NewJob(IJobPortal jobPortal, bool changeNameOnly)
        {
            this.SuspendLayout();
            ListViewCtrl.BeginUpdate();

            // if we had a window up, cache off the information
            if (ListViewCtrl.Items.Count > 0)
            {
                JobComparisonData oldJobData = JobData;
                if(changeNameOnly)
                {
                   JobData = new JobComparisonData(jobPortal.Name, jobPortal.JobId);
                }

                if (trussSyncWindows.ContainsKey(oldJobData))
                {
                    TrussSyncInformation information = trussSyncWindows[oldJobData];

                    // if the name changed, the old key is not useful anymore.
                    if (changeNameOnly)
                    {
                        trussSyncWindows.Remove(oldJobData);
                        information.CachedJobData = JobData;
                        trussSyncWindows[JobData] = information;
                    }
                    else
                    {
                        information.Clear();
                        information.CachedJobData = oldJobData;
                        // Fresh hashtable copies are taken because the live tables are cleared
                        // right afterwards; the groups and items inside stay shared with the
                        // cache.
                        information.CachedIDLookupTable = new Hashtable(idLookupTable);
                        information.CachedLabelLookupTable = new Hashtable(labelLookupTable);
                        foreach (ListViewItem listViewItem in ListViewCtrl.Items)
                        {
                            information.CachedListItems.Add(listViewItem);
                        }
                        foreach (int selectedIndex in ListViewCtrl.SelectedIndices)
                        {
                            information.CachedSelectedListIndexes.Add(selectedIndex);
                        }
                        foreach (ToolBarButton toolbarButton in ToolBarControl.Buttons)
                        {
                            information.CachedToolbarButtonEnabledStates.Add(toolbarButton.Enabled);
                        }
                    }
                }
                else
                {
                    List<bool> toolbarEnabledStates = new List<bool>();
                    foreach (ToolBarButton toolbarButton in ToolBarControl.Buttons)
                    {
                        toolbarEnabledStates.Add(toolbarButton.Enabled);
                    }
                    TrussSyncInformation information = 
                           new TrussSyncInformation(oldJobData, ListViewCtrl.Items, ListViewCtrl.SelectedIndices, labelLookupTable, idLookupTable, toolbarEnabledStates);
                    trussSyncWindows.Add(oldJobData, information);
                }

                if (!changeNameOnly)
                {
                    ListViewCtrl.Items.Clear();
                    ListViewCtrl.SelectedIndices.Clear();
                    labelLookupTable.Clear();
                    idLookupTable.Clear();
                    foreach (ToolBarButton toolbar in ToolBarControl.Buttons)
                    {
                        toolbar.Enabled = false;
                    }
                }
            }

            if (!changeNameOnly)
            {
                JobComparisonData newJobData = new JobComparisonData(jobPortal.Name, jobPortal.JobId);
                //look if we had a window up and reset all the values
                if (trussSyncWindows.ContainsKey(newJobData))
                {
                    TrussSyncInformation information = trussSyncWindows[newJobData];
                    // The restored tables are new copies, so later updates or clears of the live
                    // tables do not touch the cached tables, though they do change the shared
                    // groups and items.
                    idLookupTable = new Hashtable(information.CachedIDLookupTable);
                    labelLookupTable = new Hashtable(information.CachedLabelLookupTable);
                    JobData = information.CachedJobData;
                    ListViewCtrl.Items.Clear();
                    ListViewCtrl.Items.AddRange(information.CachedListItems.ToArray());
                    foreach (EntityListViewItem item in ListViewCtrl.Items)
                    {
                        // Icons are reapplied because per-subitem images are set through the icon
                        // helper rather than stored in the item list.
                        UpdateItemIcons(item);
                    }
                    ListViewCtrl.SelectedIndices.Clear();
                    // Selections come back by position, which matches because the cached items
                    // were re-added in their cached order.
                    foreach (int index in information.CachedSelectedListIndexes)
                    {
                        ListViewCtrl.SelectedIndices.Add(index);
                    }
                    // Toolbar states are restored by position only when the button count still
                    // matches; otherwise the buttons are left as they are.
                    if (information.CachedToolbarButtonEnabledStates.Count == ToolBarControl.Buttons.Count)
                    {
                        for (int i = 0; i < information.CachedToolbarButtonEnabledStates.Count; i++)
                        {
                            ToolBarControl.Buttons[i].Enabled = information.CachedToolbarButtonEnabledStates[i];
                        }
                    }
                }
                else
                {
                    JobData = new JobComparisonData(jobPortal.Name, jobPortal.JobId);
                }
            }

            ListViewCtrl.EndUpdate();
            this.ResumeLayout();
        }
        #endregion
    }
}
