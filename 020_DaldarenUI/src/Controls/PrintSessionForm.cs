/*
 * Hosts an interactive print preview and print dispatcher for a collection of layout sheets. One
 * large SheetPrimitiveRenderer shows the current sheet, beside a sheet list of thumbnails and a
 * property grid. Picking one sheet in the list loads it into the renderer and grid, while picking
 * several shows a text summary grouped by printer and paper. Edits made in the grid, or by panning
 * and scaling in the renderer, are written back into the sheet's properties, and its thumbnail and
 * edge warning are then redrawn. Toolbar buttons and a matching context menu share one click
 * handler keyed by each item's Tag. Printing builds one PrintDocument per selected sheet and draws
 * each through a fresh renderer, while a timer turns raster buffering on during redraws and off
 * again after a quiet second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Daldaren.Drawing;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.Cutting;
using Daldaren.Shared.Detailing;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Printing;

namespace Daldaren.UI.Controls
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// Implements IProgressBarTool by reusing the main sheet renderer's progress overlay, so long
    /// operations elsewhere can report into this window.
    /// </summary>
    public class PrintSessionForm : System.Windows.Forms.Form, IProgressBarTool
    {
        /// <summary>
        /// Command carried in the Tag of every toolbar button, context menu item and the status
        /// strip Open button. ToolStripItem_Click casts the Tag back to this type, so any item
        /// wired to that handler needs one. GetCommandCheckedState and SetCommandCheckedState also
        /// find items by this Tag.
        /// </summary>
        private enum PrintSessionCommands
        {
            ZoomBestFit,
            Pan,
            ZoomWindow,
            Print,
            ToggleRulers,
            ToggleDetailView,
            CenterPlot,
            ResetPosition,
            ScaleAboutCenter,
            Close,
            Open,
        }
        /// <summary>
        /// Pixel size of the bitmap created for a sheet thumbnail when the sheet has none yet; an
        /// existing Thumbnail bitmap is reused at whatever size it already has.
        /// </summary>
        private static readonly Size ThumbnailSize = new Size(150, 100);
        public LayoutSheetPrimitiveCollection LayoutPagePrimitives { get { return layoutPagePrimitives; } }
        /// <summary>
        /// Sheets this session works on. It stays null until the collection constructor or
        /// SetPrintingBuffer supplies it, and InitPrintSessionRendering and
        /// SetPrimitiveBufferingEnabled do nothing while it is null.
        /// </summary>
        private LayoutSheetPrimitiveCollection layoutPagePrimitives = null;

        /// <summary>
        /// Interactive renderer shown in the draw area. It also serves as the progress display
        /// while thumbnails are generated and sheets are printed, and as the overview text display
        /// when several sheets are selected.
        /// </summary>
        private SheetPrimitiveRenderer sheetRenderer = null;
        /// <summary>
        /// Separate renderer used only to draw thumbnails into bitmaps; it is never added to the
        /// form.
        /// </summary>
        private SheetPrimitiveRenderer thumbnailRenderer = new SheetPrimitiveRenderer();
        private DaldarenPropertyGrid propertyGrid = null;
        /// <summary>
        /// List of sheet thumbnails whose selection drives what the renderer and grid show, and
        /// whose SelectedSheets is what Print sends.
        /// </summary>
        private SheetListView sheetListView = null;

        private StatusStrip statusStrip = null;
        private ToolStrip printSessionToolbar = null;
        private ToolStripButton toolItem_ZoomBestFit = null;
        private ToolStripButton toolItem_TogglePan = null;
        private ToolStripButton toolItem_ToggleZoomWindow = null;
        private ToolStripButton toolItem_Print = null;
        private ToolStripButton toolItem_ToggleRulers = null;
        private ToolStripButton toolItem_ToggleDetailView = null;
        private ToolStripButton toolItem_CenterPlot = null;
        private ToolStripButton toolItem_ResetPosition = null;
        private ToolStripButton toolItem_ScaleAboutCenter = null;
        private ToolStripButton toolItem_Close = null;
        private ContextMenuStrip printSessionContextMenu = null;
        private ToolStripMenuItem menuItem_ZoomBestFit = null;
        private ToolStripMenuItem menuItem_TogglePan = null;
        private ToolStripMenuItem menuItem_ToggleZoomWindow = null;
        private ToolStripMenuItem menuItem_Print = null;
        private ToolStripMenuItem menuItem_ToggleRulers = null;
        private ToolStripMenuItem menuItem_ToggleDetailView = null;
        private ToolStripMenuItem menuItem_CenterPlot = null;
        private ToolStripMenuItem menuItem_ResetPosition = null;
        private ToolStripMenuItem menuItem_ScaleAboutCenter = null;
        private ToolStripMenuItem menuItem_Close = null;
        private ToolStripButton statusStrip_ButtonOpen = null;
        /// <summary>
        /// Information label written by SetPrintSessionStatusInfo.
        /// </summary>
        private ToolStripStatusLabel statusStrip_LabelInfo = null;

        /// <summary>
        /// Sheet whose renderer transform is written back into its properties by
        /// SheetRenderer_SheetTransformChanged. SetSelectedSheet sets it, including to null.
        /// </summary>
        private LayoutSheetPrimitive lastViewedSheet = null;
        /// <summary>
        /// True while buffering has been switched on temporarily for a redraw and still has to be
        /// switched off by the restore timer.
        /// </summary>
        private bool detailViewNeedsRestore = false;
        /// <summary>
        /// Environment.TickCount of the latest restore request. Each new invalidation moves it
        /// forward, so the quiet period starts over.
        /// </summary>
        private int detailViewRestoreStartTick = 0;
        /// <summary>
        /// The restore timer polls every 100 ms but only acts once this many milliseconds have
        /// passed since detailViewRestoreStartTick.
        /// </summary>
        private int detailViewRestoreTime = 1000;//milliseconds
        /// <summary>
        /// Created on first use by RequestDetailViewRestore.
        /// </summary>
        private Timer detailViewRestoreTimer = null;

        /// <summary>
        /// Builds controls in a fixed order. InitializeComponent creates the panels and status
        /// strip that the next two methods fill, and the context menu is attached to the renderer
        /// created just before it. SetLocalizedControlStrings needs every item to exist already. No
        /// sheet data is loaded here.
        /// </summary>
        public PrintSessionForm()
            : base()
        {
            InitializeComponent();
            InitializeRuntimeControls();
            InitializeToolbarAndContextCommands();
            SetLocalizedControlStrings();
            Daldaren.Utilities.WindowSaver.RegisterWindow(this);
        }
        /// <summary>
        /// Runs the parameterless constructor first, so all controls exist before the collection is
        /// stored. Sheets are not rendered here; OnShown calls InitPrintSessionRendering once the
        /// window is up.
        /// </summary>
        public PrintSessionForm(LayoutSheetPrimitiveCollection pagePrimitives)
            : this()
        {
            if (pagePrimitives == null)
            {
                throw new System.NullReferenceException("LayoutSheetPrimitiveCollection parameter cannot be null.");
            }
            this.layoutPagePrimitives = pagePrimitives;
            this.Icon = Daldaren.Shared.ImageArchiveCustom.GetCommonIcon("general.printerUnits.ico");
        }

        /// <summary>
        /// Creates the three runtime controls and hooks their events. The sheet renderer fills the
        /// draw area and reports transform changes, mouse presses and invalidations. The property
        /// grid starts categorized and reports edits, and the list view reports selection changes.
        /// Scaling starts in AdjacentCorner mode, which matches the unchecked Scale About Center
        /// command.
        /// </summary>
        private void InitializeRuntimeControls()
        {
            //Setup the SheetPrimitiveRenderer for drawing one sheet at a time.
            sheetRenderer = new SheetPrimitiveRenderer();
            sheetRenderer.Dock = DockStyle.Fill;
            sheetRenderer.ContentScalingMode = SheetPrimitiveRenderer.UserScalingModes.AdjacentCorner;
            this.panelDrawArea.Controls.Add(sheetRenderer);
            // Transform changes are copied back into the last viewed sheet's plot properties.
            sheetRenderer.SheetTransformChanged += SheetRenderer_SheetTransformChanged;
            sheetRenderer.MouseDown += SheetRenderer_MouseDown;
            // Every invalidation feeds the detail view buffering logic in
            // SheetRenderer_Invalidated.
            sheetRenderer.Invalidated += SheetRenderer_Invalidated;

            //Setup the DaldarenPropertyGrid for editing the sheet content.
            propertyGrid = new DaldarenPropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            //For the layout property grid, if this above dock fill is not set
            //there will be problems when somes sheets are selected in the
            //sheetListView.
            //There will be a gap between sheetRenderer and propertyGrid
            propertyGrid.PropertySort = PropertySort.Categorized;
            // Sort changes are intercepted so the grid can be held in Categorized mode.
            propertyGrid.PropertySortChanged += new EventHandler(PropertyGrid_PropertySortChanged);
            this.panelPropertiesArea.Controls.Add(propertyGrid);
            propertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;

            ////setup sheet list view for switching between sheets quickly
            ////and easily.
            sheetListView = new SheetListView();
            sheetListView.Dock = DockStyle.Fill;
            this.panelListViewArea.Controls.Add(sheetListView);
            sheetListView.SheetSelectionChanged += new SheetListView.SheetSelectionChangedHandler(SheetListView_SheetSelectionChanged);
        }
        /// <summary>
        /// Builds the toolbar, the context menu that mirrors it, and the status strip items. Each
        /// button and menu item gets the same click handler and a PrintSessionCommands Tag, so the
        /// two items for one command act alike. Labels set here are placeholders that
        /// SetLocalizedControlStrings replaces. statusStrip must already exist from
        /// InitializeComponent, and sheetRenderer from InitializeRuntimeControls.
        /// </summary>
        private void InitializeToolbarAndContextCommands()
        {
            Size dimToolIcon = new Size(32, 32);

            Color clrBackgroundMain = Color.FromArgb(239, 246, 253);
            Color clrBackgroundForm = Color.FromArgb(227, 237, 248);
            this.BackColor = clrBackgroundForm;

            //allocate in the palette layout
            System.Windows.Forms.ToolStrip layToolBar = new System.Windows.Forms.ToolStrip();
            this.printSessionToolbar = layToolBar;
            layToolBar.Dock = DockStyle.Top;
            // Toolbar images are requested at 32 by 32 to match this scaling size; context menu
            // images are requested without a size.
            layToolBar.ImageScalingSize = dimToolIcon;
            layToolBar.GripStyle = ToolStripGripStyle.Hidden;
            layToolBar.BackColor = clrBackgroundMain;
            this.Controls.Add(layToolBar);

            //Allocate tool item buttons.
            toolItem_ZoomBestFit = new ToolStripButton(
            "<Zoom Best Fit>", ImageArchive.GetImage("ui.zoom_fit.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_ZoomBestFit.Tag = PrintSessionCommands.ZoomBestFit;
            layToolBar.Items.Add(toolItem_ZoomBestFit);

            toolItem_TogglePan = new ToolStripButton(
            "<Pan>", ImageArchive.GetImage("ui.pan.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_TogglePan.Tag = PrintSessionCommands.Pan;
            layToolBar.Items.Add(toolItem_TogglePan);

            toolItem_ToggleZoomWindow = new ToolStripButton(
            "<Zoom Window>", ImageArchive.GetImage("ui.zoomwindow.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_ToggleZoomWindow.Tag = PrintSessionCommands.ZoomWindow;
            layToolBar.Items.Add(toolItem_ToggleZoomWindow);

            layToolBar.Items.Add("-");

            toolItem_CenterPlot = new ToolStripButton(
            "<Center Plot>", ImageArchive.GetImage("snapping.CenterPointObjectSnap.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_CenterPlot.Tag = PrintSessionCommands.CenterPlot;
            layToolBar.Items.Add(toolItem_CenterPlot);

            toolItem_ResetPosition = new ToolStripButton(
            "<Reset Position>", ImageArchive.GetImage("sheets.createNewSheet.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_ResetPosition.Tag = PrintSessionCommands.ResetPosition;
            layToolBar.Items.Add(toolItem_ResetPosition);

            toolItem_ScaleAboutCenter = new ToolStripButton(
            "<Scale About Center>", ImageArchive.GetImage("snapping.intersections.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_ScaleAboutCenter.Tag = PrintSessionCommands.ScaleAboutCenter;
            layToolBar.Items.Add(toolItem_ScaleAboutCenter);

            layToolBar.Items.Add("-");

            toolItem_ToggleRulers = new ToolStripButton(
            "<Toggle Rulers>", ImageArchive.GetImage("autoframe.commonRule.ico", dimToolIcon), ToolStripItem_Click);
            // Rulers start visible, so both the button and its menu item start checked;
            // GetCommandCheckedState combines the two, so they must agree.
            toolItem_ToggleRulers.Checked = true;
            toolItem_ToggleRulers.Tag = PrintSessionCommands.ToggleRulers;
            layToolBar.Items.Add(toolItem_ToggleRulers);

            toolItem_ToggleDetailView = new ToolStripButton(
            "<Toggle Detail View>", ImageArchive.GetImage("Layout.zoom.rectangle.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_ToggleDetailView.Visible = false;//hide until the detail view buffering is stabilized
            toolItem_ToggleDetailView.Tag = PrintSessionCommands.ToggleDetailView;
            layToolBar.Items.Add(toolItem_ToggleDetailView);

            layToolBar.Items.Add("-");

            toolItem_Print = new ToolStripButton(
            "<Print>", ImageArchive.GetImage("general.printerUnits.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_Print.Tag = PrintSessionCommands.Print;
            layToolBar.Items.Add(toolItem_Print);

            layToolBar.Items.Add("-");

            toolItem_Close = new ToolStripButton(
            "<Close>", ImageArchive.GetImage("general.delete.ico", dimToolIcon), ToolStripItem_Click);
            toolItem_Close.Tag = PrintSessionCommands.Close;
            layToolBar.Items.Add(toolItem_Close);

            //Setup the visible styles for the ToolStrip buttons.
            foreach (ToolStripItem item in layToolBar.Items)
            {
                // The type test skips the separator entries added with "-", so only real buttons
                // get the image-above-text layout.
                if (item is ToolStripButton)
                {
                    item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    item.TextImageRelation = TextImageRelation.ImageAboveText;
                    item.ImageAlign = ContentAlignment.TopCenter;
                    item.TextAlign = ContentAlignment.BottomCenter;
                }
            }

            //Move the split container down out of the way for the ToolStrip.
            int leftPos = this.splitContainer1.Left;
            // The split container is pushed down by the toolbar height plus its own left inset and
            // shortened by the same amount, so its bottom edge stays put. With the designer's top
            // and left of 12 and a toolbar h pixels high, the new top is h + 24.
            int topOffset = this.printSessionToolbar.Height + leftPos;
            this.splitContainer1.Top += topOffset;
            this.splitContainer1.Height -= topOffset;

            //Setup the printSessionContextMenu.
            printSessionContextMenu = new ContextMenuStrip();

            menuItem_ZoomBestFit = new ToolStripMenuItem("<Zoom Best Fit>",
                ImageArchive.GetImage("ui.zoom_fit.ico"), ToolStripItem_Click);
            menuItem_ZoomBestFit.Tag = PrintSessionCommands.ZoomBestFit;
            printSessionContextMenu.Items.Add(menuItem_ZoomBestFit);
            menuItem_TogglePan = new ToolStripMenuItem("<Pan>",
                ImageArchive.GetImage("ui.pan.ico"), ToolStripItem_Click);
            menuItem_TogglePan.Tag = PrintSessionCommands.Pan;
            printSessionContextMenu.Items.Add(menuItem_TogglePan);
            menuItem_ToggleZoomWindow = new ToolStripMenuItem("<Zoom Window>",
                ImageArchive.GetImage("ui.zoomwindow.ico"), ToolStripItem_Click);
            menuItem_ToggleZoomWindow.Tag = PrintSessionCommands.ZoomWindow;
            printSessionContextMenu.Items.Add(menuItem_ToggleZoomWindow);
            printSessionContextMenu.Items.Add("-");

            menuItem_CenterPlot = new ToolStripMenuItem("<Center Plot>",
                ImageArchive.GetImage("snapping.CenterPointObjectSnap.ico"), ToolStripItem_Click);
            menuItem_CenterPlot.Tag = PrintSessionCommands.CenterPlot;
            printSessionContextMenu.Items.Add(menuItem_CenterPlot);
            menuItem_ResetPosition = new ToolStripMenuItem("<Reset Position>",
                ImageArchive.GetImage("sheets.createNewSheet.ico"), ToolStripItem_Click);
            menuItem_ResetPosition.Tag = PrintSessionCommands.ResetPosition;
            printSessionContextMenu.Items.Add(menuItem_ResetPosition);
            menuItem_ScaleAboutCenter = new ToolStripMenuItem("<Scale About Center>",
                ImageArchive.GetImage("snapping.intersections.ico"), ToolStripItem_Click);
            menuItem_ScaleAboutCenter.Tag = PrintSessionCommands.ScaleAboutCenter;
            printSessionContextMenu.Items.Add(menuItem_ScaleAboutCenter);
            printSessionContextMenu.Items.Add("-");
            
            menuItem_ToggleRulers = new ToolStripMenuItem("<Toggle Rulers>",
                ImageArchive.GetImage("autoframe.commonRule.ico"), ToolStripItem_Click);
            menuItem_ToggleRulers.Checked = true;
            menuItem_ToggleRulers.Tag = PrintSessionCommands.ToggleRulers;
            printSessionContextMenu.Items.Add(menuItem_ToggleRulers);
            menuItem_ToggleDetailView = new ToolStripMenuItem("<Toggle Detail View>",
                ImageArchive.GetImage("Layout.zoom.rectangle.ico"), ToolStripItem_Click);
            menuItem_ToggleDetailView.Visible = false;
            menuItem_ToggleDetailView.Tag = PrintSessionCommands.ToggleDetailView;
            printSessionContextMenu.Items.Add(menuItem_ToggleDetailView);
            printSessionContextMenu.Items.Add("-");

            menuItem_Print = new ToolStripMenuItem("<Print>",
                ImageArchive.GetImage("general.printerUnits.ico"), ToolStripItem_Click);
            menuItem_Print.Tag = PrintSessionCommands.Print;
            printSessionContextMenu.Items.Add(menuItem_Print);
            printSessionContextMenu.Items.Add("-");

            menuItem_Close = new ToolStripMenuItem("<Close>",
                ImageArchive.GetImage("general.delete.ico"), ToolStripItem_Click);
            menuItem_Close.Tag = PrintSessionCommands.Close;
            printSessionContextMenu.Items.Add(menuItem_Close);

            //Setup the context menu for the sheetRenderer.
            sheetRenderer.ContextMenu = null;
            // The older ContextMenu property is cleared before the strip is assigned, so a right
            // click in the renderer opens printSessionContextMenu.
            sheetRenderer.ContextMenuStrip = printSessionContextMenu;

            //==========Status Strip

            statusStrip.BackColor = clrBackgroundMain;

            statusStrip_ButtonOpen = new ToolStripButton(
                Strings.Text(Strings.ID.JOBBROWSER_MENU_OPENJOB),
                ImageArchive.GetImage("standard.open.ico", new Size(16, 16)),
                ToolStripItem_Click);
                // Open is the only command not mirrored in the toolbar or context menu. The button
                // stays hidden until OnShown finds the print session application active.
                statusStrip_ButtonOpen.Tag = PrintSessionCommands.Open;
            statusStrip_ButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            statusStrip_ButtonOpen.Visible = false;
            statusStrip.Items.Add(statusStrip_ButtonOpen);

            statusStrip_LabelInfo = new ToolStripStatusLabel();
            statusStrip_LabelInfo.BorderSides = ToolStripStatusLabelBorderSides.Left
                | ToolStripStatusLabelBorderSides.Right;
            statusStrip_LabelInfo.Text = string.Empty;
            statusStrip.Items.Add(statusStrip_LabelInfo);
        }
        /// <summary>
        /// Reports a command as checked when either its toolbar button or its context menu item is
        /// checked. Only the first item of each kind with that Tag is read, and a command with no
        /// matching items reads as false. OnShown sets only the toolbar's detail view button, so
        /// this OR is what makes that command read as checked.
        /// </summary>
        private bool GetCommandCheckedState(PrintSessionCommands command)
        {
            bool checkState = false;//assume it's not checked, unless we find it is checked.

            foreach (ToolStripItem toolBarItem in printSessionToolbar.Items)
            {
                if (toolBarItem is ToolStripButton
                    && toolBarItem.Tag is PrintSessionCommands
                    && ((PrintSessionCommands)toolBarItem.Tag) == command)
                {
                    checkState |= ((ToolStripButton)toolBarItem).Checked;
                    break;
                }
            }
            foreach (ToolStripItem contextMenuItem in printSessionContextMenu.Items)
            {
                if (contextMenuItem is ToolStripMenuItem
                    && contextMenuItem.Tag is PrintSessionCommands
                    && ((PrintSessionCommands)contextMenuItem.Tag) == command)
                {
                    checkState |= ((ToolStripMenuItem)contextMenuItem).Checked;
                    break;
                }
            }

            return checkState;
        }
        /// <summary>
        /// Sets the toolbar button and the context menu item for a command to the same checked
        /// state so both stay in step. Items whose Tag names another command are left alone.
        /// </summary>
        private void SetCommandCheckedState(PrintSessionCommands command, bool checkState)
        {
            foreach (ToolStripItem toolBarItem in printSessionToolbar.Items)
            {
                if (toolBarItem is ToolStripButton
                    && toolBarItem.Tag is PrintSessionCommands
                    && ((PrintSessionCommands)toolBarItem.Tag) == command)
                {
                    ((ToolStripButton)toolBarItem).Checked = checkState;
                    break;
                }
            }
            foreach (ToolStripItem contextMenuItem in printSessionContextMenu.Items)
            {
                if (contextMenuItem is ToolStripMenuItem
                    && contextMenuItem.Tag is PrintSessionCommands
                    && ((PrintSessionCommands)contextMenuItem.Tag) == command)
                {
                    ((ToolStripMenuItem)contextMenuItem).Checked = checkState;
                    break;
                }
            }
        }
        /// <summary>
        /// Switches raster buffering on or off for the RasterBufferedPrimitive items of every
        /// sheet. EmbeddedView items with Cutting2D or Elevation in their bookmark view type, and
        /// EMFImage items, are left unchanged. Turning buffering off also stops any pending restore
        /// timer, so a scheduled restore cannot fire afterwards. With no collection loaded nothing
        /// happens.
        /// </summary>
        private void SetPrimitiveBufferingEnabled(bool enableBuffering)
        {
            if (layoutPagePrimitives == null)
            {
                return;
            }

            if (!enableBuffering)
            {
                CancelDetailViewRestore();
            }

            for (int i = 0; i < layoutPagePrimitives.Count; i++)
            {
                List<Primitive> bufferItems = layoutPagePrimitives[i].Primitives.GetAllPrimitivesOfType(typeof(RasterBufferedPrimitive), true);
                foreach (RasterBufferedPrimitive item in bufferItems)
                {
                    if (item is EmbeddedView)
                    {
                        // ViewType is tested as flags: either Cutting2D or Elevation set in the
                        // bookmark's view type is enough to skip the view.
                        if ((((EmbeddedView)item).Bookmark.ViewType & (ViewType.Cutting2D | ViewType.Elevation)) > 0)
                        {
                            //Cutting Layout or Elevation Layout
                            continue;//Leave these non-buffered to avoid the artifact problem.
                        }
                    }
                    else if (item is EMFImage)
                    {
                        //Leave these non-buffered to avoid the artifact problem.
                        continue;
                    }

                    item.EnableBuffering = enableBuffering;
                }
            }
        }
        /// <summary>
        /// Dispatches every toolbar, context menu and status strip click by the
        /// PrintSessionCommands in the sender's Tag. Toggle commands read the combined checked
        /// state, flip it, and write it to both items before applying it to the renderer.
        /// </summary>
        private void ToolStripItem_Click(object sender, EventArgs e)
        {
            PrintSessionCommands command = (PrintSessionCommands)((ToolStripItem)sender).Tag;
            switch (command)
            {
                case PrintSessionCommands.ZoomBestFit:
                    sheetRenderer.BestFitView();
                    sheetRenderer.Invalidate();
                    break;

                case PrintSessionCommands.Pan:
                    {
                        // Pan and Zoom Window are exclusive mouse modes. Switching Pan on unchecks
                        // Zoom Window, and switching it off returns the renderer to Edit mode.
                        bool checkState = GetCommandCheckedState(PrintSessionCommands.Pan);
                        checkState = !checkState;
                        SetCommandCheckedState(PrintSessionCommands.Pan, checkState);
                        SetCommandCheckedState(PrintSessionCommands.ZoomWindow, false);
                        sheetRenderer.UserMouseMode = checkState
                            ? SheetPrimitiveRenderer.ContentMouseMode.Pan
                            : SheetPrimitiveRenderer.ContentMouseMode.Edit;
                        break;
                    }

                case PrintSessionCommands.ZoomWindow:
                    {
                        // Mirror of Pan: Zoom Window on clears Pan, and Zoom Window off returns to
                        // Edit.
                        bool checkState = GetCommandCheckedState(PrintSessionCommands.ZoomWindow);
                        checkState = !checkState;
                        SetCommandCheckedState(PrintSessionCommands.ZoomWindow, checkState);
                        SetCommandCheckedState(PrintSessionCommands.Pan, false);
                        sheetRenderer.UserMouseMode = checkState
                            ? SheetPrimitiveRenderer.ContentMouseMode.ZoomWindow
                            : SheetPrimitiveRenderer.ContentMouseMode.Edit;
                        break;
                    }

                case PrintSessionCommands.Print:
                    // Prints whatever the sheet list has selected; PrintSheets reports an empty
                    // selection itself.
                    PrintSheets(sheetListView.SelectedSheets);
                    break;

                case PrintSessionCommands.ToggleRulers:
                    {
                        bool checkState = GetCommandCheckedState(PrintSessionCommands.ToggleRulers);
                        checkState = !checkState;
                        SetCommandCheckedState(PrintSessionCommands.ToggleRulers, checkState);
                        sheetRenderer.DisplayRulers = checkState;
                        sheetRenderer.Invalidate();
                        break;
                    }
                case PrintSessionCommands.ToggleDetailView:
                    {
                        bool checkState = GetCommandCheckedState(PrintSessionCommands.ToggleDetailView);
                        checkState = !checkState;
                        SetCommandCheckedState(PrintSessionCommands.ToggleDetailView, checkState);
                        // Detail view on means buffering off, so primitives are drawn directly.
                        // SheetRenderer_Invalidated may still switch buffering on briefly during
                        // redraws.
                        SetPrimitiveBufferingEnabled(!checkState);
                        sheetRenderer.Invalidate();
                        break;
                    }

                case PrintSessionCommands.CenterPlot:
                    sheetRenderer.CenterPlot();
                    sheetRenderer.Invalidate();
                    break;

                case PrintSessionCommands.ResetPosition:
                    sheetRenderer.ResetPlot();
                    sheetRenderer.Invalidate();
                    break;

                case PrintSessionCommands.ScaleAboutCenter:
                    {
                        bool checkState = GetCommandCheckedState(PrintSessionCommands.ScaleAboutCenter);
                        checkState = !checkState;
                        SetCommandCheckedState(PrintSessionCommands.ScaleAboutCenter, checkState);
                        // When checked, scaling pivots on the content center; when unchecked, the
                        // starting mode, it pivots on the adjacent corner.
                        sheetRenderer.ContentScalingMode = checkState
                            ? SheetPrimitiveRenderer.UserScalingModes.ContentCenter
                            : SheetPrimitiveRenderer.UserScalingModes.AdjacentCorner;
                        break;
                    }

                case PrintSessionCommands.Close:
                    this.Close();
                    break;
                case PrintSessionCommands.Open:
                    // Open is acted on only while the print session application instance reports
                    // itself active; otherwise the click does nothing.
                    if (UI.PrintSesssionApp.Instance.IsActive)
                    {
                        UI.PrintSesssionApp.Instance.OpenJob();
                    }
                    break;
            }
        }
        /// <summary>
        /// Replaces the placeholder labels with localized text for the title and each button and
        /// menu item pair, though the detail view pair gets a fixed English label. Toolbar labels
        /// longer than 12 characters are then split over two lines.
        /// </summary>
        private void SetLocalizedControlStrings()
        {
            this.Text = Strings.Text(Strings.ID.PRINTSESSION_TITLE);
            toolItem_ZoomBestFit.Text = Strings.Text(Strings.ID.PRINTSESSION_ZOOMBESTFIT);
            menuItem_ZoomBestFit.Text = Strings.Text(Strings.ID.PRINTSESSION_ZOOMBESTFIT);
            toolItem_TogglePan.Text = Strings.Text(Strings.ID.PRINTSESSION_PAN);
            menuItem_TogglePan.Text = Strings.Text(Strings.ID.PRINTSESSION_PAN);
            toolItem_ToggleZoomWindow.Text = Strings.Text(Strings.ID.PRINTSESSION_ZOOMWINDOW);
            menuItem_ToggleZoomWindow.Text = Strings.Text(Strings.ID.PRINTSESSION_ZOOMWINDOW);
            toolItem_Print.Text = Strings.Text(Strings.ID.PRINTSESSION_PRINT);
            menuItem_Print.Text = Strings.Text(Strings.ID.PRINTSESSION_PRINT);
            toolItem_ToggleRulers.Text = Strings.Text(Strings.ID.PRINTSESSION_TOGGLERULERS);
            menuItem_ToggleRulers.Text = Strings.Text(Strings.ID.PRINTSESSION_TOGGLERULERS);
            menuItem_ToggleDetailView.Text = "Toggle High Resolution Display";
            toolItem_ToggleDetailView.Text = "Toggle High Resolution Display";
            toolItem_CenterPlot.Text = Strings.Text(Strings.ID.PRINTSESSION_CENTERPLOT);
            menuItem_CenterPlot.Text = Strings.Text(Strings.ID.PRINTSESSION_CENTERPLOT);
            toolItem_ResetPosition.Text = Strings.Text(Strings.ID.PRINTSESSION_RESETPOSITION);
            menuItem_ResetPosition.Text = Strings.Text(Strings.ID.PRINTSESSION_RESETPOSITION);
            toolItem_ScaleAboutCenter.Text = Strings.Text(Strings.ID.PRINTSESSION_SCALEABOUTCENTER);
            menuItem_ScaleAboutCenter.Text = Strings.Text(Strings.ID.PRINTSESSION_SCALEABOUTCENTER);
            toolItem_Close.Text = Strings.Text(Strings.ID.PRINTSESSION_CLOSE);
            menuItem_Close.Text = Strings.Text(Strings.ID.PRINTSESSION_CLOSE);

            //Attempt to shorten long toolbar item labels.
            foreach (ToolStripItem item in printSessionToolbar.Items)
            {
                if (item is ToolStripButton && item.Text.Length > 12)
                {
                    string[] words = item.Text.Split(' ');
                    // midCount picks the word that starts the second line, so an odd word count
                    // leaves the extra word on the first line. For "Toggle High Resolution
                    // Display" (30 characters, 4 words) midCount is 2, giving "Toggle High
                    // \nResolution Display". A three-word label breaks before its third word.
                    int midCount = (int)Math.Ceiling((double)words.Length / 2);

                    // A single long word gives midCount 1, equal to the word count, so such a
                    // label stays on one line.
                    if (midCount > 0 && midCount < words.Length)
                    {
                        words[midCount] = '\n' + words[midCount];
                        item.Text = string.Join(" ", words);
                    }
                }
            }
        }
        /// <summary>
        /// Once the window is visible, this keeps the detail view command hidden and forces its
        /// toolbar button checked, so detail rendering is on without a visible toggle. The Open
        /// button appears only when the print session application is active. Rendering of the
        /// sheets begins last.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            bool allowDrawCache = false;
            toolItem_ToggleDetailView.Visible = allowDrawCache;
            menuItem_ToggleDetailView.Visible = allowDrawCache;
            if (!allowDrawCache)
            {
                toolItem_ToggleDetailView.Checked = true;
            }

            statusStrip_ButtonOpen.Visible = UI.PrintSesssionApp.Instance.IsActive;

            InitPrintSessionRendering();
        }
        /// <summary>
        /// Replaces the sheet collection and rebuilds thumbnails, list and selection for it. A null
        /// collection is stored but leaves the current display as it was.
        /// </summary>
        public void SetPrintingBuffer(LayoutSheetPrimitiveCollection sheetPrimitiveCollection)
        {
            this.layoutPagePrimitives = sheetPrimitiveCollection;
            InitPrintSessionRendering();
        }
        /// <summary>
        /// Loads the current collection into the view. It applies the buffering rule for the detail
        /// view state, renders every thumbnail and fills the list. It then selects the collection's
        /// SelectedSheet or, failing that, the first sheet. An empty collection still gets the list
        /// updated, but nothing is selected.
        /// </summary>
        private void InitPrintSessionRendering()
        {
            // Pending messages are processed first so the newly shown form can paint before the
            // thumbnail loop keeps the UI thread busy.
            Application.DoEvents();

            if (layoutPagePrimitives != null)
            {
                // The detail view state is read from the toolbar button alone, which is the item
                // OnShown sets directly.
                bool allowDetailRendering = toolItem_ToggleDetailView.Checked;
                SetPrimitiveBufferingEnabled(!allowDetailRendering);

                GenerateThumbnails();
                sheetListView.UpdateViewItems(layoutPagePrimitives);

                if (layoutPagePrimitives.SelectedSheet != null)
                {
                    SetSelectedSheet(layoutPagePrimitives.SelectedSheet);
                }
                else if (layoutPagePrimitives.Count > 0)
                {
                    SetSelectedSheet(layoutPagePrimitives[0]);
                }
            }
        }
        /// <summary>
        /// DoEvents lets the new text be painted even while the caller keeps the UI thread busy.
        /// </summary>
        public void SetPrintSessionStatusInfo(string statusText)
        {
            statusStrip_LabelInfo.Text = statusText;
            Application.DoEvents();
        }
        /// <summary>
        /// Only the designer container is disposed here; the base Form disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Redraws a sheet's thumbnail and sets its Information text. The sheet is drawn through
        /// thumbnailRenderer at 0.95 of the bitmap, then its plotted content bounds are checked
        /// against the sheet. Content reaching outside gets a 16 by 16 warning icon in the
        /// bottom-left corner and the edge warning text; otherwise Information becomes null. A null
        /// sheet is ignored.
        /// </summary>
        private void RenderThumnailImage(LayoutSheetPrimitive sheetPrimitive)
        {
            if (sheetPrimitive == null)
            {
                return;
            }

            // An existing thumbnail bitmap is drawn over in place, and the white clear below
            // removes the previous image.
            if (sheetPrimitive.Thumbnail == null)
            {
                sheetPrimitive.Thumbnail = new System.Drawing.Bitmap(ThumbnailSize.Width, ThumbnailSize.Height);
            }

            Graphics graphics = Graphics.FromImage(sheetPrimitive.Thumbnail);
            graphics.Clear(Color.White);

            thumbnailRenderer.UpdateSheetRendererDisplay(sheetPrimitive, LayoutPagePrimitives.ColorLineStyleSets);
            thumbnailRenderer.SetupGraphicsTransform(graphics, 0.95f);
            thumbnailRenderer.DrawToDevice(graphics, false, true);

            // The transform is reset so the warning icon is placed in bitmap pixels rather than
            // sheet coordinates.
            graphics.ResetTransform();
            string warningString = null;
            // Sheet bounds run from the origin to the sheet size; content bounds are moved by the
            // plot offset and then scaled about their own center by PlotScale.
            RectangleF sheetBounds = new RectangleF(0.0f, 0.0f, sheetPrimitive.Properties.SheetWidth, sheetPrimitive.Properties.SheetHeight);
            RectangleF worldBounds = sheetPrimitive.Primitives.WorldBounds;
            // If either rectangle has zero or negative width or height, the check is skipped and
            // no warning is set.
            if (!sheetBounds.IsEmpty && !worldBounds.IsEmpty)
            {
                worldBounds.Offset(sheetPrimitive.Properties.PlotOffsetX, sheetPrimitive.Properties.PlotOffsetY);
                // Inflate adds the amount on each side, so half the growth is used. Content 100
                // wide at PlotScale 1.5 gives inflateX 25 and a final width of 150 with the same
                // center. A scale below 1 gives a negative amount and shrinks the box.
                float inflateX = (worldBounds.Width * sheetPrimitive.Properties.PlotScale - worldBounds.Width) / 2;
                float inflateY = (worldBounds.Height * sheetPrimitive.Properties.PlotScale - worldBounds.Height) / 2;
                worldBounds.Inflate(inflateX, inflateY);

                // The content box is then shrunk by Units.TolSixtyFourthInchToInternal on every
                // side, so content that overhangs the sheet edge by no more than that amount
                // raises no warning.
                float undercut = -Units.TolSixtyFourthInchToInternal;
                worldBounds.Inflate(undercut, undercut);

                if (!sheetBounds.Contains(worldBounds))
                {
                    warningString = Strings.Text(Strings.ID.PRINTSESSION_INFO_EDGEWARNING);

                    //Do something to flag sheets with bad borders.
                    Size warningSize = new Size(16, 16);
                    Size thumbSize = sheetPrimitive.Thumbnail.Size;
                    // The icon rectangle starts at x 0 with its bottom flush with the bitmap; on a
                    // 150 by 100 thumbnail it covers x 0 to 16 and y 84 to 100.
                    Rectangle dest = new System.Drawing.Rectangle(
                        0,
                        thumbSize.Height - warningSize.Height,
                        warningSize.Width,
                        warningSize.Height);

                    graphics.DrawIcon(SystemIcons.Warning, dest);
                }
            }

            sheetPrimitive.Information = warningString;
            graphics.Dispose();
        }

        /// <summary>
        /// Renders a thumbnail for every sheet while using the main renderer as a progress display,
        /// and needs a non-null collection. Each sheet is loaded into the main renderer and fitted,
        /// so the progress overlay shows over it, while the thumbnail itself is drawn by
        /// thumbnailRenderer. Rulers are hidden during the loop and switched back on at the end.
        /// </summary>
        private void GenerateThumbnails()
        {
            //setup the renderer for progress indicator updates.
            sheetRenderer.ProgressIndicatorEnable = true;
            sheetRenderer.ProgressIndicatorValue = 0.0f;
            sheetRenderer.DisplayRulers = false;
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            int totalSheets = layoutPagePrimitives.Count;
            int sheetCount = 0;

            foreach (LayoutSheetPrimitive layoutPagePrimitive in layoutPagePrimitives)
            {
                //setup the renderer for progress indictator updates.
                sheetRenderer.ProgressIndicatorValue = (float)sheetCount / (float)layoutPagePrimitives.Count;
                // Progress is set from the count before this increment and the message from the
                // count after it. With 4 sheets the bar shows 0, 0.25, 0.5 and 0.75 while the text
                // reads sheet 1 to 4 of 4.
                sheetCount += 1;

                sheetRenderer.ProgressIndicatorText = string.Format(Strings.Text(Strings.ID.PRINTSESSION_PROGRESS_GENERATINGTHUMB), sheetCount, totalSheets);//generating thumbnail for sheet number
                sheetRenderer.Invalidate();
                Application.DoEvents();

                sheetRenderer.UpdateSheetRendererDisplay(layoutPagePrimitive, LayoutPagePrimitives.ColorLineStyleSets);
                sheetRenderer.BestFitView();
                RenderThumnailImage(layoutPagePrimitive);
            }

            //clear the palette and sheet to conserve memory.
            sheetRenderer.DrawingPrimitives = null;

            //turn off the progress indicator.
            sheetRenderer.ProgressIndicatorEnable = false;
            sheetRenderer.DisplayRulers = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds the grid's editable copy of a sheet's properties and tags it with the sheet's
        /// EntityID, so SetSheetDisplayProperties can find the sheet again after an edit.
        /// StampValuesAsDefault is called on the copy before it is returned.
        /// </summary>
        private object GetSheetDisplayProperties(LayoutSheetPrimitive sheetPrimitive)
        {
            DisplayPropertiesLayoutSheet props = sheetPrimitive.GetDisplayProperties();
            props.ID = sheetPrimitive.EntityID;
            props.StampValuesAsDefault();
            return props;
        }
        /// <summary>
        /// Writes an edited property object back to its sheet, found by ID in the current
        /// collection. Objects of another type, unknown IDs and updates that
        /// UpdateContainedProperties reports as not applied are ignored. Otherwise the thumbnail is
        /// redrawn, and the main renderer is reloaded only when updateSheetRenderer is true, which
        /// callers pass for a single selected sheet.
        /// </summary>
        private void SetSheetDisplayProperties(object objProps, bool updateSheetRenderer)
        {
            DisplayPropertiesLayoutSheet props = objProps as DisplayPropertiesLayoutSheet;
            if (props != null)
            {
                LayoutSheetPrimitive sheetPrimitive = layoutPagePrimitives.LookupSheet(props.ID);
                if (sheetPrimitive != null
                    && sheetPrimitive.UpdateContainedProperties(props))
                {
                    RenderThumnailImage(sheetPrimitive);
                    if (updateSheetRenderer)
                    {
                        sheetRenderer.UpdateSheetRendererDisplay(sheetPrimitive, LayoutPagePrimitives.ColorLineStyleSets);
                        sheetRenderer.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Makes one sheet current. It remembers the sheet for transform syncing, selects its row
        /// in the list, shows it fitted in the renderer with the overview text hidden, and puts its
        /// property copy in the grid. Passing null clears the renderer and the grid.
        /// </summary>
        private void SetSelectedSheet(LayoutSheetPrimitive currentSheet)
        {
            lastViewedSheet = currentSheet;
            if (currentSheet != null)
            {
                int currentSheetIndex = layoutPagePrimitives.IndexOf(currentSheet);
                sheetListView.SetSelectedSheetIndex(currentSheetIndex);

                sheetRenderer.UpdateSheetRendererDisplay(currentSheet, LayoutPagePrimitives.ColorLineStyleSets);
                sheetRenderer.DisplayTextEnable = false;
                sheetRenderer.BestFitView();

                propertyGrid.SelectedObject = GetSheetDisplayProperties(currentSheet);
            }
            else
            {
                //The current sheet is null, so clear everything out.
                sheetRenderer.DrawingPrimitives = null;
                propertyGrid.SelectedObject = null;
            }
        }
        /// <summary>
        /// Draws one page for a PrintDocument created by PrintSheets. The sheet is found by the
        /// document name, which PrintSheets sets to the sheet's display name, and is drawn through
        /// a fresh renderer in printing mode that is disposed afterwards. HasMorePages stays false,
        /// so each document prints a single page, and when no sheet matches the page is left empty.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            PrintDocument document = sender as PrintDocument;
            if (document != null)
            {
                LayoutSheetPrimitive sheetPrimitive = layoutPagePrimitives.LookupSheet(document.DocumentName);

                if (sheetPrimitive != null)
                {
                    SheetPrimitiveRenderer printRenderer = new SheetPrimitiveRenderer();
                    printRenderer.UpdateSheetRendererDisplay(sheetPrimitive, LayoutPagePrimitives.ColorLineStyleSets);
                    printRenderer.Printing = true;

                    // PageBounds is in hundredths of an inch, so this value is the page size in
                    // inches: a portrait Letter page of 850 by 1100 gives 8.5 by 11.
                    SizeF printerResolution = new SizeF(
                        (float)e.PageBounds.Width / 100.0f, (float)e.PageBounds.Height / 100.0f);
                    printRenderer.SetupGraphicsTransform_Printer(e.Graphics, printerResolution);
                    printRenderer.DrawToDevice_Printer(e.Graphics);
                    printRenderer.Dispose();
                }
            }
        }
        /// <summary>
        /// Prints each sheet of the given selection, in order, as its own PrintDocument while the
        /// main renderer shows progress. Copies, printer name, paper, orientation and zero margins
        /// all come from the sheet's properties. A null or empty selection shows a message and
        /// prints nothing.
        /// </summary>
        private void PrintSheets(LayoutSheetPrimitiveCollection layoutSheets)
        {
            if ((layoutSheets == null) || layoutSheets.Count == 0)
            {
                MessageBox.Show(this,
                    "No sheets are selected for printing.", Strings.Text(Strings.ID.PRINTSESSION_TITLE),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //setup the renderer for progress indictator updates.
            sheetRenderer.ProgressIndicatorEnable = true;
            sheetRenderer.ProgressIndicatorValue = 0.0f;

            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            PrintDocument[] printSheets = new PrintDocument[layoutSheets.Count];

            for (int i = 0; i < printSheets.Length; i++)
            {
                printSheets[i] = new PrintDocument();
                printSheets[i].DocumentName = layoutSheets[i].GetDisplayName();
                printSheets[i].OriginAtMargins = false;
                printSheets[i].PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
                // StandardPrintController prints without showing the default printing status
                // dialog.
                printSheets[i].PrintController = new StandardPrintController();
                
                printSheets[i].PrinterSettings.Copies = (short)(layoutSheets[i].Properties.QuantityToPrint);
                printSheets[i].PrinterSettings.PrinterName = layoutSheets[i].Properties.PrinterName;

                //Select the paper from the list of supported paper sizes stored in "printSheets[i].PrinterSettings.PaperSizes"
                //The paper size that matches the selected paper type in the layout properties.
                bool paperSizeFound = false;
                // Paper is matched by exact, case-sensitive name against the sizes the chosen
                // printer reports. When none matches, a custom PaperSize is built from the sheet's
                // paper name and its width and height truncated to int.
                foreach (PaperSize paperSize in printSheets[i].PrinterSettings.PaperSizes)
                {
                    if (paperSize.PaperName == layoutSheets[i].Properties.PaperName)
                    {
                        printSheets[i].DefaultPageSettings.PaperSize = paperSize;
                        paperSizeFound = true;
                        break;
                    }
                }

                if (!paperSizeFound)//If the paper isn't found the in supported list then create a new one and assign that instead.
                {
                    printSheets[i].DefaultPageSettings.PaperSize = new PaperSize(
                        layoutSheets[i].Properties.PaperName,
                        (int)layoutSheets[i].Properties.PaperWidth,
                        (int)layoutSheets[i].Properties.PaperHeight);
                }

                printSheets[i].DefaultPageSettings.Landscape = layoutSheets[i].Properties.Landscape;
                printSheets[i].DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);//force zero margins, to avoid any kind of auto-scaling.

                //update the overall progress bar.
                sheetRenderer.ProgressIndicatorValue = (float)i / (float)printSheets.Length;
                // The message counts from 1, so the first of three sheets reads 1 of 3 while the
                // bar is still at 0.
                sheetRenderer.ProgressIndicatorText = string.Format(Strings.Text(Strings.ID.PRINTSESSION_PROGRESS_PRINTINGSHEETS), i + 1, printSheets.Length);//printing sheet number
                sheetRenderer.Invalidate();
                Application.DoEvents();

                // A sheet whose printer settings are not valid is reported and skipped. A failure
                // while printing one sheet is caught and reported, so the remaining sheets are
                // still sent.
                if (printSheets[i].PrinterSettings.IsValid)
                {
                    try
                    {
                        printSheets[i].Print();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this,
                            Strings.Text(Strings.ID.PRINTSESSION_MESSAGE_FAILEDTOPRINT) + " \"" + printSheets[i].DocumentName + "\"." + "\n" + ex.Message,
                            Strings.Text(Strings.ID.PRINTSESSION_FAILURE), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(this,
                        Strings.Text(Strings.ID.PRINTSESSION_MESSAGE_INSUFFICIENTSETTINGS) + " \"" + printSheets[i].DocumentName + "\".",
                        Strings.Text(Strings.ID.PRINTSESSION_FAILURE), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            sheetRenderer.ProgressIndicatorEnable = false;
            sheetRenderer.Invalidate();
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Adds up QuantityToPrint over the given sheets; an empty collection gives 0.
        /// </summary>
        private int GetTotalSheetQuantity(LayoutSheetPrimitiveCollection sheets)
        {
            int quantity = 0;
            foreach (LayoutSheetPrimitive sheet in sheets)
            {
                quantity += sheet.Properties.QuantityToPrint;
            }
            return quantity;
        }
        /// <summary>
        /// Summarizes selected property objects as sorted, tab-separated lines of printer, paper
        /// and total quantity, one line per printer and paper pair; other object types are skipped.
        /// For two sheets on printer P with paper A and quantities 2 and 3, plus one on P with
        /// paper B and quantity 1, the result is "P\tA\t5" then "P\tB\t1".
        /// </summary>
        private string[] GetSheetSelectionOverview(object[] selectedSheetProperties)
        {
            string[] lines = null;
            //First Group By same printer and paper setting
            Dictionary<string, int> quantityMap = new Dictionary<string, int>();
            for (int i = 0; i < selectedSheetProperties.Length; i++)
            {
                DisplayPropertiesLayoutSheet sheet = selectedSheetProperties[i] as DisplayPropertiesLayoutSheet;
                if (sheet != null)
                {
                    // Printer and paper names are the pickers' standard strings at their current
                    // index.
                    string printer = sheet.PrinterPicker.StandardStrings[sheet.PrinterPicker.CurrentIndex];
                    string paper = sheet.PaperPicker.StandardStrings[sheet.PaperPicker.CurrentIndex];
                    int quantity = sheet.QuantityToPrint;

                    // Joining with a tab puts printer and paper in the same columns as the header
                    // row built in UpdateSheetRendererDisplayInfo.
                    string key = printer + "\t" + paper;
                    if (quantityMap.ContainsKey(key))
                    {
                        quantityMap[key] += quantity;
                    }
                    else
                    {
                        quantityMap.Add(key, quantity);
                    }
                }
            }

            //Then stringify the keys and values on each line.
            lines = new string[quantityMap.Count];
            quantityMap.Keys.CopyTo(lines, 0);
            for (int i = 0; i < lines.Length; i++)
            {
                int quantity = quantityMap[lines[i]];
                lines[i] += "\t" + quantity.ToString();
            }

            //Then sort the lines because they may be in a random order at this point.
            Array.Sort<string>(lines);

            return lines;
        }
        /// <summary>
        /// With exactly one sheet selected, the form shows that sheet. With none or several it
        /// clears the drawing, disables the Center Plot and Reset Position toolbar buttons and
        /// shows the text overview, and the grid then edits all selected property copies at once.
        /// An empty selection still takes the overview path, with an empty array.
        /// </summary>
        private void SheetListView_SheetSelectionChanged(LayoutSheetPrimitiveCollection selectedSheets)
        {
            if (selectedSheets.Count == 1)
            {
                toolItem_CenterPlot.Enabled = true;
                toolItem_ResetPosition.Enabled = true;

                SetSelectedSheet(selectedSheets[0]);
            }
            else
            {
                toolItem_CenterPlot.Enabled = false;
                toolItem_ResetPosition.Enabled = false;

                sheetRenderer.DrawingPrimitives = null;

                object[] sheetProperties = new object[selectedSheets.Count];
                for (int i = 0; i < selectedSheets.Count; i++)
                {
                    sheetProperties[i] = GetSheetDisplayProperties(selectedSheets[i]);
                }

                UpdateSheetRendererDisplayInfo(sheetProperties);
                propertyGrid.SelectedObjects = sheetProperties;
            }
        }
        /// <summary>
        /// Fills the renderer's text overlay with a settings summary, or clears it for null. The
        /// lines are 0 title, 1 blank, 2 pages selected, 3 blank and 4 column header, then one line
        /// per printer and paper group, a tab-only line and the total. Styling is keyed to those
        /// positions, so with no groups there are 7 lines and styles go to 0, 4, 5 and 6.
        /// </summary>
        private void UpdateSheetRendererDisplayInfo(object[] sheetProperties)
        {
            if (sheetProperties != null)
            {
                string info = Strings.Text(Strings.ID.PRINTSESSION_SETTINGS_OVERVIEW) + "\n\n";
                // The total is summed from the list view's selected sheets, not from the objects
                // passed in. PropertyGrid_PropertyValueChanged writes edits back to the sheets
                // before it calls this.
                int totalQuantity = GetTotalSheetQuantity(sheetListView.SelectedSheets);

                info += string.Format(Strings.Text(Strings.ID.PRINTSESSION_PAGES_SELECTED), sheetProperties.Length, LayoutPagePrimitives.Count);
                info += "\n\n" + Strings.Text(Strings.ID.PRINTSESSION_PRINTER) + "\t" + Strings.Text(Strings.ID.PRINTSESSION_SHEETTYPE) + "\t" + Strings.Text(Strings.ID.PRINTSESSION_QUANTITY) + "\n";

                string[] overviewLines = GetSheetSelectionOverview(sheetProperties);
                for (int i = 0; i < overviewLines.Length; i++)
                {
                    info += overviewLines[i] + "\n";
                }

                info += "\t\t\t\n\t" + Strings.Text(Strings.ID.PRINTSESSION_TOTAL) + "\t" + totalQuantity.ToString();

                sheetRenderer.DisplayTextEnable = true;
                // Splitting on newline turns the built string into the overlay's lines, and the
                // style indices below depend on that layout.
                string[] infoLines = info.Split('\n');
                sheetRenderer.DisplayTextLines = infoLines;
                sheetRenderer.DisplayTextLineStyles.Clear();
                sheetRenderer.DisplayTextLineStyles.Add(0, FontStyle.Bold | FontStyle.Underline);
                sheetRenderer.DisplayTextLineStyles.Add(4, FontStyle.Bold | FontStyle.Underline);
                // The tab-only line is underlined as a rule above the total, which is bold.
                sheetRenderer.DisplayTextLineStyles.Add(infoLines.Length - 2, FontStyle.Underline);
                sheetRenderer.DisplayTextLineStyles.Add(infoLines.Length - 1, FontStyle.Bold);
            }
            else
            {
                sheetRenderer.DisplayTextEnable = false;
                sheetRenderer.DisplayTextLines = null;
                sheetRenderer.DisplayTextLineStyles.Clear();
            }

            sheetRenderer.Invalidate();
        }
        /// <summary>
        /// Pushes grid edits into the sheets. With one object the main renderer is reloaded; with
        /// several it keeps its overview text, which is rebuilt from the edited objects. The list
        /// view is refreshed either way, so thumbnails and warnings follow the change.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (propertyGrid.SelectedObjects != null)
            {
                bool updateSheetRenderer = (propertyGrid.SelectedObjects.Length == 1);
                for (int i = 0; i < propertyGrid.SelectedObjects.Length; i++)
                {
                    SetSheetDisplayProperties(propertyGrid.SelectedObjects[i], updateSheetRenderer);
                }
                if (!updateSheetRenderer)
                {
                    UpdateSheetRendererDisplayInfo(propertyGrid.SelectedObjects);
                }
            }
            else if (propertyGrid.SelectedObject != null)
            {
                SetSheetDisplayProperties(propertyGrid.SelectedObject, true);
            }

            sheetListView.UpdateViewItems(layoutPagePrimitives);
        }
        /// <summary>
        /// Categorized alphabetical order is turned back into plain Categorized. Setting the
        /// property raises this event again, but the test then fails and the handler stops.
        /// </summary>
        private void PropertyGrid_PropertySortChanged(object sender, EventArgs e)
        {
            if (propertyGrid.PropertySort == PropertySort.CategorizedAlphabetical)
            {
                propertyGrid.PropertySort = PropertySort.Categorized;
            }
        }

        /// <summary>
        /// Copies the renderer's current scale and offset into the last viewed sheet's plot
        /// properties. It then rebuilds that sheet's grid copy, thumbnail and list entry so they
        /// show the new placement and edge warning.
        /// </summary>
        private void SheetRenderer_SheetTransformChanged(object sender, EventArgs e)
        {
            //If a sheet is visiable, and the renderer transform changes, synch the LayoutSheetPrimitive
            //properties with the current state of the renderer.
            if (lastViewedSheet != null)
            {
                lastViewedSheet.Properties.PlotScale = sheetRenderer.SheetScale;
                lastViewedSheet.Properties.PlotOffsetX = sheetRenderer.SheetOffset.X;
                lastViewedSheet.Properties.PlotOffsetY = sheetRenderer.SheetOffset.Y;
                propertyGrid.SelectedObject = GetSheetDisplayProperties(lastViewedSheet);
                RenderThumnailImage(lastViewedSheet);
                sheetListView.UpdateViewItems(layoutPagePrimitives);
            }
        }
        /// <summary>
        /// A middle click is a shortcut out of Pan or Zoom Window mode: the renderer returns to
        /// Edit, and both commands are unchecked on the toolbar and the menu. Other buttons, or a
        /// middle click already in Edit mode, change nothing here.
        /// </summary>
        private void SheetRenderer_MouseDown(object sender, MouseEventArgs e)
        {
            //If the current mouse drag mode for the sheet renderer is something other
            //than edit, and the middle button is pressed, then automatically revert the
            //mouse drag mode to edit, and update the status for the user.
            if (e.Button == MouseButtons.Middle)
            {
                if (sheetRenderer.UserMouseMode != SheetPrimitiveRenderer.ContentMouseMode.Edit)
                {
                    sheetRenderer.UserMouseMode = SheetPrimitiveRenderer.ContentMouseMode.Edit;
                    SetCommandCheckedState(PrintSessionCommands.ZoomWindow, false);
                    SetCommandCheckedState(PrintSessionCommands.Pan, false);
                }
            }
        }

        /// <summary>
        /// Starts the 100 ms polling timer if it is not running and restarts the quiet period from
        /// now; the timer is created on first use.
        /// </summary>
        private void RequestDetailViewRestore()
        {
            if (detailViewRestoreTimer == null)
            {
                detailViewRestoreTimer = new Timer();
                detailViewRestoreTimer.Interval = 100;
                detailViewRestoreTimer.Tick += DetailViewRestoreTimer_Tick;
            }

            if (!detailViewRestoreTimer.Enabled)
            {
                detailViewRestoreTimer.Start();
            }

            detailViewRestoreStartTick = Environment.TickCount;
        }
        /// <summary>
        /// Stops polling without touching the buffering state or the restore flag.
        /// </summary>
        private void CancelDetailViewRestore()
        {
            if (detailViewRestoreTimer != null)
            {
                detailViewRestoreTimer.Stop();
            }
        }
        /// <summary>
        /// Waits until detailViewRestoreTime milliseconds pass with no new request, then stops
        /// polling. If buffering was switched on for redraws, it repaints and turns buffering off
        /// again, and SetPrimitiveBufferingEnabled(false) also stops the timer through
        /// CancelDetailViewRestore. For example, invalidations at 0 and 600 ms move the start tick
        /// to 600, so the restore happens on the first tick at or after 1600 ms.
        /// </summary>
        private void DetailViewRestoreTimer_Tick(object sender, EventArgs e)
        {
            if ((Environment.TickCount - detailViewRestoreStartTick) >= detailViewRestoreTime)
            {
                detailViewRestoreTimer.Stop();

                if (detailViewNeedsRestore)
                {
                    sheetRenderer.Invalidate();
                    detailViewNeedsRestore = false;
                    SetPrimitiveBufferingEnabled(false);
                }
            }
        }
        /// <summary>
        /// While detail view is on, the first invalidation switches buffering on and schedules its
        /// removal, and later invalidations only push the restore time back. With detail view off
        /// and nothing pending, invalidations are ignored.
        /// </summary>
        private void SheetRenderer_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (toolItem_ToggleDetailView.Checked && !detailViewNeedsRestore)
            {
                SetPrimitiveBufferingEnabled(true);
                detailViewNeedsRestore = true;
                RequestDetailViewRestore();
            }
            else if (detailViewNeedsRestore)
            {
                RequestDetailViewRestore();
            }
        }


        #region IProgressBarTool Members

        /// <summary>
        /// Shows the renderer's progress overlay for values 0 to 100, scaled to a fraction so that
        /// 45 becomes 0.45. Any value outside that range, such as -1, hides and resets the overlay.
        /// Refresh paints at once, and DoEvents keeps the window responsive while the caller works.
        /// </summary>
        void IProgressBarTool.SetProgressBar(int percentComplete, string updateText)
        {
            if (percentComplete >= 0 && percentComplete <= 100)
            {
                sheetRenderer.ProgressIndicatorEnable = true;
                sheetRenderer.ProgressIndicatorValue = percentComplete / 100f;
                sheetRenderer.ProgressIndicatorText = updateText;
            }
            else
            {
                sheetRenderer.ProgressIndicatorEnable = false;
                sheetRenderer.ProgressIndicatorValue = 0;
                sheetRenderer.ProgressIndicatorText = null;
            }
            sheetRenderer.Refresh();
            Application.DoEvents();
        }
        #endregion

        /// <summary>
        /// splitContainer1 is split horizontally and anchored to all four sides, with the status
        /// strip below it. Its top panel holds splitContainer2, with the draw area on the left and
        /// the properties area on the right, and its bottom panel holds the list view area.
        /// InitializeToolbarAndContextCommands later moves splitContainer1 down to make room for
        /// the toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panelDrawArea = new System.Windows.Forms.Panel();
            this.panelPropertiesArea = new System.Windows.Forms.Panel();
            this.panelListViewArea = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 12);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelListViewArea);
            this.splitContainer1.Size = new System.Drawing.Size(753, 526);
            this.splitContainer1.SplitterDistance = 363;
            this.splitContainer1.SplitterWidth = 8;
            this.splitContainer1.TabIndex = 5;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panelDrawArea);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panelPropertiesArea);
            this.splitContainer2.Size = new System.Drawing.Size(753, 363);
            this.splitContainer2.SplitterDistance = 513;
            this.splitContainer2.SplitterWidth = 8;
            this.splitContainer2.TabIndex = 0;
            // 
            // panelDrawArea
            // 
            this.panelDrawArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDrawArea.Location = new System.Drawing.Point(0, 0);
            this.panelDrawArea.Name = "panelDrawArea";
            this.panelDrawArea.Size = new System.Drawing.Size(513, 363);
            this.panelDrawArea.TabIndex = 0;
            // 
            // panelPropertiesArea
            // 
            this.panelPropertiesArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPropertiesArea.Location = new System.Drawing.Point(0, 0);
            this.panelPropertiesArea.Name = "panelPropertiesArea";
            this.panelPropertiesArea.Size = new System.Drawing.Size(232, 363);
            this.panelPropertiesArea.TabIndex = 0;
            // 
            // panelListViewArea
            // 
            this.panelListViewArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelListViewArea.Location = new System.Drawing.Point(0, 0);
            this.panelListViewArea.Name = "panelListViewArea";
            this.panelListViewArea.Size = new System.Drawing.Size(753, 155);
            this.panelListViewArea.TabIndex = 0;
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new System.Drawing.Point(0, 541);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(777, 22);
            this.statusStrip.TabIndex = 6;
            this.statusStrip.Text = "<Print Session Status Info>";
            // 
            // PrintSessionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(777, 563);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.splitContainer1);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "PrintSessionForm";
            this.Text = "<PrintSessionForm>";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Host panels filled at run time: the draw area receives sheetRenderer, the properties
        /// area the property grid and the list view area the sheet list.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panelDrawArea;
        private System.Windows.Forms.Panel panelPropertiesArea;
        private System.Windows.Forms.Panel panelListViewArea;
        /// <summary>
        /// Designer component container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
