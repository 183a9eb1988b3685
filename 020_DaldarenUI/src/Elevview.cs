using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.EventArgs;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Configuration;

using Daldaren.Core;
using Daldaren.VisibilitySwitches.SwitchTree;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.DrawingPrimitives.DrawingInfo;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Print;
using Daldaren.UI.Printing;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using Table = Daldaren.Shared.DrawingPrimitives.Table;
using static Daldaren.Utilities.WindowSaver;
using Daldaren.Interfaces;
using System.Drawing.Drawing2D;
using System.Collections.Concurrent;
using Daldaren.Materials;

namespace Daldaren.UI
{
    using Keys = System.Windows.Forms.Keys; // part 303's LormeNix.Configuration.Keys (the ini keys) would make Keys ambiguous here

    /// <summary>
    /// Move Distance properties and methods have been moved to ListView class. 
    /// </summary>
    [Serializable]
    public class Elevview : DrawingView, Utilities.WindowSaver.IRegisterWindow
    {
        #region Members and associated properties
        /// <summary>
        /// This is the tab position passed to the base view unless a subclass supplies its own.
        /// </summary>
        private const int TabOrder = 12;
        private const string viewName = "ElevView";
        private GroupPrimitive elevationDataParent;
        private System.Type previousViewEntityType;
        private bool viewedEntityChanged = false;
        private bool elevationDataUpdated = false;
        private bool selectionUpdated = false;
        private bool containsGraphicPrimitives = false;
        protected bool OverrideDefaultListBehavior = false;
        private VScrollBar vertScroll;
        private HScrollBar horzScroll;

        private System.Type viewedEntityType = null;
        private System.Type ViewedEntityType
        {
            get { return viewedEntityType; }
            set { viewedEntityType = value; }
        }

        // This id is used to keep track of the window state loaded from external file.
        public string RegisterWindowID
        {
            get { return viewName; }
        }
        #endregion

        #region constructors
        public Elevview(MainFrame parent, IViewRouter viewRouter)
            : this(parent, viewRouter, ViewType.Elevation, TabOrder)
        {
        }

        protected Elevview(MainFrame parent, IViewRouter viewRouter, ViewType viewType)
            : this(parent, viewRouter, viewType, TabOrder)
        {
        }

        protected Elevview(MainFrame parent, IViewRouter viewRouter, ViewType viewType, int tabOrder)
            : base(parent, viewRouter, viewType, tabOrder)
        {
            BackColor = SystemColors.Window;
            Name = viewName;
            InitializeScrollBars();
            InitializeControls();
        }
        #endregion

        #region IDispose Members, Properties and methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ViewedEntityType = ViewRouter.ViewedEntity.GetType();
            if (!containsGraphicPrimitives)
            {
                Invalidate();
            }
        }

        #region Controls for GridControl
        /// <summary>
        /// This is the minimum height, in pixels, for the initial details area. It is also the top
        /// margin of the drag clip.
        /// </summary>
        const int splitMoveLimitMin = 50;
        private Panel adjustSplit = new Panel();
        private LormeNixDevExXtraTabControl detailsTabControl;
        List<ElevationData> elevationDataList = new List<ElevationData>();
        Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> tabPageGridControlCache =
            new Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl>();
        private Guid previousViewEntityID = Guid.Empty;
        private ExpandCollapseButton expandCollapseButton;
        /// <summary>
        /// This starts true so that a resize before InitializeControls finishes does nothing.
        /// InitializeControls sets it to false so that the first real resize sizes the tab control.
        /// </summary>
        private bool tabControlSizeInitialized = true;
        private Rectangle origCursorClip = Rectangle.Empty;
        private int originalDetailsTabControlHeight = 100;

        private void InitializeControls()
        {
            adjustSplit.Visible = false;
            adjustSplit.Height = 10;
            adjustSplit.Dock = DockStyle.Bottom;
            adjustSplit.BackColor = SystemColors.ActiveBorder;
            adjustSplit.Cursor = Cursors.HSplit;
            adjustSplit.MouseMove += new MouseEventHandler(AdjustSplit_MouseMove);
            adjustSplit.MouseDown += new MouseEventHandler(AdjustSplit_MouseDown);
            adjustSplit.MouseUp += new MouseEventHandler(AdjustSplit_MouseUp);
            adjustSplit.SizeChanged += new EventHandler(AdjustSplit_SizeChanged);
            adjustSplit.Name = "Splitter";
            Controls.Add(adjustSplit);

            detailsTabControl = new LormeNixDevExXtraTabControl();
            detailsTabControl.Control.Name = "DetailsGridControlContainer";
            detailsTabControl.Control.Dock = DockStyle.Bottom;
            detailsTabControl.Control.Visible = false;
            detailsTabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            detailsTabControl.PaintStyleName = "PropertyView";

            // This is a temp bogus ey here. When we go to real binding it will only be populated
            // and added as needed.
            detailsTabControl.CustomSelectedPageChanged += new LormeNixDevExTabPageChangedEventHandler(DifferentDetailsTabSelected);
            Controls.Add(detailsTabControl.Control);
            // The actual height is set on the first ClientSizeChanged, once the client size is
            // known.
            tabControlSizeInitialized = false;

            // One cached page and grid pair always exists, so the single-table case has a pair
            // ready.
            tabPageGridControlCache.Add(new LormeNixDevExXtraTabPage(), new ElevationDetailsGridControl(this));
            expandCollapseButton = new ExpandCollapseButton(detailsTabControl);
            expandCollapseButton.Visible = true;
            expandCollapseButton.Width = 40;
            expandCollapseButton.Height = 10;
            expandCollapseButton.BackColor = SystemColors.GradientActiveCaption;
            expandCollapseButton.Cursor = Cursors.Arrow;
            expandCollapseButton.MouseDown += new MouseEventHandler(ExpandCollapseButton_MouseDown);
            expandCollapseButton.Name = "ExpandCollapseButton";

            adjustSplit.Controls.Add(expandCollapseButton);
            ClientSizeChanged += new EventHandler(Elevview_ClientSizeChanged);
        }

        // adds the gridcontrol to the TabPage
        // This function is a very odd bit of code. TabPages are not meant for use with controls that can be
        // dynamically created or loaded from file; however, I needed the exact functionality of a TabPage.
        // So, I derived a TabPage and added a test control to it. Then I am able to make my dynamic control, cache it,
        // and then just add and remove the Derived TabPage and my cached control.
        private static void AddTabPageAndGridControlToTabControl(LormeNixDevExXtraTabPage tabPage, Elevview view, Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> tabPageGridControlCache,
            LormeNixDevExXtraTabControl detailsTabControl)
        {
            // The tab page starts at the view width and half the view height. Docking then takes
            // over.
            tabPage.Control.Width = view.ClientSize.Width;
            tabPage.Control.Height = view.ClientSize.Height / 2;
            tabPage.Control.TabIndex = 0;

            detailsTabControl.TabPages.Add(tabPage);
            ElevationDetailsGridControl detailsGridControlHolder = tabPageGridControlCache[tabPage];

            // add the gridcontrol to the basetabPage
            tabPage.Control.Controls.Add(detailsGridControlHolder.Grid.Control);

            // Specific GridControl settings
            detailsGridControlHolder.Grid.Control.Dock = DockStyle.Fill;
            detailsGridControlHolder.Grid.Control.Width = tabPage.Control.ClientSize.Width;
            detailsGridControlHolder.Grid.Control.Height = tabPage.Control.ClientSize.Height / 2;
            // Dock is Fill, so these size and location values are overridden once layout runs.
            detailsGridControlHolder.Grid.Control.Location = new Point(0, detailsGridControlHolder.Grid.Control.Height);
        }

        private void Elevview_ClientSizeChanged(object sender, EventArgs e)
        {
            if (!tabControlSizeInitialized && detailsTabControl != null)
            {
                // This if should only be used the first time. After that calling Refresh prior to returning should be sufficient.
                int width = ClientSize.Width;
                // The first height is one fifth of the client height, but never less than
                // splitMoveLimitMin. For example, a client height of 600 gives 120, and 200 gives
                // 50.
                detailsTabControl.Control.Height = Math.Max(splitMoveLimitMin, ClientSize.Height / 5);
                tabControlSizeInitialized = true;
            }
        }

        private void DifferentDetailsTabSelected(object sender, LormeNixDevExTabPageChangedEventArgs tabPageChangedEventArgs)
        {
            // With a single tab, the selection is never restored here.
            if (detailsTabControl.TabPages.Count > 1)
            {
                elevationDataUpdated = true;
                ElevationData selectedElevationData = GetElevationDataForSelectedTab();
                if (selectedElevationData != null && selectedElevationData.GridControl != null && selectedElevationData.GridControl.Grid.DataSource != null)
                {
                    // Focus and selection are saved before UpdateTableView rebuilds the rows, and
                    // reapplied afterwards inside BeginSelection/EndSelection. The handler is then
                    // called directly so the drawing selection follows the grid.
                    int[] selectedRows = selectedElevationData.GridControl.GridView.GetSelectedRows();
                    int savedRow = selectedElevationData.GridControl.GridView.FocusedRowHandle;
                    UpdateTableView();
                    ElevationDetailsGridControl.AllowEntityManagersToHandleDataChanges(selectedElevationData.GridControl);
                    selectedElevationData.GridControl.GridView.BeginSelection();
                    selectedElevationData.GridControl.GridView.FocusedRowHandle = savedRow;
                    foreach (int selectedRow in selectedRows)
                    {
                        selectedElevationData.GridControl.GridView.SelectRow(selectedRow);
                    }
                    selectedElevationData.GridControl.GridView.EndSelection();
                    selectedElevationData.GridControl.GridView_SelectionChanged(selectedElevationData.GridControl.GridView, new LormeNixDevExSelectionChangedEventArgs());
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cached pages and grids are disposed here because pages that are not on the tab
                // control are not owned by any parent control.
                foreach (KeyValuePair<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> kvp in tabPageGridControlCache)
                {
                    LormeNixDevExXtraTabPage tabPage = kvp.Key;
                    ElevationDetailsGridControl ctrl = kvp.Value;

                    if (tabPage != null && !tabPage.Control.IsDisposed && !tabPage.Control.Disposing)
                    {
                        tabPage.Control.Dispose();
                    }
                    if ((ctrl != null && !ctrl.Grid.Control.IsDisposed && !ctrl.Grid.Control.Disposing))
                    {
                        ctrl.Grid.Control.Dispose();
                    }
                }
                if (detailsTabControl != null && !detailsTabControl.Control.IsDisposed && !detailsTabControl.Control.Disposing)
                {
                    detailsTabControl.Dispose();
                }
                if (adjustSplit != null && !adjustSplit.IsDisposed && !adjustSplit.Disposing)
                {
                    adjustSplit.Dispose();
                }
                if (expandCollapseButton != null && !expandCollapseButton.IsDisposed && !expandCollapseButton.Disposing)
                {
                    expandCollapseButton.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // The details area is shown only while every table is visible.
                SetControlVisibility(ValidTableCollection);
            }
        }

        protected override void UpdateVisibilityMask(Mask msk)
        {
            base.UpdateVisibilityMask(msk);
            SetControlVisibility(ValidTableCollection);
        }

        protected void SetControlVisibility(bool visible)
        {
            if (detailsTabControl != null)
            {
                detailsTabControl.Control.Visible = visible;
            }

            // Show/hide the splitter
            if (!OverrideDefaultListBehavior && adjustSplit != null && containsGraphicPrimitives)
            {
                adjustSplit.Visible = visible;
            }
        }

        private void ExpandCollapseButton_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) > 0)
            {
                // A height of 0 means collapsed. Expanding restores the height saved when the area
                // was collapsed.
                if (detailsTabControl.Control.Height == 0)
                {
                    detailsTabControl.Control.Height = originalDetailsTabControlHeight;
                }
                else
                {
                    originalDetailsTabControlHeight = detailsTabControl.Control.Height;
                    detailsTabControl.Control.Height = 0;
                }
                DoRefresh();
                Refresh();
            }
        }

        private void AdjustSplit_SizeChanged(object sender, EventArgs e)
        {
            // This centres the button on the splitter. For a width of 400 and a button width of
            // 40, it gives 200 - 20 = 180. Integer division has already truncated the value before
            // Math.Round.
            int expandCollapseXLocation = (int)Math.Round((decimal)((adjustSplit.Right - adjustSplit.Left) / 2 - expandCollapseButton.Width / 2), 0);
            expandCollapseButton.Location = new Point(expandCollapseXLocation, expandCollapseButton.Location.Y);
        }

        private void AdjustSplit_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) > 0)
            {
                splitMoveStart = Control.MousePosition;
                Point controlLocation = PointToScreen(new Point(ClientRectangle.X, ClientRectangle.Y));
                Rectangle newCursorClip;
                
                // The cursor is kept within the client area, splitMoveLimitMin below the top and
                // reaching to 100 pixels short of the client height below that.
                newCursorClip
                    = new Rectangle(
                    controlLocation.X,
                    controlLocation.Y + splitMoveLimitMin,
                    ClientSize.Width,
                    ClientSize.Height - 100);

                // The previous clip is stored so that MouseUp can release the cursor.
                origCursorClip = Cursor.Clip;
                Cursor.Clip = newCursorClip;  	// Prevents the split position from being moved outside the set position.
            }
        }

        private void AdjustSplit_MouseUp(object sender, MouseEventArgs e)
        {
            // This fixes not being able to move the cursor outside of the window after using the adjust split.
            Cursor.Clip = origCursorClip;
        }

        Point splitMoveStart;
        private void AdjustSplit_MouseMove(object sender, MouseEventArgs e)
        {
            // if the left mouse button is held down
            if ((e.Button & MouseButtons.Left) > 0)
            {
                // get the height change.
                int adjust = Control.MousePosition.Y - splitMoveStart.Y;
                // set the move start location
                splitMoveStart = Control.MousePosition;

                // if there has been a change in position, then adjust the heights of the 
                // panels and refresh the screen.
                if (adjust != 0)
                {
                    // A collapsed area stays collapsed while dragging. Moving the splitter down by
                    // 10 pixels shrinks the table by 10.
                    if (detailsTabControl.Control.Height != 0)
                    {
                        detailsTabControl.Control.Height
                            += -(adjust);
                    }
                    DoRefresh();
                    Refresh();
                }
            }
        }

        public void RaiseMouseWheelEvent(MouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        #region Icon Handling

        protected override string WindowIconName
        {
            get { return ElevationIconName; }
        }

        // the name of the icon (ie image archive key) used for this view's tab and window
        private string _iconName;

        // default icon name, used if archive name is null
        private const string _defaultIconName = "elevation.elevationView.ico";

        // name of the icon used for this view's tab and window.
        private string ElevationIconName
        {
            get
            {
                // A null name falls back to the default on both read and write.
                if (_iconName == null)
                {
                    _iconName = _defaultIconName;
                }

                return _iconName;
            }
            set
            {
                var n = value == null ? _defaultIconName : value;

                // The icon and tab strip are refreshed only when the name actually changes.
                if (_iconName != n)
                {
                    _iconName = n;

                    Icon = ImageArchiveCustom.GetCommonIcon(WindowIconName);
                    DoesIconNeedRefreshing = true;

                    mainFrame.CommandUI.TabStrip.RefreshTabIcons();
                }
            }
        }

        /// <summary>
        /// Determines whether the icon needs refreshing when the tabs are updated, because
        /// it is no longer computed when it is retrieved.
        /// </summary>
        private bool _doesIconNeedRefreshing;
        internal bool DoesIconNeedRefreshing
        {
            get { return _doesIconNeedRefreshing; }
            set { _doesIconNeedRefreshing = value; }
        }


        #endregion
        protected override void OnClosing(CancelEventArgs e)
        {
            // Pages are removed before saving so that the layouts are written from the cached
            // grids, which this class disposes itself.
            detailsTabControl.TabPages.Clear();
            SaveGridControlLayout();
            base.OnClosing(e);
        }

        private void SaveGridControlLayout()
        {
            foreach (KeyValuePair<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> kvp in tabPageGridControlCache)
            {
                ElevationDetailsGridControl ctrl = kvp.Value;
                // A layout is saved only when there is an entity type to name the file after and
                // the grid has columns.
                if (ctrl.GridLayoutFilePath != null
                    && ctrl.GridView != null
                    && ctrl.GridView.Columns.Count > 0)
                {
                    // Save the layout before disposing the GridControl. You can only use the
                    // built-in the layout options if you have added columns and/or items.
                    ctrl.Grid.MainView.SaveLayoutToXml(ctrl.GridLayoutFilePath);
                }
            }
        }

        private static void ClearAllGridControlsDataSources(Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> tabPageGridControlDictionary)
        {
            // Undefine all the data sources otherwise using two runs we will have a problem with
            // columns continuing to widen. That is they double their actual width.
            foreach (KeyValuePair<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> kvp in tabPageGridControlDictionary)
            {
                // This appears to not actually kill any memory when called. It
                // changes pointers around so that the data will be Garbage
                // Collected. GridControl does not Dispose of any datasources.
                kvp.Value.Grid.DataSource = null;
            }
        }
        #endregion GridControl

        #region Left click handling

        public override bool MouseButton(UserInput info)
        {
            if (info.LeftButtonDown || info.RightButtonDown)
            {
                ClearGridControlEditing();
            }
            return base.MouseButton(info);
        }

        private void ClearGridControlEditing()
        {
            ElevationData selectedElevationData = GetElevationDataForSelectedTab();
            // This assumes the selected entry always has a grid control; ElevationData's
            // constructor rejects null.
            if (selectedElevationData != null && selectedElevationData.GridControl.GridView.IsEditing)
            {
                // The reason for moving focus into the first row is so that the editor loses focus
                // and then the cell edit is abandoned
                selectedElevationData.GridControl.FocusFirstRow();
            }
        }
        #endregion

        public override void OnCurrentViewedEntityChanged(ViewChangedEventArgs args)
        {
            DisplayTitlebar();
            UpdateRibbonTitle();
        }

        public override void SwitchesUpdated(VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, TriStateSwitchTreeNode rootObject, TriStateSwitchTreeNode nodeUpdated)
        {
            base.SwitchesUpdated(entityVisibilityNodes, rootObject, nodeUpdated);
            elevationDataUpdated = true;
        }

        protected override bool IncludeVisibleObjectsInWorldBounds
        {
            get
            {
                // Because the scaling for this view is based on the
                // overall buffer, all visible primitives must
                // be drawn and included in the calculations.
                return true;
            }
        }

        /// <summary>
        /// Get the current bounds on which to use in overall scaling calculations.
        /// These should take into account the view port size and any items
        /// that are always visible regardless of the world bounds.
        /// </summary>
        /// <returns></returns>
        protected override RectangleF GetDrawingSpace()
        {
            RectangleF returnValue = base.GetDrawingSpace();
            if (containsGraphicPrimitives && detailsTabControl != null && ValidTableCollection)
            {
                // GetDrawingSpace shows up quite a bit, however, it doesn't appear it is called
                // again until after the UpdataTableView function is called. The reason this is
                // important is in order to get the right amount of space above the GridControl,
                // we have to take into considering the ValidTableCollection = true functions will
                // change the visibility of the DetailsGridControl.
                float graphicsHeight = returnValue.Height - adjustSplit.Height - detailsTabControl.Control.Height;
                if (graphicsHeight > 0)
                {
                    returnValue.Height = graphicsHeight;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// this function is called to get the the rectangle in seen drawn to
        /// in the view port.
        /// </summary>
        /// <returns></returns>
        public override Rectangle GetClientRectangle()
        {
            Rectangle returnValue = base.GetClientRectangle();

            if (ValidTableCollection)
            {
                // This is called directly from the [action]ZoomToRectangle functions which are being
                // called directly from the [click action]s. So when clicking to view the gridControl only
                // view, the click only function is called and then the zoom function. Therefore we need
                // to ensure that in all cases we are using the correct valid view port rectangle.
                int returnValueHeight = returnValue.Height;
                // Unlike GetDrawingSpace, this subtraction is not clamped and can produce a
                // negative height.
                returnValue.Height = returnValueHeight - adjustSplit.Height - detailsTabControl.Control.Height;
            }
            return returnValue;
        }

        public override void OnAppIdleBufferUpdate()
        {
            base.OnAppIdleBufferUpdate();
            if (elevationDataUpdated)
            {
                // When the viewed entity changes, the data sources are dropped so the grids are
                // rebuilt with the new columns instead of reusing the old table.
                if (viewedEntityChanged)
                {
                    ClearAllGridControlsDataSources(tabPageGridControlCache);
                }
                UpdateTableView();
                viewedEntityChanged = false;
            }
        }

        protected override bool UpdateBuffer()
        {
            if (ViewRouter == null)
            {
                return true;
            }

            bool forceRezoom = false;
            Guid currentViewedEntity = ViewRouter.ViewedEntityID;
            // Read the type on every update because the viewed entity can be replaced by one of
            // another type.
            if (ViewRouter.ViewedEntity.GetType() != ViewedEntityType)
            {
                ViewedEntityType = ViewRouter.ViewedEntity.GetType();
            }
            DisplayTitlebar();
            if (previousViewEntityID != currentViewedEntity)
            {
                forceRezoom = true;
                // The first entity after an empty ID does not count as a change, so grids are not
                // cleared on first load.
                if (previousViewEntityID != Guid.Empty)
                {
                    viewedEntityChanged = true;
                }
                previousViewEntityID = currentViewedEntity;
                ClearDrawingBuffer();
                Invalidate(true);
            }

            if (previousViewEntityType != ViewedEntityType)
            {
                previousViewEntityType = ViewedEntityType;
                forceRezoom = true;
            }

            bool updateResult = base.UpdateBuffer();
            // We want to do this every time as well. Otherwise, if something changes without the
            // buffer currently being updated, we won't see the correct information
            if (updateResult)
            {
                // These flags are reset every time the buffer is rebuilt.
                // UpdateBasedOnNewDrawingPrimitives sets containsGraphicPrimitives again if it
                // finds any non-table primitive.
                containsGraphicPrimitives = false;
                elevationDataUpdated = true;
                selectionUpdated = true;

                if (DrawingBuffer.Any())
                {
                    GroupPrimitive grpPrim = DrawingBuffer.FirstGroup;
                    if (grpPrim != null)
                    {
                        ElevationIconName = grpPrim.IconImageName;
                    }
                }
                List<Table> tableCollection = UpdateBasedOnNewDrawingPrimitives(DrawingBuffer, this);

                int validTableCount = 0;
                foreach (Table table in tableCollection)
                {
                    if (table.IsValidTable(containsGraphicPrimitives))
                    {
                        validTableCount++;
                    }
                }

                // Tabs are rebuilt only when the number of valid tables changes. Otherwise the
                // existing pages are paired with the new tables in order.
                if (validTableCount != elevationDataList.Count)
                {
                    UpdateForDifferentTableCount(tableCollection, elevationDataList, detailsTabControl, this, tabPageGridControlCache);
                }

                SetupElevationData(tableCollection, tabPageGridControlCache, elevationDataList);

                VerifyAndRemoveInvalidTables(this, elevationDataList);

                if (forceRezoom)
                {
                    ScaleForBestFit();
                }
            }

            // This runs even when the buffer was not updated, so the row masks stay part of the
            // buffer's mask.
            SetTableRowVisibilityMasks();
            return updateResult;
        }

        private static List<Table> UpdateBasedOnNewDrawingPrimitives(DrawingBuffer drawingBuffer, Elevview view)
        {
            List<Table> tableCollection = new List<Table>();
            // Only the first group that contains a table is used. Non-table primitives in groups
            // scanned before it still mark the view as having graphics.
            foreach (GroupPrimitive grpPrim in drawingBuffer)
            {
                bool foundTable = false;
                foreach (Primitive primitive in grpPrim.Primitives)
                {
                    Table nextTable = primitive as Table;
                    if (nextTable != null)
                    {
                        // Tables are hidden from the drawing because the grids show them.
                        // SaveImageToStream turns the active one back on for export.
                        nextTable.ShouldDrawTable = false;
                        tableCollection.Add(nextTable);
                        view.elevationDataParent = grpPrim;
                        foundTable = true;
                    }
                    else
                    {
                        view.containsGraphicPrimitives = true;
                    }
                }
                if (foundTable)
                {
                    break;
                }
            }
            // The order is reversed so that tabs follow the reverse of the primitive order.
            tableCollection.Reverse();
            return tableCollection;
        }

        private static void UpdateForDifferentTableCount(List<Table> tableCollection,
                                                                List<ElevationData> elevationDataList,
                                                               LormeNixDevExXtraTabControl detailsTabControl,
                                                               Elevview view,
                                                               Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> tabPageGridControlCache)
        {
            // if the tableCollection has more tables than the elevationDataList (collection of displayed tables)
            // then the user is adding a table and needs to see what they added. So, we'll set the height
            // to view at least the top of the grid control
            if (elevationDataList.Count != 0 && tableCollection.Count > elevationDataList.Count && detailsTabControl.Control.Height == 0)
            {
                detailsTabControl.Control.Height = view.originalDetailsTabControlHeight;
            }

            detailsTabControl.TabPages.Clear();
            detailsTabControl.ShowTabHeader = LormeNixDevExDefaultBoolean.True;
            // With a single table, the tab header is hidden.
            if (tableCollection.Count == 1)
            {
                detailsTabControl.ShowTabHeader = LormeNixDevExDefaultBoolean.False;
            }

            // Undefine all the data sources otherwise using two runs we will have a problem with
            // columns continuing to widen. That is they double their actual width.
            ClearAllGridControlsDataSources(tabPageGridControlCache);

            // fills the needed tabPages, so there is one for each tableCollection
            if (tabPageGridControlCache.Count < tableCollection.Count)
            {
                // The cache only grows. Spare pairs are kept for later and are simply not added as
                // tabs.
                int numberToAdd = tableCollection.Count - tabPageGridControlCache.Count;
                for (int i = 0; i < numberToAdd; i++)
                {
                    tabPageGridControlCache.Add(new LormeNixDevExXtraTabPage(), new ElevationDetailsGridControl(view));
                }
            }

            // get the keys (the different tab pages) and place into an array
            LormeNixDevExXtraTabPage[] newTabControlKeys = new LormeNixDevExXtraTabPage[tabPageGridControlCache.Keys.Count];
            // This relies on the dictionary's key order matching the order of its values.
            // SetupElevationData reads both in that order to pair tables with pages and grids.
            tabPageGridControlCache.Keys.CopyTo(newTabControlKeys, 0);

            // add the needed amount of tabPages for the current tableCollection
            int counter = 0;
            foreach (Table table in tableCollection)
            {
                AddTabPageAndGridControlToTabControl(newTabControlKeys[counter], view, tabPageGridControlCache, detailsTabControl);
                counter++;
            }

            view.elevationDataUpdated = true;
        }

        private static void SetupElevationData(List<Table> tableCollection,
                                                Dictionary<LormeNixDevExXtraTabPage, ElevationDetailsGridControl> tabPageGridControlCache,
                                                List<ElevationData> elevationDataList)
        {
            List<Table> previousTableCollection = new List<Table>(elevationDataList.Select(elevationData => elevationData.Table));
            elevationDataList.Clear();
            // get keys and valus and put in corresponding arrays
            ElevationDetailsGridControl[] newGridControlKeys = new ElevationDetailsGridControl[tabPageGridControlCache.Values.Count];
            tabPageGridControlCache.Values.CopyTo(newGridControlKeys, 0);
            LormeNixDevExXtraTabPage[] newTabPageKeys = new LormeNixDevExXtraTabPage[tabPageGridControlCache.Keys.Count];
            tabPageGridControlCache.Keys.CopyTo(newTabPageKeys, 0);

            // The key is what gets used to find the value, so in the end we are pairing up different tabPages and gridControls
            // From it we create ElevationData. It is kind of confusing, but the pairing happened a few lines above with
            // AddTabPageAndGridControlToTabControl(newTabControlKeys[counter], view, tabPageGridControlCache); in UpdateForDifferentTableCount
            int counter = 0;
            foreach (Table table in tableCollection)
            {
                bool differentRowColumnCount = true;
                if (counter < previousTableCollection.Count)
                {
                    Table previousTable = previousTableCollection[counter];

                    // A grid is reused only when its previous table at the same position had the
                    // same number of headers. Otherwise its data source is dropped to force a
                    // rebuild.
                    if (table.Headers.Count == previousTable.Headers.Count)
                    {
                        differentRowColumnCount = false;
                    }
                }
                if (differentRowColumnCount)
                {
                    // this will make sure that grid data is updated for the given column setup
                    newGridControlKeys[counter].Grid.DataSource = null;
                }

                elevationDataList.Add(new ElevationData(table, newTabPageKeys[counter], newGridControlKeys[counter]));
                counter++;
            }
        }

        private static void VerifyAndRemoveInvalidTables(Elevview view, 
                                                            List<ElevationData> elevationDataList)
        {
            // check for valid data
            if (elevationDataList.Count() > 0)
            {
                List<ElevationData> elevationDataTablesNeedingRemoval = new List<ElevationData>();
                foreach (ElevationData elevationData in elevationDataList)
                {
                    // A table without columns is always removed. A table without rows is removed
                    // only when there are also graphics to show instead.
                    if (elevationData.Table.ColumnCount == 0
                        || (elevationData.Table.Rows.Count == 0 && view.containsGraphicPrimitives))
                    {
                        elevationDataTablesNeedingRemoval.Add(elevationData);
                    }

                }
                foreach (ElevationData elevationData in elevationDataTablesNeedingRemoval)
                {
                    elevationDataList.Remove(elevationData);
                }
                // if there isn't any valid data then there is no reason to demarcate graphics from table(s).
                if (elevationDataList.Count == 0)
                {
                    view.elevationDataParent = null;
                }
            }
        }

        // needs to take into account different table masks
        // adds this mask to the correct mask if it differs
        private void SetTableRowVisibilityMasks()
        {
            if (elevationDataList.Count != 0)
            {
                Mask tableMask = Mask.None;
                foreach (ElevationData elevationData in elevationDataList)
                {
                    for (int index = 0; index < elevationData.Table.Rows.Count; index++)
                    {
                        tableMask |= elevationData.Table.Rows[index].VisibilityMask;
                    }
                }
                if (tableMask != Mask.None)
                {
                    // The masks of the table rows are added to the buffer mask so that switching
                    // them changes visibility.
                    MaskOfAllPrimitivesInBuffer |= tableMask;
                }
            }
        }

        public override bool SaveImageToStream(Stream stream, ImageFormat frmt, ImageSize size)
        {
            bool result = false;

            if (DrawingBuffer != null)
            {
                if (elevationDataList.Count != 0)
                {
                    Table activeTable = GetActiveTable();
                    if (activeTable != null)
                    {
                        // The table is drawn into the image only while it is in the buffer. It is
                        // hidden again afterwards so the screen shows the grid alone.
                        if (elevationDataParent != null)
                        {
                            activeTable.ShouldDrawTable = true;
                        }
                        result = base.SaveImageToStream(stream, frmt, size);
                        if (elevationDataParent != null)
                        {
                            activeTable.ShouldDrawTable = false;
                        }
                    }
                }
                else
                {
                    // no elevation data so we can assume there is no table that needs displaying.
                    result = base.SaveImageToStream(stream, frmt, size);
                }
            }
            return result;
        }

        private Table GetActiveTable()
        {
            ElevationData selectedTabsElvData = GetElevationDataForSelectedTab();
            return selectedTabsElvData == null ? null : selectedTabsElvData.Table;
        }

        private ElevationDetailsGridControl GetActiveGridControl()
        {
            ElevationData selectedTabsElvData = GetElevationDataForSelectedTab();
            return selectedTabsElvData == null ? null : selectedTabsElvData.GridControl;
        }
        
        private ElevationData GetElevationDataForSelectedTab()
        {
            LormeNixDevExXtraTabPage selectedTabPage = detailsTabControl.SelectedTabPage;

            foreach (ElevationData elevationData in elevationDataList)
            {
                if (elevationData.TabPage == selectedTabPage)
                {
                    // Data is built the first time a tab is selected, so a page is never shown
                    // empty.
                    if (elevationData.GridControl.Grid.DataSource == null)
                    {
                        elevationData.UpdateTableView(VisibilitySwitchData, viewedEntityChanged);
                    }

                    return elevationData;
                }
            }
            return null;
        }

        protected override void DrawBuffer(Graphics grfx)
        {
            base.DrawBuffer(grfx);

            //the Tables are drawn by the gridControl now.
        }

        private bool ValidTableCollection
        {
            get
            {
                bool validTableCollection = true;
                // An empty list counts as invalid, which hides the details area.
                if (elevationDataList.Count != 0)
                {
                    foreach (ElevationData elevationData in elevationDataList)
                    {
                        if (!ViewVisibilityChecker.IsVisible(elevationData.Table, VisibilityModifiers.None))
                        {
                            validTableCollection = false;
                            break;
                        }
                    }
                }
                else
                {
                    validTableCollection = false;
                }
                return validTableCollection;
            }
        }

        private void UpdateTableView()
        {
            if (elevationDataList.Count == 0)
            {
                return;
            }
            
            bool tabControlVisibilityBeforeUpdate = detailsTabControl.Control.Visible;

            bool tabControlVisibilty = ValidTableCollection;

            // either property changed or the table got turned off
            if (elevationDataUpdated & tabControlVisibilty)
            {
                // this assumes that if table visibility changes then tabCollection will still be valid
                // Only update the Visibility of the controls if entityview is not selected
                // On entity view Elevation view is showing as un-drawn(empty screen) black screen...(#35512)
                if (!containsGraphicPrimitives)
                {
                    if (!OverrideDefaultListBehavior)
                    {
                        detailsTabControl.Control.Dock = DockStyle.Fill;
                        adjustSplit.Visible = false;
                        EnableScrolling(false);
                    }
                }
                else
                {
                    detailsTabControl.Control.Dock = DockStyle.Bottom;
                    EnableScrolling(true);
                }
                ElevationData selectionChangedElevationData = null;
                if (selectionUpdated)
                {
                    selectionUpdated = false;
                    foreach (ElevationData elevationData in elevationDataList)
                    {
                        // The first table flagged as selected in the drawing becomes the active
                        // tab. Its flag is cleared so it is used only once.
                        if (elevationData.Table.Selected)
                        {
                            elevationData.Table.Selected = false;
                            selectionChangedElevationData = elevationData;
                            break;
                        }
                    }
                }

                if (selectionChangedElevationData != null)
                {
                    selectionChangedElevationData.UpdateTableView(VisibilitySwitchData, viewedEntityChanged);
                    detailsTabControl.SelectedTabPage = selectionChangedElevationData.TabPage;
                }
                else
                {
                    ElevationData selectedTabData = GetElevationDataForSelectedTab();
                    if (selectedTabData != null)
                    {
                        selectedTabData.UpdateTableView(VisibilitySwitchData, viewedEntityChanged);
                    }
                }
                elevationDataUpdated = false;

                // A refresh is needed only if the details area's visibility changed during the
                // update.
                if (tabControlVisibilityBeforeUpdate != detailsTabControl.Control.Visible)
                {
                    DoRefresh();
                }
            }
        }

        private void EnableScrolling(bool enabled)
        {
            // The scroll bars are found once among the child controls. After that they are added
            // and removed by reference.
            if (vertScroll == null || horzScroll == null)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    if (this.Controls[i] is VScrollBar)
                    {
                        vertScroll = (VScrollBar)this.Controls[i];
                    }
                    else if (this.Controls[i] is HScrollBar)
                    {
                        horzScroll = (HScrollBar)this.Controls[i];
                    }
                }
            }
            if (vertScroll != null && horzScroll != null)
            {
                if (!enabled)
                {
                    this.Controls.Remove(vertScroll);
                    this.Controls.Remove(horzScroll);
                    return;
                }

                // If scroll bars are not currently in this.Controls, add them
                if (!this.Controls.Contains(vertScroll) && !this.Controls.Contains(horzScroll))
                {
                    this.Controls.Add(vertScroll);
                    this.Controls.Add(horzScroll);
                }
            }
        }

        #region encapsulated class ElevationData
        /// <summary>
        /// This class is used to store each Table and the widgets used to display and edit that instance of Table.
        /// It was created make differing amounts of tables easer to manage without having to operate on tables 
        /// one, two or thee at a time.
        /// </summary>
        private class ElevationData
        {
            #region Members and Associated Properties
            private Table table;
            public Table Table
            {
                get { return table; }
            }

            private LormeNixDevExXtraTabPage tabPage;
            public LormeNixDevExXtraTabPage TabPage
            {
                get { return tabPage; }
            }

            private ElevationDetailsGridControl gridControl;
            public ElevationDetailsGridControl GridControl
            {
                get { return gridControl; }
            }
            #endregion

            #region Constructors

            /// <summary>
            /// No Default Constructor as these are all needed and initialized to something of value.
            /// </summary>
            /// <param name="table"></param>
            /// <param name="tabPage"></param>
            /// <param name="gridControl"></param>
            public ElevationData(Table table, LormeNixDevExXtraTabPage tabPage, ElevationDetailsGridControl gridControl)
            {
                if (table == null)
                {
                    throw new ArgumentNullException("table");
                }
                else if (tabPage == null)
                {
                    throw new ArgumentNullException("tabPage");
                }
                else if(gridControl == null)
                {
                    throw new ArgumentNullException("gridControl");
                }

                this.table = table;
                this.tabPage = tabPage;
                this.gridControl = gridControl;

                // This should probably be decided by the caller as it is not the responsibility
                // of the class, but in this instance I am going to ignore this.
                UpdateControls();
            }
            #endregion
            public void UpdateTableView(SwitchTreeData visibilitySwitchData, bool viewedEntityChanged)
            {
                gridControl.UpdateTableView(Table, visibilitySwitchData, viewedEntityChanged);
            }
            #region UpdateControls
            // This is function is fairly simple; however, I am expecting this function to get more complicated
            // as more direct with the controls becomes neccesary.
            private void UpdateControls()
            {

                if (table.StatusIcon != null)
                {
                    // A copy of the status icon is made for the tab image.
                    var oldImage = tabPage.Image;
                    tabPage.Image = new Bitmap(table.StatusIcon);
                    (oldImage as IDisposable)?.Dispose();
                }

                tabPage.Text = table.Name;
            }
            #endregion
        }
        #endregion encapsulated class ElevationData
        #region Encapsulated class ExpandCollapseButton
        private class ExpandCollapseButton : Button
        {
            #region Member and associated properties
            private LormeNixDevExXtraTabControl detailsTabControl;
            private LormeNixDevExXtraTabControl DetailsTabControl
            {
                get { return detailsTabControl; }
                set { detailsTabControl = value; }
            }
            #endregion

            #region Constructor
            public ExpandCollapseButton(LormeNixDevExXtraTabControl detailsTabControl)
            {
                if(detailsTabControl == null)
                {
                    throw new ArgumentNullException("detailsTabControl");
                }
                this.detailsTabControl = detailsTabControl;
            }
            #endregion Constructor

            protected override void OnPaint(PaintEventArgs paintEventArgs)
            {
                base.OnPaint(paintEventArgs);

                // The arrow base is a fifth of the button width, centred. For a width of 40 and a
                // height of 10, the base is 8 pixels wide and the points are 2 pixels from top and
                // bottom.
                int arrowIntrusion = this.Width / 5;
                int arrowHorzBaseDist = (this.Width - arrowIntrusion) / 2;
                int arrowVertBaseDist = this.Height - 8;

                GraphicsState state = paintEventArgs.Graphics.Save();

                // When the area is collapsed, the arrow is flipped vertically so it points the
                // other way.
                if (detailsTabControl.Control.Height == 0)
                {
                    paintEventArgs.Graphics.ScaleTransform(1, -1);
                    paintEventArgs.Graphics.TranslateTransform(0, -paintEventArgs.ClipRectangle.Height);
                }

                Point[] arrowPoints = new Point[3];
                arrowPoints[0] = new Point(
                    paintEventArgs.ClipRectangle.Right - arrowHorzBaseDist,
                    paintEventArgs.ClipRectangle.Top + arrowVertBaseDist);
                arrowPoints[1] = new Point(
                    paintEventArgs.ClipRectangle.Right - arrowHorzBaseDist - arrowIntrusion,
                    paintEventArgs.ClipRectangle.Top + arrowVertBaseDist);
                arrowPoints[2] = new Point(
                    paintEventArgs.ClipRectangle.Right - arrowHorzBaseDist - (arrowIntrusion / 2),
                    paintEventArgs.ClipRectangle.Bottom - arrowVertBaseDist);

                paintEventArgs.Graphics.FillPolygon(System.Drawing.SystemBrushes.ControlDarkDark, arrowPoints);

                paintEventArgs.Graphics.Restore(state);
            }
        }
        #endregion Class ExpandCollapseButton
        #endregion GridControl Members and Properties

        #region Methods used to write to different formats

        public override bool IsValidDockableView { get { return true; } }

        #endregion

        #region ElevationDetailsGridControl inner classes and functions

        /// <summary>
        /// This class is simply created to make it possible to associate a GridControl Data source to some other
        /// Object. It was created due to the lack of confidence that we would continue using GridControl, becuase
        /// of accessibility issues.
        /// </summary>
        internal class ElevationDetailsGridControl
        {
            #region Members and associated properties
            private Elevview parentForm;
            private LormeNixDevExGridControl grid;
            internal LormeNixDevExGridControl Grid
            {
                get { return grid; }
            }

            private LormeNixDevExGridView gridView;
            internal LormeNixDevExGridView GridView
            {
                get { return gridView; }
            }

            private TableCellEditor changedEditor;
            public TableCellEditor ChangedEditor
            {
                get { return changedEditor; }
            }

            private Dictionary<int, LormeNixDevExComboBoxEdit> editorLookup;
            private bool isRestoringSettings;
            private bool gridSelection;
            #endregion Members and associated properties

            public ElevationDetailsGridControl(Elevview parent)
            {
                this.grid = new LormeNixDevExGridControl();
                this.gridView = new LormeNixDevExGridView();
                this.parentForm = parent;

                // Force Controls to Spring into existance!
                this.grid.ForceInitialize();

                // GridControl Settings
                grid.Control.Dock = DockStyle.Fill;
                grid.MainView = gridView;
                grid.Control.Name = "gridControl";
                // The view is also registered in the view collection, so it can be used as
                // MainView and for layout save and restore.
                grid.ViewCollection.AddBaseViewtoWrappedViewCollection(gridView);

                this.gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
                this.gridView.Appearance.HeaderPanel.TextOptions.WordWrap = LormeNixDevExWordWrap.Wrap;
                this.gridView.GridControl = this.grid;
                this.gridView.Name = "gridView";
                // Row positions are not updated immediately and the focused row is kept, so
                // refreshes from the drawing do not jump the user's place.
                this.gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
                // The grid starts read-only. UpdateSettingsForColumnHeaderSettings makes it
                // editable only for header-less tables.
                this.gridView.OptionsBehavior.Editable = false;
                this.gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
                this.gridView.OptionsDetail.EnableMasterViewMode = false;
                this.gridView.OptionsFilter.AllowFilterEditor = true;
                this.gridView.OptionsFilter.AllowMRUFilterList = true;
                this.gridView.OptionsFilter.AllowColumnMRUFilterList = true;
                this.gridView.OptionsFilter.UseNewCustomFilterDialog = true;
                this.gridView.OptionsNavigation.AutoFocusNewRow = true;
                this.gridView.OptionsNavigation.AutoMoveRowFocus = true;
                this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
                this.gridView.OptionsSelection.EnableAppearanceFocusedRow = true;
                this.gridView.OptionsSelection.MultiSelect = true;
                this.gridView.OptionsSelection.MultiSelectMode = LormeNixDevExGridMultiSelectMode.RowSelect;
                this.gridView.OptionsView.ColumnAutoWidth = false;
                this.gridView.OptionsView.ShowAutoFilterRow = true;
                this.gridView.OptionsView.AllowHtmlDrawGroups = true;

                // Events
                this.gridView.CustomDrawGroupRow += GridView_CustomDrawGroupRow;
                this.gridView.CustomSelectionChanged += GridView_SelectionChanged;
                this.gridView.CustomMouseDown += GridView_MouseDown;
                this.gridView.CustomMouseUp += GridView_MouseUp;
                this.gridView.CustomMouseMove += GridView_MouseMove;
                this.gridView.CustomMouseWheel += GridView_MouseWheel;
                this.gridView.CustomRowStyle += GridView_RowStyle;
                this.gridView.CustomColumnSort += GridView_CustomColumnSort;
                this.gridView.CustomColumnFilterChanged += GridView_ColumnFilterChanged;
            }
            internal string GridLayoutFilePath
            {
                get
                {
                    string programFilesPath = ConfigLibrary.GetCurrentConfigurationData("Programs");
                    string gridViewPath = null;
                    if (parentForm.ViewedEntityType != null)
                    {
                        // The layout file is named after the viewed entity type plus the grid
                        // name. UpdateTableView sets the grid name to the table name, so each
                        // table type keeps its own layout file.
                        string fileName = parentForm.ViewedEntityType.ToString();
                        if (Grid.Control.Name != null && Grid.Control.Name != string.Empty)
                        {
                            fileName += "." + Grid.Control.Name;
                        }
                        fileName += ".xml";
                        gridViewPath = Path.Combine(programFilesPath, fileName);
                    }
                    return gridViewPath;
                }
            }

            #region Grid View Events
            private void GridView_CustomColumnSort(object sender, LormeNixDevExCustomColumnSortEventArgs e)
            {
                // This uses the BCC intelligent string comparer to help alphanumeric and contains numeric
                // strings sort properly.
                e.Result = IntelligentStringComparer.Compare(e.Value1, e.Value2, StringComparison.CurrentCultureIgnoreCase);
                e.Handled = true;
            }

            internal void GridView_SelectionChanged(object sender, LormeNixDevExSelectionChangedEventArgs selectionChangedEventArgs)
            {
                // This guard is false only while MatchElevationViewSelectionToDataGrid is running.
                if (!handleSelectionChanged)
                {
                    return;
                }
                List<int> selectedRowHandles = new List<int>(gridView.GetSelectedRows());

                // Order of tabs changes and can only select from visible tab    
                if (selectedRowHandles.Count > 0)
                {
                    // The first call, with an empty ID list, clears the drawing selection. The
                    // second call then selects the entities from every selected row.
                    UserInput info;
                    info = new UserInput();
                    info.ViewType = parentForm.ViewType;
                    info.SelectedEntityIDs = new List<Guid>();
                    info.EventDetails = UserInput.InputEvent.UpdateObjectSelectionOnly;
                    parentForm.MouseButton(info);

                    foreach (int selectedRowHandle in selectedRowHandles)
                    {
                        ElevationDetailsDataRow elevationDetailsDataRow = (ElevationDetailsDataRow)gridView.GetDataRow(selectedRowHandle);
                        AddEntityIDsFromRow(info, elevationDetailsDataRow);
                    }
                    if (info.SelectedEntityIDs.Count > 0)
                    {
                        // This flag tells the next UpdateTableView to skip matching the grid to
                        // the drawing, because the selection came from the grid. UpdateTableView
                        // resets the flag.
                        gridSelection = true;
                        parentForm.MouseButton(info);
                    }
                }

                AllowEntityManagersToHandleDataChanges(this);
            }

            private void GridView_CustomDrawGroupRow(object sender, LormeNixDevExRowObjectCustomDrawEventArgs e)
            {
                LormeNixDevExGridGroupRowInfo info = e.Info as LormeNixDevExGridGroupRowInfo;
                DevExpressUtilities.CustomDrawGroupRow(this.GridView, info);
            }

            private void GridView_RowStyle(object sender, LormeNixDevExRowStyleEventArgs rowStyleEventArgs)
            {
                // Negative handles are group and filter rows, which have no data row.
                if (rowStyleEventArgs.RowHandle >= 0)
                {
                    ElevationDetailsDataRow elevationDetailsDataRow = (ElevationDetailsDataRow)gridView.GetDataRow(rowStyleEventArgs.RowHandle);
                    if (elevationDetailsDataRow != null)
                    {
                        rowStyleEventArgs.Appearance.ForeColor = elevationDetailsDataRow.ForeColor;
                        rowStyleEventArgs.Appearance.BackColor = elevationDetailsDataRow.BackColor;
                    }
                }
            }

            protected void GridView_MouseWheel(object sender, MouseEventArgs mouseEventArgs)
            {
                // The mouse position is in the grid's own coordinates but is tested against
                // Bounds, which are in parent coordinates.
                if (Grid.Control.Visible
                    && Grid.Control.Bounds.Contains(new Point(mouseEventArgs.X, mouseEventArgs.Y)))
                {
                    // Do nothing because the mouse is over the GridControl and GridControl handles mouse wheel
                }
                else
                {
                    // The mouse is not over the GridControl so pass the args to the the parent form and handle.
                    parentForm.RaiseMouseWheelEvent(new MouseEventArgs(mouseEventArgs.Button, 0, mouseEventArgs.X, mouseEventArgs.Y, mouseEventArgs.Delta));
                    LormeNixDevExDXMouseEventArgs args = new LormeNixDevExDXMouseEventArgs(mouseEventArgs);
                    args.Handled = true;
                }
            }

            protected void GridView_MouseUp(object sender, MouseEventArgs mouseEventArgs)
            {
                if (DevExpressUtilities.MouseUp(this.GridView, new LormeNixDevExDXMouseEventArgs(mouseEventArgs)))
                {
                    // The user click on the custom draw group UI element. This will toggle the
                    // expanded state.
                    return;
                }

                // left click
                if ((mouseEventArgs.Button & MouseButtons.Left) > 0)
                {
                    RouteMouseUpLeftButtonToView(sender);
                }
                // right click
                else if ((mouseEventArgs.Button & MouseButtons.Right) > 0)
                {
                    CreateEntityContextMenu(sender, mouseEventArgs);
                }
            }

            private void RouteMouseUpLeftButtonToView(object sender)
            {
                LormeNixDevExGridView view = (LormeNixDevExGridView)sender;
                // On mouse move coordinate will changed
                // so any pin selected point are need to changed
                Point clientPoint = Control.MousePosition;
                Point gridViewPoint = view.GridControl.Control.PointToClient(clientPoint);
                UserInput user;
                user = new UserInput();
                user.Point = (PointF)gridViewPoint;
                user.ViewType = parentForm.ViewType;
                user.Details = UserInput.InputDetails.Select | UserInput.InputDetails.ButtonUp;
                parentForm.MouseButton(user);
            }

            private void CreateEntityContextMenu(object sender, MouseEventArgs mouseEventArgs)
            {
                LormeNixDevExGridView view = (LormeNixDevExGridView)sender;
                Guid selectedEntityID = GetSelectedEntityID(view);

                if (selectedEntityID != Guid.Empty)
                {
                    // Allows the commands to correctly get their disabled or enabled
                    // state
                    parentForm.OnAppIdleUIUpdate();

                    parentForm.MainFrm.CommandUI.CreatePopupMenuFromCommands(
                        mouseEventArgs.Location,
                        Grid.Control,
                        parentForm.GetViewCommands(true));
                }
            }

            private Guid GetSelectedEntityID(LormeNixDevExGridView view)
            {
                Guid result = Guid.Empty;
                Point clientPoint = Control.MousePosition;
                Point gridViewPoint = view.GridControl.Control.PointToClient(clientPoint);
                LormeNixDevExGridHitInfo hitInfo = view.CalcHitInfo(gridViewPoint);
                if (hitInfo.InRow || hitInfo.InRowCell)
                {
                    ElevationDetailsDataRow detailsRow = (ElevationDetailsDataRow)gridView.GetDataRow(hitInfo.RowHandle);
                    if (detailsRow != null)
                    {
                        if (detailsRow.AssociatedEntityID != Guid.Empty)
                        {
                            return detailsRow.AssociatedEntityID;
                        }
                        else if (detailsRow.AssociatedEntityIDCollection != null
                                    && detailsRow.AssociatedEntityIDCollection.Count > 0)
                        {
                            // Treat the entity ids as a collection of combined together regions on this line.
                            return detailsRow.AssociatedEntityIDCollection[0];
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Passes left button drags over the grid on to the parent view.
            /// </summary>
            protected void GridView_MouseMove(object sender, MouseEventArgs mouseEventArgs)
            {
                if ((mouseEventArgs.Button & MouseButtons.Left) > 0)
                {
                    // On mouse move coordinate will changed
                    // so any pin selected point are need to changed
                    Point clientPoint = Grid.Control.PointToScreen(new Point(mouseEventArgs.X, mouseEventArgs.Y));
                    Point pt = parentForm.PointToClient(clientPoint);

                    MouseEventArgs args = new MouseEventArgs(mouseEventArgs.Button, mouseEventArgs.Clicks, pt.X, pt.Y, mouseEventArgs.Delta);
                    parentForm.OnMouseMove(args);
                }
            }

            /// <summary>
            /// Left or right button mouse click Event.
            /// </summary>
            private void GridView_MouseDown(object sender, MouseEventArgs mouseEventArgs)
            {
                if (DevExpressUtilities.MouseDown(this.GridView, new LormeNixDevExDXMouseEventArgs(mouseEventArgs)))
                {
                    // The user click on the custom draw group UI element. This will toggle the
                    // expanded state.
                    return;
                }

                // left or right click
                if (mouseEventArgs.Button == MouseButtons.Left || mouseEventArgs.Button == MouseButtons.Right)
                {
                    // move this up before the InRow so that the user can expand and
                    // not cause a change in view on the second expand
                    // also, if you switch the order here then expanding group will take being
                    // closest to the top but not expanding the group which is even worse.
                    parentForm.ChangeActiveView();

                    LormeNixDevExGridView view = (LormeNixDevExGridView)sender;
                    // On mouse move coordinate will changed
                    // so any pin selected point are need to changed
                    Point clientPoint = Control.MousePosition;
                    Point gridViewPoint = view.GridControl.Control.PointToClient(clientPoint);
                    LormeNixDevExGridHitInfo hitInfo = view.CalcHitInfo(gridViewPoint);
                    if (hitInfo.InRow || hitInfo.InRowCell)
                    {
                        ElevationDetailsDataRow detailsRow = (ElevationDetailsDataRow)gridView.GetDataRow(hitInfo.RowHandle);
                        UserInput user;
                        user = new UserInput();
                        if (detailsRow != null)
                        {
                            // A non-null ID collection is enough to enter this branch, even if it
                            // is empty. AddEntityIDsFromRow then adds nothing for that row.
                            if (detailsRow.AssociatedEntityID != Guid.Empty || detailsRow.AssociatedEntityIDCollection != null)
                            {
                                user.Details |= UserInput.InputDetails.Select | UserInput.InputDetails.MouseDown;
                                user.ViewType = parentForm.ViewType;

                                if (mouseEventArgs.Clicks > 1)
                                {
                                    user.Details |= UserInput.InputDetails.DoubleClick;
                                }

                                List<int> selectedRowHandles = new List<int>(gridView.GetSelectedRows());
                                user.SelectedEntityIDs = new List<Guid>();

                                // This if statement help you to create a selection of rows using Ctrl and Shift.
                                if ((ModifierKeys & Keys.Control) > 0 || (ModifierKeys & Keys.Shift) > 0)
                                {
                                    user.Details |= UserInput.InputDetails.ShiftIsDown;
                                    HandleShiftKeySelectionOfRow(user, hitInfo, selectedRowHandles);
                                }
                                else
                                {
                                    AddEntityIDsFromRow(user, detailsRow);
                                }
                                user.Point = (PointF)gridViewPoint;
                                parentForm.MouseButton(user);
                            }
                        }
                    }
                }
            }

            private void HandleShiftKeySelectionOfRow(UserInput userInput, LormeNixDevExGridHitInfo info, List<int> selectedRowHandles)
            {
                // Shift-clicking a row that is already selected resends the whole current
                // selection. Ctrl-click, or Shift on an unselected row, adds no IDs here.
                if(selectedRowHandles.Contains(info.RowHandle)
                    && (ModifierKeys & Keys.Shift) > 0)
                {
                    // Clear UserInput's Selection to start accumulating Selected Ends
                    userInput.SelectedEntityIDs = new List<Guid>();
                    parentForm.MouseButton(userInput);

                    // Select all the rows that were not unselected.
                    foreach (int handle in selectedRowHandles)
                    {
                        ElevationDetailsDataRow row = (ElevationDetailsDataRow)gridView.GetDataRow(handle);
                        AddEntityIDsFromRow(userInput, row);
                    }
                }
            }

            private static void AddEntityIDsFromRow(UserInput userInput, ElevationDetailsDataRow row)
            {
                if (row != null)
                {
                    if (row.AssociatedEntityID != Guid.Empty || row.AssociatedEntityIDCollection != null)
                    {
                        // When a row has both a collection and a single ID, the collection wins
                        // and the single ID is ignored.
                        if (row.AssociatedEntityIDCollection != null && row.AssociatedEntityIDCollection.Count > 0)
                        {
                            foreach (Guid id in row.AssociatedEntityIDCollection)
                            {
                                userInput.SelectedEntityIDs.Add(id);
                            }
                        }
                        // this if hase to be else if if a GuidCollection and an Guid are returned
                        // then the Guid is found and if the collection, not really.
                        else if (row.AssociatedEntityID != Guid.Empty)
                        {
                            userInput.SelectedEntityIDs.Add(row.AssociatedEntityID);
                        }
                    }
                }
            }

            protected void GridView_CustomRowCellEdit(object sender, LormeNixDevExCustomRowCellEditEventArgs e)
            {
                int rowHandle = e.RowHandle;
                int columnHandle = e.Column.ColumnHandle;
                LormeNixDevExComboBoxEdit comboBoxEditor;

                // Editors are keyed by 100 * rowHandle + columnHandle, the same key SetupEditors
                // stores under. Row 2, column 3 gives 203. The key is only unique while a table
                // has fewer than 100 columns; beyond that, row 0 column 103 and row 1 column 3
                // would share key 103.
                if (editorLookup != null && editorLookup.TryGetValue(100 * rowHandle + columnHandle, out comboBoxEditor))
                {
                    e.RepositoryItem.AddToItemAs(comboBoxEditor.Properties);
                    e.RepositoryItem.Name = comboBoxEditor.Name;
                }
            }

            private void comboBoxEditor_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (sender as LormeNixDevExComboBoxEdit != null)
                {
                    LormeNixDevExComboBoxEdit selectedComboBox = sender as LormeNixDevExComboBoxEdit;
                    // All editors that share a name are kept on the same selection.
                    foreach (LormeNixDevExComboBoxEdit combo in editorLookup.Values)
                    {
                        if (combo != selectedComboBox && combo.Name == selectedComboBox.Properties.Name)
                        {
                            combo.SelectedIndex = selectedComboBox.SelectedIndex;
                        }
                    }

                    // changedEditor is set only for the duration of the synchronous call below. It
                    // is then cleared, so later data-change notifications send the filtered table
                    // instead.
                    TableCellEditor newChangedEditor = new TableCellEditor(selectedComboBox.SelectedIndex, null, selectedComboBox.Properties.Name);
                    changedEditor = newChangedEditor;
                    AllowEntityManagersToHandleDataChanges(this);
                    changedEditor = null;
                }
            }

            private void GridView_ColumnFilterChanged(object sender, EventArgs selectionChangedEventArgs)
            {
                if (isRestoringSettings)
                {
                    return;
                }

                AllowEntityManagersToHandleDataChanges(this);
            }
            #endregion Grid View Events

            #region Methods to change the GridControl Data and layout
            public void UpdateTableView(Table table, SwitchTreeData visibilitySwitchData, bool viewedEntityChanged)
            {
                Grid.Control.Name = table.Name;
                UpdateSettingsForColumnHeaderSettings(table, gridView);

                if (Grid.DataSource != null)
                {
                    RepopulateData(table, visibilitySwitchData, this, gridView);
                    if (!gridSelection)
                    {
                        MatchElevationViewSelectionToDataGrid();
                    }
                    else
                    {
                        gridSelection = false;
                    }
                }
                else
                {
                    // isRestoringSettings blocks GridView_ColumnFilterChanged while a saved layout
                    // may be reapplying column filters.
                    isRestoringSettings = true;

                    InitiallyPopulateData(table, visibilitySwitchData);

                    // start restoring the layout from file, but the layout files are should not be saved
                    // or loaded for Generate Details operations
                    string gridViewLayoutFilePath = GridLayoutFilePath;
                    // The saved layout is applied only when the file exists. A missing or
                    // malformed file leaves the freshly built columns in place.
                    if (!Grid.DesignMode && gridViewLayoutFilePath != null && System.IO.File.Exists(GridLayoutFilePath))
                    {
                        // RestoreLayoutFromXml doesn't clean up some column data.
                        try
                        {
                            Grid.MainView.RestoreLayoutFromXml(GridLayoutFilePath);
                        }
                        catch (System.Xml.XmlException)
                        {
                            // NTD - this is a try-catch when restoring from the saved file.
                            // InitialllyPopulateData has happened after this and should
                            // be sufficient.
                        }
                    }
                    
                    // Because we want columns to automatically come into existance if the file somehow
                    // doesn't have the right labels or something we'll focus on column creation for now.
                    // this takes care of most things. The only thing this doesn't do is bring in a
                    // different inflow order for data that had different table orders. This was I can't
                    // make that assumption for our users. I don't have plans to implement this now,
                    // since we're sufficiently switching to using column filters.
                    if (gridView.Columns.Count == 0)
                    {
                        InitiallyPopulateData(table, visibilitySwitchData);
                    }
                    else
                    {
                        SynchroniseColumns(table);
                    }

                    // finish restoring the layout from file
                    isRestoringSettings = false;

                    // A newly built grid for a different entity reports its data once, so the
                    // managers see the new rows.
                    if (viewedEntityChanged)
                    {
                        AllowEntityManagersToHandleDataChanges(this);
                    }
                }
            }

            private void SynchroniseColumns(Table table)
            {
                List<string> columnsGridViewHasButTableDoesNot = new List<string>();

                // Table has what I need so I'll iterate through GridView columns
                // Gotta wait until end to remove column so the .Count doesn't change and I don't have to requery.
                foreach (LormeNixDevExGridColumn gridColumn in gridView.Columns)
                {
                    // Grid columns with no matching table header are collected first and removed
                    // afterwards. Removing them inside the foreach would change the collection
                    // being enumerated.
                    if (!(table.Headers.IndexOf(gridColumn.FieldName) >= 0))
                    {
                        columnsGridViewHasButTableDoesNot.Add(gridColumn.FieldName);
                    }
                }

                foreach (string fieldName in columnsGridViewHasButTableDoesNot)
                {
                    LormeNixDevExGridColumn gridColumn = gridView.Columns.ColumnByFieldName(fieldName);
                    if (gridColumn != null)
                    {
                        gridView.Columns.Remove(gridColumn);
                    }
                }

                // Table has what I need so I'll iterate through Table Headers
                foreach (HeaderItem headerItem in table.Headers)
                {
                    string headerName = headerItem.HeaderName;

                    // right now we'll just reset the header and overwrite it. This may not ideal for future generations.
                    // The thought was to search the column collection by name, and if found don't replace it.
                    // However, there is also the consideration of which order to put the columns and maintaining the layout
                    // This as efficient as it gets.
                    LormeNixDevExGridColumn gridColumn = gridView.Columns.ColumnByFieldName(headerName);

                    //If it has that header then set it.
                    if (gridColumn == null)
                    {
                        // if not then create a new one and set it
                        gridColumn = new LormeNixDevExGridColumn(gridView, headerName, headerName);
                    }
                    else
                    {
                        gridColumn.FieldName = headerName;
                        gridColumn.Caption = headerName;
                    }

                    // Display columns

                    if (gridColumn != null)
                    {
                        gridColumn.FilterMode = LormeNixDevExColumnFilterMode.Value;
                        gridColumn.BestFit();
                    }

                    //Table Primitive only
                    if (gridColumn != null)
                    {
                        gridColumn.OptionsColumn.AllowFocus = headerItem.IsEditable;
                        gridColumn.OptionsColumn.AllowEdit = headerItem.IsEditable;
                        gridColumn.OptionsColumn.ReadOnly = !headerItem.IsEditable;
                    }
                    // This runs once per header, so every column, including ones just created,
                    // ends up with custom sorting.
                    CustomSortByColumn(gridView);
                }
            }
            private static void CustomSortByColumn(LormeNixDevExGridView gridView)
            {
                foreach (LormeNixDevExGridColumn gridColumn in gridView.Columns)
                {
                    gridColumn.SortMode = LormeNixDevExColumnSortMode.Custom;
                }
            }

            private static void UpdateSettingsForColumnHeaderSettings(Table table, LormeNixDevExGridView gridView)
            {
                if (!table.UseColumnHeaders)
                {
                    // using the view as guide to turn on false options
                    gridView.OptionsView.ShowColumnHeaders = false;
                    gridView.OptionsFilter.AllowFilterEditor = false;
                    gridView.OptionsFilter.AllowMRUFilterList = false;
                    gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                    gridView.OptionsFilter.UseNewCustomFilterDialog = false;
                    gridView.OptionsView.ShowAutoFilterRow = false;
                    gridView.OptionsView.ColumnAutoWidth = true;
                    gridView.OptionsView.ShowGroupPanel = false;
                    gridView.OptionsBehavior.Editable = true;
                }
                else
                {
                    gridView.OptionsView.ShowColumnHeaders = true;
                    gridView.OptionsFilter.AllowFilterEditor = true;
                    gridView.OptionsFilter.AllowMRUFilterList = true;
                    gridView.OptionsFilter.AllowColumnMRUFilterList = true;
                    gridView.OptionsFilter.UseNewCustomFilterDialog = true;
                    gridView.OptionsView.ShowAutoFilterRow = true;
                    gridView.OptionsView.ColumnAutoWidth = false;
                    gridView.OptionsView.ShowGroupPanel = true;
                    gridView.OptionsBehavior.Editable = false;
                }
            }

            private static void RepopulateData(Table table, SwitchTreeData visibilitySwitchData, ElevationDetailsGridControl ctrl, LormeNixDevExGridView gridView)
            {
                // This if is required otherwise BeginUpdate helps to avoid nasty flash
                // during refresh of gridview control
                ctrl.Grid.BeginUpdate();
                gridView.BeginSelection();
                gridView.BeginDataUpdate();

                // if there is an existing elevationDataTable on the GridControl then re-use it
                ElevationDetailsDataTable elevationDataTable;
                // This method is only reached when DataSource is non-null. It assumes that
                // DataSource is an ElevationDetailsDataTable.
                elevationDataTable = ctrl.Grid.DataSource as ElevationDetailsDataTable;

                // If the table still exists then we're doing a visibility switch.
                // Repopulate the existing Details Grid control.
                List<TableRow> visibleTableRows = GetVisibleTableRows(table, visibilitySwitchData);
                // Selection, focused row and focused column are recorded by handle before the rows
                // are rebuilt, and restored by handle afterwards. If rows are added or removed,
                // the same handles may point at different rows.
                int[] gridSelectedRows = gridView.GetSelectedRows();
                int topRow = gridView.FocusedRowHandle;
                LormeNixDevExGridColumn focusedColumn = gridView.FocusedColumn;

                // If the number of rows in the data table is different from the orinigal,
                // we need to handle entity changes against the current entity as well as
                // the previous one.
                bool tableRowCountHasChanged = elevationDataTable.Rows.Count != visibleTableRows.Count;

                // clear the row data
                elevationDataTable.Rows.Clear();
                UpdateDataTableRows(elevationDataTable, visibleTableRows);

                // put the scroll bar back where it belongs
                gridView.FocusedRowHandle = topRow;
                gridView.FocusedColumn = focusedColumn;

                foreach (int selectedRow in gridSelectedRows)
                {
                    gridView.SelectRow(selectedRow);
                }

                gridView.EndDataUpdate();
                gridView.EndSelection();
                ctrl.Grid.EndUpdate();

                if (tableRowCountHasChanged)
                {
                    AllowEntityManagersToHandleDataChanges(ctrl);
                }
            }

            private void InitiallyPopulateData(Table table, SwitchTreeData visibilitySwitchData)
            {
                // Freezes the screen so that the user doesn't see the data being shown from top to bottom.
                Grid.BeginUpdate();
                gridView.BeginSelection();

                // create the dataTable to hold all the information.
                ElevationDetailsDataTable elevationDataTable = new ElevationDetailsDataTable(gridView);
                List<TableRow> visibleTableRows = GetVisibleTableRows(table, visibilitySwitchData);
                List<int> imageColumns = new List<int>();
                bool needToSetEditableColumns = false;

                gridView.BeginDataUpdate();
                // Initially create the columns for the dataTable
                if (elevationDataTable.Columns.Count == 0)
                {
                    int headerItemIndex = -1;
                    foreach (HeaderItem headerItem in table.Headers)
                    {
                        string headerName = headerItem.HeaderName;
                        headerItemIndex++;

                        // allow for two at this point the generic allowance of a Bitmap and a TableCellEditor as these
                        // are currently the two types that need a special column type
                        bool readOnly = true;
                        System.Type type = null;
                        System.Type exceptionalType = null;
                        if (table.ExceptionalColumns.TryGetValue(headerItemIndex, out exceptionalType))
                        {
                            if (exceptionalType == typeof(Bitmap))
                            {
                                imageColumns.Add(headerItemIndex);
                                type = exceptionalType;
                            }
                            else if (exceptionalType == typeof(TableCellEditor))
                            {
                                readOnly = false;
                                needToSetEditableColumns = true;
                            }
                        }

                        DataColumn column = new DataColumn();

                        if (type != null)
                        {
                            column.DataType = type;
                        }
                        else if (visibleTableRows.Count > 0)
                        {
                            // If a defined column type was not defined then we'll take the first row as a guess
                            // as to what the type should be.
                            TableRow row = visibleTableRows[0];
                            // Row 0 may have fewer cells than there are headers. Missing cells
                            // fall back to string instead of indexing past the end of the row.
                            if (row.Count - 1 < headerItemIndex)
                            {
                                column.DataType = typeof(string);
                            }
                            else
                            {
                                // The column type is taken from the first visible row, so that
                                // cell must not be null. Later rows must hold values that convert
                                // to the same type.
                                object item = row[headerItemIndex];
                                column.DataType = item.GetType();
                            }
                        }
                        else
                        {
                            // Defaults to a string.
                            column.DataType = typeof(string);
                        }

                        column.ColumnName = headerName;
                        column.Caption = headerName;
                        column.ReadOnly = readOnly;
                        column.Unique = false;
                        elevationDataTable.Columns.Add(column);
                    }
                }
                // Then create the rows, and populate the columns
                UpdateDataTableRows(elevationDataTable, visibleTableRows);
                gridView.EndDataUpdate();

                // The old columns are cleared before the new DataSource is bound.
                // SynchroniseColumns then rebuilds them from the headers.
                gridView.Columns.Clear();
                Grid.DataSource = elevationDataTable;

                SynchroniseColumns(table);

                // If there are columns that would benefit from having custom
                // editors, apply those here.
                if (needToSetEditableColumns)
                {
                    SetupEditors(this, visibleTableRows);
                }

                // setup images in the GridControl
                SetColumnsAsImage(this, imageColumns);
                gridView.ClearSelection();

                gridView.EndSelection();
                Grid.EndUpdate();
            }

            private void SetupEditors(ElevationDetailsGridControl gridControl, List<TableRow> visibleTableRows)
            {
                gridControl.editorLookup = new Dictionary<int,LormeNixDevExComboBoxEdit>();

                // Each call adds another CustomRowCellEdit subscription. Repeated calls on the
                // same grid control therefore run the lookup handler once per subscription.
                gridControl.GridView.CustomRowCellEdit += GridView_CustomRowCellEdit;

                // Both counters start at -1 and are incremented before use, so the first row and
                // the first cell get index 0.
                int rowHandle = -1;
                foreach (TableRow row in visibleTableRows) {
                    rowHandle++;
                    int columnHandle = -1;
                    foreach (object elem in row){
                        columnHandle++;
                        if(elem is TableCellEditor)
                        {
                            TableCellEditor myCombo = elem as TableCellEditor;
                            LormeNixDevExComboBoxEdit comboBoxEditor = new LormeNixDevExComboBoxEdit();
                            LormeNixDevExRepositoryItemComboBox repo = (LormeNixDevExRepositoryItemComboBox)comboBoxEditor.Properties;
                            LormeNixDevExComboBoxItemCollection items = repo.Items;
                            repo.TextEditStyle = LormeNixDevExTextEditStyles.DisableTextEditor;

                            foreach (String item in myCombo.Items)
                            {
                                items.Add(item);
                            }
                            comboBoxEditor.SelectedIndex = myCombo.CurrentSelection;
                            comboBoxEditor.Name = myCombo.Name;

                            // The key must match the one GridView_CustomRowCellEdit looks up: 100
                            // * row + column. For example, the third visible row and the second
                            // column give 100 * 2 + 1 = 201. The row index counts visible rows
                            // only, so the key follows the filtered order, not Table.Rows.
                            gridControl.editorLookup.Add(100 * rowHandle + columnHandle, comboBoxEditor);
                            gridControl.Grid.RepositoryItems.Add(comboBoxEditor.Properties);
                            comboBoxEditor.SelectedIndexChanged += comboBoxEditor_SelectedIndexChanged;
                        }
                    }
                }

            }

            private static void SetColumnsAsImage(ElevationDetailsGridControl gridControl, List<int> imageColumns)
            {
                LormeNixDevExRepositoryItemPictureEdit picture = new LormeNixDevExRepositoryItemPictureEdit();
                gridControl.Grid.RepositoryItems.Add(picture);
                picture.SizeMode = LormeNixDevExPictureSizeMode.Zoom;
                // This is what sets the "" to be shown for a cell.
                picture.NullText = " ";

                foreach (int imageColumnHandle in imageColumns)
                {
                    // Image columns are looked up by their position in the grid. This matches the
                    // header index only while the column order has not changed.
                    LormeNixDevExGridColumn gridColumn = gridControl.GridView.Columns.GetAtPosition(imageColumnHandle);
                    if (gridColumn != null)
                    {
                        // Enables LormeNixDevExRepositoryItemPictureEdit to show in this cell
                        gridColumn.ColumnEdit.AddToItemAs(picture);
                    }
                }
            }


            /// <summary>
            /// Assume that that the dataTable has the same number of columns as visibleTableRows is capable of having
            /// visibleTableRows are TableRows that have all Table cells in the this primative instance inbetween the
            /// table's header descriptions and footer information.
            /// That is if there are two rows, but Tables there are two items in a TableRow collection.
            /// Also visibleTableRows order has not been changed in the Primative Table's RowList. This may be a moot
            /// point, future design decisions may cause changes here in the future.
            /// </summary>
            /// <param name="dataTable"></param>
            /// <param name="visibleTableRows"></param>
            private static void UpdateDataTableRows(ElevationDetailsDataTable dataTable, List<TableRow> visibleTableRows)
            {
                // Because userInput is indirect from the GridControli.e element 1 of Table is not the same
                // as element 1 of data, columns can be order differently as long as the data and headers are
                // moved together; thus, adding the Id through the constructor. Which results in all id's of that
                // row becomeing assigned mot just the one that is seen on the screen.
                for (int i = 0; i < visibleTableRows.Count; i++)
                {
                    TableRow row = visibleTableRows[i];

                    // add the row that includes the ID...
                    ElevationDetailsDataRow newRow;
                    // Row identity is chosen in this order: ID list, then ID with object, then ID
                    // alone, then the object alone, and finally Guid.Empty. GetFilteredDataTable
                    // copies rows in the same order.
                    if (row.IDList != null && row.IDList.Count > 0)
                    {
                        // first convert the collection to a GuidCollection
                        GuidCollection combinedGuid = new GuidCollection();
                        foreach (Guid rowId in row.IDList)
                        {
                            combinedGuid.Add(rowId);
                        }

                        // these clauses can likely become better when more thorough understanding of intended behaviors is understood
                        newRow = dataTable.GetNewRow(combinedGuid);
                    }
                    else if (row.ID != Guid.Empty && row.AssociatedObject != null)
                    {
                        newRow = dataTable.GetNewRow(row.ID, row.AssociatedObject);
                    }
                    else if (row.ID != Guid.Empty)
                    {
                        newRow = dataTable.GetNewRow(row.ID);
                    }
                    else if (row.AssociatedObject != null)
                    {
                        if (row.AssociatedObject is GuidCollection)
                        {
                            newRow = dataTable.GetNewRow((GuidCollection)row.AssociatedObject);
                        }
                        else
                        {
                            newRow = dataTable.GetNewRow((object)row.AssociatedObject);
                        }
                    }
                    else
                    {
                        newRow = dataTable.GetNewRow(Guid.Empty);
                    }
                    // store the items from the current row into the correct dataTable columns...
                    object[] items = new object[row.Count];
                    row.CopyTo(items, 0);
                    newRow.ItemArray = items;

                    // Palette colours take priority over mask colours. A row that has neither
                    // keeps the default (empty) colours.
                    if (row.UsePaletteColors)
                    {
                        newRow.ForeColor = RuntimeDrawingDataManager.GetPaletteColor(row.ColorPaletteID);
                        newRow.BackColor = RuntimeDrawingDataManager.GetPaletteFillColor(row.ColorPaletteID);
                    }
                    else if (row.ColorMask != Mask.None)
                    {
                        newRow.ForeColor = RuntimeDrawingDataManager.GetMaskColor(row.ColorMask);
                        newRow.BackColor = RuntimeDrawingDataManager.GetMaskFillColor(row.ColorMask);
                    }

                    // ...then add it to the dataTable
                    dataTable.Rows.Add(newRow);
                }
            }

            /// <summary>
            /// Gets all the tableRows that are visible according to the view switch mask.
            /// </summary>
            /// <param name="table"></param>
            /// <param name="visibilitySwitchData"></param>
            /// <returns></returns>
            private static List<TableRow> GetVisibleTableRows(Table table, SwitchTreeData visibilitySwitchData)
            {
                List<TableRow> visibleTableRows = new List<TableRow>();

                for (int rowCount = 0; rowCount < table.Rows.Count; rowCount++)
                {
                    if (IsTableRowVisible(table.Rows[rowCount].VisibilityMask, visibilitySwitchData))
                    {
                        visibleTableRows.Add(table.Rows[rowCount]);
                    }
                }

                return visibleTableRows;
            }

            /// <summary>
            /// Set to false while the grid selection is being matched to the drawing, so that
            /// the resulting selection changes are not handled.
            /// </summary>
            private bool handleSelectionChanged = true;

            /// <summary>
            /// Check if the table row is active, based on the switches.
            /// </summary>
            /// <param name="rowMask"></param>
            /// <param name="visibilitySwitchData"></param>
            /// <returns></returns>
            static private bool IsTableRowVisible(Mask rowMask, SwitchTreeData visibilitySwitchData)
            {
                // A row with no mask is always visible. Otherwise the row's mask must contain the
                // bits of the switches' overall mask.
                return rowMask == Mask.None || rowMask.ContainsMaskBits(visibilitySwitchData.OverallMask);
            }

            /// <summary>
            /// Goes through all the associated entity ids in each row and finds the selection
            /// changes. If the added entity ids contains something that was selected or unselected
            /// the grid's row will match the drawing's selection.
            /// </summary>
            internal void MatchElevationViewSelectionToDataGrid()
            {
                ElevationDetailsDataTable elevationDataTable = Grid.DataSource as ElevationDetailsDataTable;

                Grid.BeginUpdate();
                gridView.BeginSelection();

                List<int> selectedRows = new List<int>(gridView.GetSelectedRows());
                List<int> rowsToSelect = new List<int>();
                List<int> rowsToNotUnselect = new List<int>();

                // The loop walks data-table indices and converts each one to a view row handle.
                // The two differ once the grid is sorted or filtered.
                for (int rowIndex = 0; rowIndex < elevationDataTable.Rows.Count; rowIndex++)
                {
                    ElevationDetailsDataRow row = (ElevationDetailsDataRow)elevationDataTable.Rows[rowIndex];
                    int rowHandle = gridView.GetRowHandle(rowIndex);

                    if (row.AssociatedEntityIDCollection != null && row.AssociatedEntityIDCollection.Count > 0)
                    {
                        if (this.IsAnyEntityIDSelected(row.AssociatedEntityIDCollection))
                        {
                            rowsToSelect.Add(rowHandle);
                        }
                    }
                    else if (row.AssociatedEntityID != Guid.Empty)
                    {
                        if (parentForm.ViewRouter.IsEntitySelected(row.AssociatedEntityID))
                        {
                            rowsToSelect.Add(rowHandle);
                        }
                    }
                    else if (gridView.IsRowSelected(rowHandle))
                    {
                        rowsToNotUnselect.Add(rowHandle);
                    }
                }

                // Selection events are suppressed while the grid is aligned with the drawing.
                // Without this, GridView_SelectionChanged would push the same selection back to
                // the drawing and trigger another round trip.
                handleSelectionChanged = false;
                // If no row matches a selected entity, only rows linked to entities are
                // unselected. Rows with no entity link that were already selected stay selected.
                if (rowsToSelect.Count == 0)
                {
                    foreach (int selectedRow in selectedRows)
                    {
                        if (!rowsToNotUnselect.Contains(selectedRow))
                        {
                            gridView.UnselectRow(selectedRow);
                        }
                    }
                }
                else
                {
                    gridView.ClearSelection();
                    foreach (int rowIndex in rowsToSelect)
                    {
                        // GetRowHandle can return the invalid handle for a data-table index that
                        // the view currently hides, for example through a column filter. Such rows
                        // are skipped.
                        if (rowIndex != LormeNixDevExGridControl.InvalidRowHandle)
                        {
                            gridView.SelectRow(rowIndex);
                        }
                    }
                }

                gridView.EndSelection();
                handleSelectionChanged = true;

                Grid.EndUpdate();
            }

            private bool IsAnyEntityIDSelected(GuidCollection entityIDCollection)
            {
                foreach (Guid idx in entityIDCollection)
                {
                    if (idx != Guid.Empty && parentForm.ViewRouter.IsEntitySelected(idx))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Manager entities are defined from within the view router, but require this
            /// class to push the data to them via the AppIdle functionality.
            /// </summary>
            internal static void AllowEntityManagersToHandleDataChanges(ElevationDetailsGridControl gridControl)
            {
                UserInput userInput;
                userInput = new UserInput();
                userInput.ViewType = gridControl.parentForm.ViewType;
                userInput.EventDetails = UserInput.InputEvent.DataGridUpdated;

                // A pending combo-box edit takes priority. Otherwise the whole filtered table is
                // sent.
                if (gridControl.ChangedEditor != null)
                {
                    userInput.CommandModelUpdateInfo = gridControl.ChangedEditor;
                }
                else
                {
                    userInput.CommandModelUpdateInfo = GetFilteredDataTable(gridControl);
                }

                // The data change is always routed to the currently viewed entity, not to the
                // entities linked to the grid rows.
                userInput.SelectedEntityIDs = new List<Guid> { gridControl.parentForm.ViewRouter.ViewedEntityID };
                gridControl.parentForm.ViewRouter.HandleInputEventForViewedEntity(userInput);
            }

            private static ElevationDetailsDataTable GetFilteredDataTable(ElevationDetailsGridControl gridControl)
            {
                ElevationDetailsDataTable elevationDataTable = gridControl.Grid.DataSource as ElevationDetailsDataTable;

                ElevationDetailsDataTable filteredDataTable = new ElevationDetailsDataTable(gridControl.GridView);
                foreach (DataColumn column in elevationDataTable.Columns)
                {
                    DataColumn newColumn = new DataColumn();

                    // To make the use of any column's format
                    newColumn.DataType = typeof(String);

                    newColumn.ColumnName = column.ColumnName;
                    newColumn.Caption = column.ColumnName;
                    newColumn.ReadOnly = false;
                    newColumn.Unique = false;

                    filteredDataTable.Columns.Add(newColumn);
                }

                List<IExposesElevationRowInfo> selectedElevationRowList = new List<IExposesElevationRowInfo>();
                for (int rowIndex = 0; rowIndex < gridControl.GridView.DataRowCount; rowIndex++)
                {
                    ElevationDetailsDataRow unfilteredDataRow = gridControl.GridView.GetDataRow(rowIndex) as ElevationDetailsDataRow;
                    ElevationDetailsDataRow newRow;
                    if (unfilteredDataRow.AssociatedEntityIDCollection != null
                        && unfilteredDataRow.AssociatedEntityIDCollection.Count > 0)
                    {
                        newRow = filteredDataTable.GetNewRow(unfilteredDataRow.AssociatedEntityIDCollection);
                    }
                    else if (unfilteredDataRow.AssociatedEntityID != Guid.Empty && unfilteredDataRow.AssociatedObject != null)
                    {
                        newRow = filteredDataTable.GetNewRow(unfilteredDataRow.AssociatedEntityID, unfilteredDataRow.AssociatedObject);
                    }
                    else if (unfilteredDataRow.AssociatedEntityID != Guid.Empty)
                    {
                        newRow = filteredDataTable.GetNewRow(unfilteredDataRow.AssociatedEntityID);
                    }
                    else if (unfilteredDataRow.AssociatedObject != null)
                    {
                        newRow = filteredDataTable.GetNewRow(unfilteredDataRow.AssociatedObject);
                    }
                    else
                    {
                        newRow = filteredDataTable.GetNewRow(Guid.Empty);
                    }
                    // store the items from the current row into the correct dataTable columns
                    object[] items = new object[unfilteredDataRow.ItemArray.Length];
                    unfilteredDataRow.ItemArray.CopyTo(items, 0);
                    newRow.ItemArray = items;
                    // The filtered copy is built from view order (GetDataRow by visible index). To
                    // check selection, the view index is mapped back to the source table index and
                    // then to a row handle.
                    int filteredRowIndex = elevationDataTable.Rows.IndexOf(unfilteredDataRow);
                    int rowHandle = gridControl.GridView.GetRowHandle(filteredRowIndex);
                    if (gridControl.GridView.IsRowSelected(rowHandle))
                    {
                        selectedElevationRowList.Add(newRow);
                    }
                    filteredDataTable.Rows.Add(newRow);
                }
                // Selected rows are passed through ExtendedProperties under "SelectedRows".
                // IExposesElevationTableInfo.SelectedRows reads that key back, so the name must
                // match in both places.
                filteredDataTable.ExtendedProperties.Add("SelectedRows", selectedElevationRowList);

                return filteredDataTable;
            }

            internal void FocusFirstRow()
            {
                gridView.FocusedRowHandle = 0;
            }
            #endregion Methods to change the GridControl Data and layout

            private class ElevationDetailsDataTable : DataTable, IExposesElevationTableInfo
            {
                private LormeNixDevExGridView gridView;

                internal ElevationDetailsDataTable(LormeNixDevExGridView gridView)
                {
                    this.gridView = gridView;
                }

                internal ElevationDetailsDataRow GetNewRow(Guid associatedEntityID)
                {
                    ElevationDetailsDataRow returnValue = (ElevationDetailsDataRow)this.NewRow();
                    returnValue.AssociatedEntityID = associatedEntityID;
                    return returnValue;
                }

                internal ElevationDetailsDataRow GetNewRow(GuidCollection associatedEntityIDCollection)
                {
                    ElevationDetailsDataRow returnValue = (ElevationDetailsDataRow)this.NewRow();
                    returnValue.AssociatedEntityIDCollection = associatedEntityIDCollection;
                    return returnValue;
                }

                internal ElevationDetailsDataRow GetNewRow(Object associatedObject)
                {
                    ElevationDetailsDataRow returnValue = (ElevationDetailsDataRow)this.NewRow();
                    returnValue.AssociatedObject = associatedObject;
                    return returnValue;
                }

                internal ElevationDetailsDataRow GetNewRow(Guid associatedEntityID, Object associatedObject)
                {
                    ElevationDetailsDataRow returnValue = (ElevationDetailsDataRow)this.NewRow();
                    returnValue.AssociatedEntityID = associatedEntityID;
                    returnValue.AssociatedObject = associatedObject;
                    return returnValue;
                }

                #region IExposesElevationTableInfo Members
                protected override Type GetRowType()
                {
                    return typeof(ElevationDetailsDataRow);
                }

                protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
                {
                    return new ElevationDetailsDataRow(builder);
                }

                List<IExposesElevationRowInfo> IExposesElevationTableInfo.AllRows
                {
                    get
                    {
                        // A new list is built on each access. Changes to it do not affect the
                        // table.
                        return new List<IExposesElevationRowInfo>(this.Rows.Cast<IExposesElevationRowInfo>());
                    }
                }

                List<IExposesElevationRowInfo> IExposesElevationTableInfo.SelectedRows
                {
                    get
                    {
                        return (List<IExposesElevationRowInfo>)this.ExtendedProperties["SelectedRows"];
                    }
                }

                List<IColumnInfo> IExposesElevationTableInfo.ColumnInfo
                {
                    get
                    {
                        List<IColumnInfo> columnInfoOfVisibleColumns = new List<IColumnInfo>();
                        foreach (LormeNixDevExGridColumn column in this.gridView.Columns)
                        {
                            // One entry is made for each grid column, carrying its caption and
                            // current filter string.
                            ColumnInfo columnInfo = new ColumnInfo(column.Caption, column.FilterInfo.FilterString);
                            columnInfoOfVisibleColumns.Add(columnInfo);
                        }
                        return columnInfoOfVisibleColumns;
                    }
                }
                #endregion IExposesElevationTableInfo Members

            }

            private class ColumnInfo : IColumnInfo
            {
                string headerName;
                string filterExpression;

                internal ColumnInfo(string headerName, string filterExpression)
                {
                    this.headerName = headerName;
                    this.filterExpression = filterExpression;
                }

                #region IColumnInfo Members

                string IColumnInfo.HeaderName
                {
                    get { return headerName; }
                }

                string IColumnInfo.FilterExpression
                {
                    get { return filterExpression; }
                }
                #endregion
            }

            private class ElevationDetailsDataRow : DataRow, IExposesElevationRowInfo
            {
                internal ElevationDetailsDataRow(DataRowBuilder builder)
                    : base(builder)
                {
                }

                private GuidCollection associatedEntityIDCollection;
                internal GuidCollection AssociatedEntityIDCollection
                {
                    get { return associatedEntityIDCollection; }
                    set { associatedEntityIDCollection = value; }
                }

                private Guid associatedEntityID = Guid.Empty;
                internal Guid AssociatedEntityID
                {
                    get { return associatedEntityID; }
                    set { associatedEntityID = value; }
                }

                private Object associatedObject;
                internal object AssociatedObject
                {
                    get { return associatedObject; }
                    set { associatedObject = value; }
                }

                internal Color ForeColor { get; set; }
                internal Color BackColor { get; set; }

                #region IExposesElevationRowInfo Members

                object IExposesElevationRowInfo.GetAssociatedObject
                {
                    get { return this.AssociatedObject; }
                }

                Guid IExposesElevationRowInfo.GetAssociatedEntityID
                {
                    get { return this.AssociatedEntityID; }
                }

                GuidCollection IExposesElevationRowInfo.GetAssociatedEntityIDCollection
                {
                    get { return this.AssociatedEntityIDCollection; }
                }
                List<string> IExposesElevationRowInfo.RowValues
                {
                    get
                    {
                        // Cast<string> throws for any item that is not a string or null. It works
                        // on the tables built by GetFilteredDataTable, because their columns are
                        // all string.
                        return new List<string>(this.ItemArray.Cast<string>());
                    }
                }
                #endregion
            }
        }
        #endregion ElevationDetailsGridControl inner classes and functions

        // These helper functions were added to make it possible to operate correctly without the control focused.
        public override bool IsHandlingArrowKeys
        {
            // Arrow keys are taken by this view only while it is showing tables.
            get { return elevationDataList.Count > 0; }
        }

        public override bool HandleAllCommandKeyProcessing {
            get
            {
                ElevationData selectedElevationData = GetElevationDataForSelectedTab();
                // While a cell is being edited, all command keys go to the editor.
                if(selectedElevationData != null && selectedElevationData.GridControl.GridView.IsEditing)
                {
                    return true;
                }
                return false;
            }
        }
        protected override string GetCustomViewName(object viewedEntity)
        {
            bool IsMultiConditionTag(string conditionTag)
            {
                return conditionTag.Contains(Strings.Text(Strings.ID.ConditionTag_Multi));
            }

            string viewTitle = viewedEntity.ToString();
            string viewProblemDesc = string.Empty;
            IEntity m_viewedEntity = viewedEntity as IEntity;
            if (m_viewedEntity != null)
            {
                viewTitle = m_viewedEntity.EntityName;
                if (m_viewedEntity.ContainedInJob)
                {
                    bool IsDesignTagOnProblemTruss = false;
                    bool conditionTagFound = false;
                    ITrussProfile trussProfile = m_viewedEntity as ITrussProfile;
                    if (trussProfile != null)
                    {
                        IConditionTag condTag = m_viewedEntity as IConditionTag;
                        if (condTag != null)
                        {
                            string conditionTag = condTag.ConditionTag;
                            if (!string.IsNullOrWhiteSpace(conditionTag))
                            {
                                conditionTagFound = true;
                                if (IsMultiConditionTag(conditionTag))
                                {
                                    IsDesignTagOnProblemTruss = true;
                                    viewProblemDesc = conditionTag;
                                }
                            }
                        }
                    }

                    if (!conditionTagFound)
                    {
                        IDesignTag designTag = m_viewedEntity as IDesignTag;

                        // The design tag is used only in the engineer edition and only for
                        // entities that expose a problem truss.
                        if (designTag != null && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ProductEngineerEdition))
                        {
                            IsDesignTagOnProblemTruss = m_viewedEntity is IExposesMemberProblemTruss;

                            if (IsDesignTagOnProblemTruss)
                                viewProblemDesc = designTag.DesignTag;
                        }
                    }

                    if (IsDesignTagOnProblemTruss && !string.IsNullOrWhiteSpace(viewProblemDesc))
                    {
                        viewTitle = string.Format("{0} ({1}) - {2}", viewTitle, viewProblemDesc, JobReferenceForTitleBar);
                    }
                    else
                    {
                        viewTitle = string.Format("{0} - {1}", viewTitle, JobReferenceForTitleBar);
                    }
                }
            }

            return viewTitle;
        }

        protected override int GetViewAperatureSize()
        {
            // This default is used when the main frame's properties are not ViewProperties.
            int viewAperatureSize = 10;
            if (MainFrm.ViewProperties is LormeNix.DisplayProperties.ViewProperties viewProperties)
            {
                viewAperatureSize = viewProperties.ElevationApertureSize;
            }
            return viewAperatureSize;
        }
    }
}
