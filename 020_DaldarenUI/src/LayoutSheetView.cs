/*
 * Displays a layout sheet: a drawing page whose first group holds ordinary primitives alongside
 * viewport groups that embed other views. UpdateBuffer splits that group into a list of
 * miscellaneous primitives and a collection of per-viewport details, which keep their own switch
 * data and entity visibility from one rebuild to the next. PaintDrawingView and DrawBuffer then
 * draw the page outline and these primitives in draw-order layers. When exactly one viewport group
 * is selected, the switch-tree overrides send visibility edits to that viewport instead of to the
 * sheet. SaveDXFDWG exports the sheet and writes each projection viewport as a numbered bitmap
 * rendered through Render3DViewPort.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

using COLOR = Daldaren.Shared.RuntimeDrawingDataManager.DrawingColorType;
using Daldaren.UI.LocalCommandHandlers;
using static Daldaren.Shared.UI.MultiStateTreeNode;

using DotNetUnits = Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.DXFObject;
using static Daldaren.Utilities.WindowSaver;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI
{
    /// <summary>
    /// Sheet view whose state is rebuilt by UpdateBuffer. Later painting, switch handling and
    /// export read the lists and the selected viewport that UpdateBuffer leaves behind, so
    /// UpdateBuffer must run before them.
    /// </summary>
    public class LayoutSheetView : DrawingView, IRegisterWindow
    {

        /// <summary>
        /// Base tab position; the constructor adds the caller's relative order to it, so a relative
        /// order of 2 gives tab order 16.
        /// </summary>
        private const int DefaultTabOrder = 14;

        /// <summary>
        /// Switch data that applies to the sheet itself. SwitchesUpdated captures it only while no
        /// viewport is selected, and UpdateSwitchTreeDataFromMask restores it in that case.
        /// </summary>
        private SwitchTreeData layoutSwitchData = null;
        /// <summary>
        /// The single selected viewport, or null. UpdateBuffer keeps it only when exactly one
        /// viewport group is selected. Every switch-tree override branches on it.
        /// </summary>
        private EmbeddedViewDrawingDetail selectedViewPort = null;
        /// <summary>
        /// Last group text shown in the title bar. The title is redrawn only when the text changes.
        /// </summary>
        private string currentSheetName;

        /// <summary>
        /// True only for the duration of SaveImageToStream. DrawBuffer copies it into
        /// DrawingInfo.IsPrintPreview.
        /// </summary>
        private bool enablePrintingFileOutput = false;

        /// <summary>
        /// Entity visibility for the sheet's own primitives, used to build the layout-level
        /// VisibilityChecker in DrawBuffer and SaveDXFDWG.
        /// </summary>
        EntityVisibilitySwitches layoutEntityVisibilitySettings = new EntityVisibilitySwitches();

        /// <summary>
        /// Every primitive on the sheet that is not an EmbeddedView. This includes non-view
        /// children of viewport groups. UpdateBuffer clears and refills it.
        /// </summary>
        PrimitiveBuffer miscLayoutPrimitives = new PrimitiveBuffer();
        /// <summary>
        /// Per-viewport details keyed by the viewport group's EntityID. Entries survive rebuilds so
        /// that their switch settings persist.
        /// </summary>
        EmbeddedViewDrawingDetailCollection embeddedViewPrimitives = new EmbeddedViewDrawingDetailCollection();
        /// <summary>
        /// Union of the masks of all viewport groups found in the last UpdateBuffer. Viewports are
        /// drawn or exported only if the layout mask overlaps it.
        /// </summary>
        Mask viewportMask = Mask.None;
        /// <summary>
        /// Once a renderer returns no image, this latches to false. From then on this view instance
        /// skips every 3D viewport render.
        /// </summary>
        private bool enable3d = true;

        public LayoutSheetView(MainFrame parent, IViewRouter viewRouter, int relativeTabOrder)
            : base(parent, viewRouter, ViewType.LayoutSheetView, DefaultTabOrder + relativeTabOrder)
        {
            // Sets size, colour and name before the scroll bars are set up.
            InitializeComponent();
            InitializeScrollBars();
        }

        /// <summary>
        /// Fixes a 150 by 150 minimum size and the window background colour, which Render3DViewPort
        /// also passes to the renderer as its back colour.
        /// </summary>
        private void InitializeComponent()
        {
            this.MinimumSize = new Size(150, 150);
            this.BackColor = SystemColors.Window;
            this.Name = "LayoutSheetView";
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, not from the finalizer
        /// path, then lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Reports the selected viewport's own view type, so callers act on the embedded view. With
        /// no selected viewport it falls back to the sheet's type.
        /// </summary>
        public ViewType ActiveViewPortType
        {
            get
            {
                if (selectedViewPort != null)
                    return selectedViewPort.viewType;
                else
                    return ViewType.LayoutSheetView;
            }
        }


        /// <summary>
        /// Sheet-level switch data. It stays null until SwitchesUpdated runs with no viewport
        /// selected, and DrawBuffer draws nothing while it is null.
        /// </summary>
        public SwitchTreeData LayoutSwitchData
        {
            get
            {
                return layoutSwitchData;
            }
        }

        /// <summary>
        /// Non-viewport primitives gathered by UpdateBuffer. DrawBuffer and SaveDXFDWG scan them
        /// for the first LayoutSheetPolyLine to get the sheet colour.
        /// </summary>
        public PrimitiveBuffer MiscellaneousLayoutPrimitives
        {
            get
            {
                return miscLayoutPrimitives;
            }
        }

        /// <summary>
        /// Replacing the collection discards the saved per-viewport settings. The next UpdateBuffer
        /// recreates details for any viewport groups that no longer have one.
        /// </summary>
        public EmbeddedViewDrawingDetailCollection EmbeddedViewPrimitives
        {
            get
            {
                return embeddedViewPrimitives;
            }
            set
            {
                embeddedViewPrimitives = value;
            }
        }


        /// <summary>
        /// Internal access to the selection. Setting it here bypasses the single-selection rule
        /// that UpdateBuffer applies.
        /// </summary>
        internal EmbeddedViewDrawingDetail SelectedViewPort
        {
            get { return selectedViewPort; }
            set { selectedViewPort = value; }
        }


        /// <summary>
        /// Resource name of the icon for this window.
        /// </summary>
        protected override string WindowIconName
        {
            get
            {
                return "sheets.createNewSheet.ico";
            }
        }

        /// <summary>
        /// Renders one projection viewport through a 3D renderer into grfx. It returns without
        /// drawing if 3D is disabled, no renderer is given, or the view is not a projection view.
        /// </summary>
        private void Render3DViewPort(System.Drawing.Graphics grfx, EmbeddedView embeddedView, I3DRendererType renderer)
        {
            if (!enable3d || renderer == null)
                return;

            
            if (embeddedView.Bookmark.IsProjectionView)
            {
                // World bounds of the embedded model. They drive both the best fit and the
                // recentering below.
                System.Drawing.RectangleF worldBounds = embeddedView.ViewPrimitives.WorldBounds;
                if (embeddedView.Bookmark.BestFit)
                {
                    // Fits the bookmark camera to the model bounds before the camera is handed to
                    // the renderer.
                    ProjectionViewNavigator.BestFit(embeddedView.Bookmark, CubeF.FromRectangle(worldBounds), new SizeF(1f, 1f));
                }
                embeddedView.Bookmark.ViewSubID = 9;
                

                // Lazy initialisation. A freshly initialised renderer has no model, so
                // ModelNeedsUpdate is forced on to make the model be sent below.
                if (!renderer.IsInitialized)
                {
                    renderer.Initialize(this);
                    embeddedView.ModelNeedsUpdate = true;
                }

                // Initialisation can fail quietly, so the state is checked again and the viewport
                // is left blank when it fails.
                if (!renderer.IsInitialized)
                    return;  //STILL CANT INITIALIZE - PUNT!


                renderer.SetCamera(embeddedView.Bookmark);
                renderer.SetBackColor(this.BackColor);

                CheckVisibilityDelegate visCallback = new CheckVisibilityDelegate(IsVisible);
                // Wraps the view primitives with this view's IsVisible callback, so the renderer
                // only receives primitives that pass the size and switch checks.
                Primitive3DCollection modelPrims = new Primitive3DCollection(embeddedView.ViewPrimitives, visCallback);

                // Negated centre of the model bounds. Bounds at X=10, Y=20, W=40, H=60 give a
                // translation of (-30, -50), which moves the model centre to the origin.
                float viewbuffworldcenterX = -worldBounds.X - (worldBounds.Width / 2);
                float viewbuffworldcenterY = -worldBounds.Y - (worldBounds.Height / 2);

                renderer.TranslateWorld(viewbuffworldcenterX, viewbuffworldcenterY, 0f);


                //TRANSFORM THE 0,0 and 1,1 POINTS....FIND DIFFERENCE 
                //CONVERSION TO PAGE =  PIXLES WITH RESPECT DPI

                PointF[] testpts = new PointF[2] { new PointF(0f, 0f), new PointF(1f, 1f) };
                // Mapping (0,0) and (1,1) into device space gives the device units per world unit
                // along each axis, and widthplot stores that difference.
                TransformPoints(grfx, CoordinateSpace.Device, testpts);

                SizeF widthplot = new SizeF(testpts[1].X - testpts[0].X, testpts[1].Y - testpts[0].Y);
                //SIZE IN PIXELS SO We cannot see the differences because it scales
                RectangleF dispBounds = embeddedView.Bounds;
                //make it smaller and shift to make 3D Image perfectly fit in the view port
                dispBounds.Width *= .96f;
                // Shrinks the viewport to 96% of its size. For a width of 100 this gives 96, and X
                // then shifts by 2 so the image stays centred.
                dispBounds.Height *= .96f;
                dispBounds.X = dispBounds.X + (System.Math.Abs(embeddedView.Bounds.Width) - System.Math.Abs(dispBounds.Width))/2;
                // Y moves the opposite way to X, by half the lost height, which matches the sign
                // used for the viewport bounds in Y.
                dispBounds.Y = dispBounds.Y - (System.Math.Abs(embeddedView.Bounds.Height) - System.Math.Abs(dispBounds.Height))/2;

                // Pixel size of the image: the display bounds multiplied by the device units per
                // world unit, made positive because the bounds can have negative extents.
                Size renderSize = new Size((int)System.Math.Abs(dispBounds.Width * widthplot.Width), (int)System.Math.Abs(dispBounds.Height * widthplot.Height));
                // The global colour mode is switched to Screen for the model upload and the
                // render, and restored right afterwards, so other drawing keeps its mode.
                COLOR oldColorSetting = RuntimeDrawingDataManager.ColorRuntimeDrawingDataType;

                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = COLOR.Screen;
                // The model is re-sent only when it has been flagged, which happens after the
                // renderer is initialised or after UpdateViewPortSwitchInfo changes the switches.
                // Otherwise the renderer reuses the model it already has.
                if (embeddedView.ModelNeedsUpdate)
                {
                    renderer.SetModelPrimitives(modelPrims);
                    embeddedView.ModelNeedsUpdate = false; 
                
                }
                 Image imageRenderer = renderer.RenderImage(renderSize);
               
                
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = oldColorSetting;
                // A null image disables every later 3D render in this view, not just this
                // viewport.
                if (imageRenderer == null)
                {
                    //something strange happened...turn off 3d rendering
                    enable3d = false;
                    return;
                }

                System.IO.MemoryStream tmpStream = new System.IO.MemoryStream();
                // The rendered image is saved to memory as a GIF and loaded back, and that
                // reloaded copy is what gets drawn into the display bounds.
                imageRenderer.Save(tmpStream, System.Drawing.Imaging.ImageFormat.Gif);

                Image imgBuf = Image.FromStream(tmpStream);
                grfx.DrawImage(imgBuf, dispBounds);

                // Both images and the stream are released here. The reloaded image depends on the
                // stream, so the image is disposed before the stream.
                imgBuf.Dispose();
                imageRenderer.Dispose();
                tmpStream.Close();
                tmpStream.Dispose();
            }
        }


        /// <summary>
        /// Finds the largest uniform scale at which worldBounds fits the clip area, and centres pan
        /// and look-at on the bounds. Zoom is reset to 0. It does nothing without a graphics object
        /// or a drawing buffer.
        /// </summary>
        protected void SetScaleForBestfitViewport(Graphics grfx,
            RectangleF worldBounds,
            ref float currentScale, ref float currentZoomValue,
            ref PointF currentLookAtPoint, ref PointF currentPanPosition)
        {
            if (grfx == null || DrawingBuffer == null)
                return;

            // The page unit must be set first, because VisibleClipBounds below is reported in it.
            grfx.PageScale = 1f;
            grfx.PageUnit = DrawingBuffer.ModelUnits;


            float scaleX = grfx.VisibleClipBounds.Width / worldBounds.Width;
            float scaleY = grfx.VisibleClipBounds.Height / worldBounds.Height;
            // Takes the smaller ratio so that both axes fit. For a 10 by 8 clip and 20 by 10
            // bounds, scaleX is 0.5 and scaleY is 0.8, so the scale is 0.5.
            currentScale = (scaleX > scaleY) ? scaleY : scaleX;
            currentZoomValue = 0;

            currentPanPosition = currentLookAtPoint = new PointF((worldBounds.Left + worldBounds.Right) / 2, (worldBounds.Top + worldBounds.Bottom) / 2);
        }

        /// <summary>
        /// Builds the transform from viewport world coordinates to the page from scale, zoom and
        /// pan. It expects a non-null DrawingBuffer and is meant to run after
        /// SetScaleForBestfitViewport has filled in its ref values.
        /// </summary>
        protected void SetupAllTransformsViewport(Graphics grfx,
            RectangleF worldBounds,
            ref float currentScale, ref float currentZoomValue,
            ref PointF currentLookAtPoint, ref PointF currentPanPosition)
        {
            // Starts from the identity so that the scale, rotation and translation below do not
            // pile up on an earlier transform.
            grfx.ResetTransform();
            grfx.PageScale = 1f;
            grfx.PageUnit = DrawingBuffer.ModelUnits;

            PointF[] viewPortpoints = new PointF[] { new PointF(grfx.VisibleClipBounds.Left, grfx.VisibleClipBounds.Top),
                                        new PointF(grfx.VisibleClipBounds.Right, grfx.VisibleClipBounds.Bottom) };
            float clientCenterX = (viewPortpoints[1].X + viewPortpoints[0].X) / 2;
            float clientCenterY = (viewPortpoints[1].Y + viewPortpoints[0].Y) / 2;

            // Each zoom step halves or doubles the scale. A zoom of -2 gives 0.25, a zoom of 2
            // gives 1/0.25 = 4, and a zoom of 0 gives 1.
            float zoomAmount = (float)System.Math.Pow(0.5, System.Math.Abs((double)currentZoomValue));
            if (currentZoomValue > 0)
            {
                zoomAmount = 1f / (float)zoomAmount;		// if you're more zoomed in, you 
                // want a bigger scale so you get 
                // bigger things

            }

            float currScale = currentScale * zoomAmount;
            if (currScale != 0)
            {
                // A scale of 0 is skipped. The 0.98 factor leaves a small margin around the fitted
                // content.
                grfx.ScaleTransform(currScale * 0.98F, currScale * 0.98F); //slightly smaller
            }

            //-------ASSUMES INSIDE OUT INSPECTION with Y-up--------//
            //need to flip for in/out do it by applying negative x scale
            // and shifting material - and rotoate 180
            grfx.RotateTransform(180f);
            // Rotating 180 degrees, translating by the height and mirroring X together flip the
            // content vertically into the Y-up convention noted above.
            grfx.TranslateTransform(0f, -worldBounds.Height);
            grfx.ScaleTransform(-1f, 1f);
            //should be the identity (at zoom level 0)
            PointF[] ptArray = new PointF[] { currentPanPosition };
            TransformPoints(grfx, CoordinateSpace.Page, ptArray);
            float dX = ptArray[0].X;
            float dY = ptArray[0].Y;
            // The pan point is mapped through the transform built so far, then an appended
            // translation moves it to the clip centre, so the pan position ends up in the middle.
            grfx.TranslateTransform(-dX + clientCenterX, -dY + clientCenterY, System.Drawing.Drawing2D.MatrixOrder.Append);

        }

        /// <summary>
        /// Exports the sheet through DXFObject.SaveViewAs. Projection viewports are written as
        /// separate bitmaps, other viewports are passed in as embedded view info, and it does
        /// nothing without a drawing buffer.
        /// </summary>
        public override void SaveDXFDWG(SaveAsDXFArgs args)
        {
            // Collects the non-projection viewports, each paired with its own visibility checker,
            // for the DXF writer.
            ArrayList embeddedViewList = new ArrayList();

            if (DrawingBuffer != null)
            {
                RuntimeDrawingDataManager.DrawingColorType savedColorType = RuntimeDrawingDataManager.ColorRuntimeDrawingDataType;
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = RuntimeDrawingDataManager.DrawingColorType.Screen;

                
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = savedColorType;

                
                // Viewports are handled only if the layout's mask overlaps the mask of at least
                // one viewport group. Otherwise the list stays empty and no bitmaps are written.
                if ((LayoutSwitchData.OverallMask & viewportMask)!= Mask.None)
                {
                    int snapShotCount = 0;
                    foreach (EmbeddedViewDrawingDetail embeddedViewInfo in EmbeddedViewPrimitives)
                    {

                        //save out a bmp for the project view
                        if (embeddedViewInfo.embeddedViewPrimitive.Bookmark.IsProjectionView)
                        {
                            //set size
                            RectangleF preBounds = new RectangleF(0f, 0f, 0f, 0f);
                            // Normalises the viewport bounds. A negative width or height moves the
                            // origin by that amount and the size becomes positive, so width -4 at
                            // X=10 becomes width 4 at X=6.
                            preBounds = new RectangleF(embeddedViewInfo.embeddedViewPrimitive.Bounds.Location, embeddedViewInfo.embeddedViewPrimitive.Bounds.Size);
                            float tmpX = (embeddedViewInfo.embeddedViewPrimitive.Bounds.Width < 0) ? embeddedViewInfo.embeddedViewPrimitive.Bounds.Width : 0;
                            float tmpY = (embeddedViewInfo.embeddedViewPrimitive.Bounds.Height < 0) ? embeddedViewInfo.embeddedViewPrimitive.Bounds.Height : 0;
                            preBounds.Offset(tmpX, tmpY);
                            preBounds.Height = System.Math.Abs(preBounds.Height);
                            preBounds.Width = System.Math.Abs(preBounds.Width);

                            RectangleF printBounds = new RectangleF(0f, 0f, 0f, 0f);
                            // The longer side is set to the page length. Bounds of 20 by 10 give
                            // lengthMax 8.5, a print height of 8.5 and a width of 8.5 * 2 = 17.
                            float lengthMax = (preBounds.Width > preBounds.Height) ? 8.5f : 11;
                            printBounds.Height = System.Math.Abs(lengthMax);
                            printBounds.Width = System.Math.Abs(lengthMax * (preBounds.Width / preBounds.Height));


                            int densityImage = 48;
                            Image storeImage = null;
                            // At 48 pixels per unit, a 17 by 8.5 print area becomes an 816 by 408
                            // bitmap.
                            storeImage = new Bitmap((int)(printBounds.Width * densityImage), (int)(printBounds.Height * densityImage));
                            Graphics imageGFX = Graphics.FromImage(storeImage);
                            // Inch units make the print bounds and the clip line up with the
                            // 48-per-inch bitmap.
                            imageGFX.PageUnit = GraphicsUnit.Inch;
                            imageGFX.SetClip(printBounds);    //0,0,8.5 x 11


                            float scale = 1.0f;
                            float zoomValue = 0;
                            PointF pan = new PointF(0f, 0f); //center of scale
                            PointF lookAt = new PointF(0f, 0f);

                            // Best fit first supplies the scale and centre, which the transform
                            // setup then uses. In this call pan and look-at are passed in swapped
                            // positions, but both receive the same centre.
                            SetScaleForBestfitViewport(imageGFX, preBounds, ref scale, ref zoomValue, ref pan, ref lookAt);
                            SetupAllTransformsViewport(imageGFX, preBounds, ref scale, ref zoomValue, ref pan, ref lookAt);

                            // Clears the clipped area to white before the 3D image is drawn over
                            // it.
                            imageGFX.FillRectangle(Brushes.White, imageGFX.VisibleClipBounds);  //need to let 3D flush

                            if (embeddedViewInfo.ProjectionViewer == null)
                            {

                                // Picks the renderer type whose name matches the bookmark's
                                // ViewInfo. With several matches the last one wins, and with none
                                // index 0 is used.
                                int indexRenderer = 0;
                                for (int j = 0; j < View3DCommandHandler.RendererNames.Length; j++)
                                    if (View3DCommandHandler.RendererNames[j] == embeddedViewInfo.embeddedViewPrimitive.Bookmark.ViewInfo)
                                        indexRenderer = j;
                                // The renderer is cached on the detail and reused by later
                                // exports. UpdateBuffer clears it when the viewport's ViewInfo
                                // changes.
                                embeddedViewInfo.ProjectionViewer = Activator.CreateInstance(View3DCommandHandler.I3DRendererTypes[indexRenderer]) as I3DRendererType;
                            }

                           // Renders this viewport into the bitmap using the transform set up
                           // above.
                           Render3DViewPort(imageGFX, embeddedViewInfo.embeddedViewPrimitive, embeddedViewInfo.ProjectionViewer);


                            imageGFX.Dispose();
                            snapShotCount++;
                            string dispString = args.FileName;
                            int numIndex = dispString.LastIndexOf(@".");
                            // Each bitmap name is the export file name with its text after the
                            // last dot replaced by a counter and .bmp, so plan.dxf gives
                            // plan1.bmp, plan2.bmp and so on. The name must contain a dot.
                            dispString = dispString.Substring(0, numIndex) + snapShotCount.ToString() + @".bmp";
                            storeImage.Save(dispString, ImageFormat.Bmp);
                            storeImage.Dispose();
                        }
                        else
                        {
                            // Non-projection viewports are handed to the DXF writer with their own
                            // masks and entity visibility.
                            embeddedViewList.Add(new EmbeddedViewInfo(embeddedViewInfo.embeddedViewPrimitive, embeddedViewInfo.GetVisibilityChecker()));
                        }
                    }
                }

                //save background color set
                Mask savedBackColor = DrawingBuffer.BackgroundColorHint;
                // The sheet background hint is swapped for the fill mask of the first
                // LayoutSheetPolyLine, if there is one. The saved value is put back after export.
                Mask tmpBackColor = savedBackColor;

                foreach (Primitive prim in MiscellaneousLayoutPrimitives)
                {
                    if (prim is LayoutSheetPolyLine)
                    {
                        tmpBackColor = RuntimeDrawingDataManager.GetRuntimeDrawingData((prim as LayoutSheetPolyLine).FillMask).Mask;
                        break;
                    }
                }
                DrawingBuffer.BackgroundColorHint = tmpBackColor;

                DXFObject.DXFObject dxfobject = new DXFObject.DXFObject();

                // Sheet-level checker built from the layout mask and the sheet's entity
                // visibility.
                VisibilityChecker visibilityChecker = new VisibilityChecker(LayoutSwitchData.OverallMask, layoutEntityVisibilitySettings);
                dxfobject.SaveViewAs(args.FileName, DrawingBuffer, ViewRouter, ExportSelectionType.AsLayout2003, visibilityChecker, embeddedViewList);
                //return bkcolor
                DrawingBuffer.BackgroundColorHint = savedBackColor;
            }
        }

        /// <summary>
        /// Applies switch-tree changes either to the sheet or to the selected viewport, then
        /// publishes the sheet's overall mask to the router.
        /// </summary>
        public override void SwitchesUpdated(VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, TriStateSwitchTreeNode rootObject, TriStateSwitchTreeNode nodeUpdated)
        {
            base.SwitchesUpdated(entityVisibilityNodes, rootObject, nodeUpdated);

            // Apply collaboration rules to this view's switch data.
            ViewType viewType = (SelectedViewPort == null) ? ViewType : SelectedViewPort.viewType;
            // Under collaboration rules the overall mask is filtered for the view type in effect,
            // which is the selected viewport's type or else the sheet's type.
            if (ViewRouter.RespectCollaborationRules(viewType))
                switchData.OverallMask = FilterViewerLimitedVisibilityMask(switchData.OverallMask, viewType);

            if (selectedViewPort == null)
            {
                // With no viewport selected, the current switch data becomes the sheet's own data.
                layoutSwitchData = VisibilitySwitchData;
            }
            else
            {
                // Copies the tree's checks into the viewport's entity visibility. A checked
                // category shows all its children, an indeterminate one shows only checked
                // children, and any other status hides them. Each child node's Tag must hold a
                // Guid.
                foreach (TriStateSwitchTreeNode cat in MainFrm.SwitchTree.EntityVisibilityNodes)
                {
                    foreach (TriStateSwitchTreeNode st in cat.Nodes)
                    {
                        bool vis = false;
                        if (cat.Status == CheckStatus.Checked)
                            vis = true;
                        else if (cat.Status == CheckStatus.Indeterminate)
                            vis = (st.Status == CheckStatus.Checked) ? true : false;

                        SelectedViewPort.EntityVisibilitySettings.SetVisibility((Guid)st.Tag, vis);
                    }
                }
                // Pushes the new entity visibility to the router and flags the viewport's model
                // for rebuild.
                UpdateViewPortSwitchInfo();
            }

            // The router always receives the sheet's mask, even when the edit was applied to a
            // viewport.
            ViewRouter.VisibiltyMask = LayoutSwitchData.OverallMask;
        }


        /// <summary>
        /// Sends the current switch data to the router for the selected viewport and marks its 3D
        /// model stale. It does nothing when no viewport is selected.
        /// </summary>
        internal void UpdateViewPortSwitchInfo()
        {
            
            if (selectedViewPort != null)
            {
                
                SwitchInfoCollection vpSwitchInfo = SwitchInfoCollection.FromRuntimeDrawingData(VisibilitySwitchData.ToRuntimeDrawingData(selectedViewPort.viewType));
                if (ViewRouter.RespectCollaborationRules(selectedViewPort.viewType))
                {
                    // Under collaboration rules, a filter built from the full mask limits what
                    // this viewport type may show.
                    Mask customMask = FilterViewerLimitedVisibilityMask(Mask.All, selectedViewPort.viewType);
                    vpSwitchInfo.CustomVisibilityFilterMask = customMask;
                }

                vpSwitchInfo.ViewType = selectedViewPort.viewType;
                ViewRouter.UpdateEntityVisibility(selectedViewPort.ViewportID, vpSwitchInfo, SelectedViewPort.EntityVisibilitySettings);
                // Stores the switch data on the viewport, so that UpdateSwitchTreeDataFromMask can
                // restore it when this viewport is active.
                SelectedViewPort.VisibilitySwitchData = VisibilitySwitchData;

                //do this to trigger model updates
                selectedViewPort.embeddedViewPrimitive.SwitchSettings = vpSwitchInfo;
                // Render3DViewPort re-sends the model only when this flag is set.
                selectedViewPort.embeddedViewPrimitive.ModelNeedsUpdate = true;
            }
        }

        /// <summary>
        /// Points the switch data at the sheet's or the selected viewport's data before the base
        /// class applies the mask, then syncs the viewport.
        /// </summary>
        public override void UpdateSwitchTreeDataFromMask(Mask overallMask)
        {
            if (selectedViewPort == null)
                switchData = layoutSwitchData;
            else
                switchData = selectedViewPort.VisibilitySwitchData;

            base.UpdateSwitchTreeDataFromMask(overallMask);
            UpdateViewPortSwitchInfo();
        }

        /// <summary>
        /// With a viewport selected, category status goes into that viewport's own dictionary
        /// instead of the base tree state.
        /// </summary>
        protected override void SetEntityNodeStatus(SwitchCategory cat, CheckStatus status)
        {
            if (selectedViewPort == null)
                base.SetEntityNodeStatus(cat, status);
            else
                selectedViewPort.EntityNodeStatus[cat] = status;
        }

        /// <summary>
        /// A category not yet recorded for the selected viewport reads as Indeterminate.
        /// </summary>
        protected override CheckStatus GetEntityNodeStatus(SwitchCategory cat)
        {
            if (selectedViewPort == null)
                return base.GetEntityNodeStatus(cat);
            else
            {
                if (selectedViewPort.EntityNodeStatus.ContainsKey(cat))
                    return selectedViewPort.EntityNodeStatus[cat];
                else
                    return CheckStatus.Indeterminate;
            }
        }

        /// <summary>
        /// True only if a viewport is selected, its settings contain the id, and that id is marked
        /// visible.
        /// </summary>
        private bool GetViewPortEntityVisibility(Guid id)
        {
            return (null != selectedViewPort) && (selectedViewPort.EntityVisibilitySettings.Contains(id)) &&
                (selectedViewPort.EntityVisibilitySettings.IsVisible(id));
        }

        /// <summary>
        /// Finds the colour/line-style set by name in the job portal's collection.
        /// </summary>
        private ColorLineStyleSet GetColorLineStyleSet(string colorLineStyleName)
        {
            return ViewRouter.JobPortalEx().ColorLineStyleSets.Find(colorLineStyleName);
        }

        /// <summary>
        /// After the base paint, draws the page outline with a translucent drop shadow. When the
        /// sheet group carries print properties, the page size comes from those properties instead
        /// of the drawing extents.
        /// </summary>
        protected override void PaintDrawingView(Graphics grfx)
        {
            base.PaintDrawingView(grfx);

            // paint the view border
            RectangleF worldBounds = DrawingBuffer.WorldBounds;

            if (drawingbuffer.Count > 0)
            {
                GroupPrimitive group = drawingbuffer.FirstGroup;

                if (null != group)
                {
                    bool landscape = false;
                    float width = worldBounds.Width;
                    float height = worldBounds.Height;
                    string printerName = "";
                    string paperName = "";
                    string colorLineStyleName = "";

                    if ((group.ContainsPrimitiveInfo) &&
                        (group.PrimitiveInfo.Contains(Strings.Text(Strings.ID.LayoutSheetPrintProperties))))
                    {
                        GetPrintPageInformation(group, ref printerName, ref paperName, ref landscape, ref width, ref height, ref colorLineStyleName);

                        // Stored sizes are divided by 100 and then by 12 and read as feet, so a
                        // width of 850 gives 8.5/12 feet, which is 8.5 inches.
                        float imageScaleX = UnitsFactory.DefaultInstance.DistanceToInternal(width / 100 / 12, DotNetUnits.LengthUnits.Feet);
                        float imageScaleY = UnitsFactory.DefaultInstance.DistanceToInternal(height / 100 / 12, DotNetUnits.LengthUnits.Feet);

                        if (landscape)
                        {
                            // we need to swap the x/y scales for landscape
                            GenericUtilities.Swap<float>(ref imageScaleX, ref imageScaleY);
                        }

                        // ignore the drawing extents if we have a printer defined - otherwise
                        // the color set may be affected by what is drawn in this sheet model.
                        worldBounds = new RectangleF(0f, 0f, imageScaleX, imageScaleY);

                        // Activates the plot colour data for the sheet's named colour/line-style
                        // set.
                        RuntimeDrawingDataManager.SetPlotDrawingData(colorLineStyleName, GetColorLineStyleSet(colorLineStyleName));
                    }
                }
            }

            // Shadow thickness is 1/60 of the page width, with a half-thickness inset. A width of
            // 12 gives a 0.2 shadow and a 0.1 inset.
            float rWidth = worldBounds.Width / 60;
            float lWidth = rWidth / 2;

            RectangleF rightShadow = new RectangleF(worldBounds.Right, worldBounds.Top, rWidth, worldBounds.Height - lWidth);
            RectangleF bottomShadow = new RectangleF(worldBounds.Left + lWidth, worldBounds.Top - rWidth, worldBounds.Width + lWidth, rWidth);
            Brush brush = new SolidBrush(Color.FromArgb(64, Color.Black));

            grfx.FillRectangle(brush, rightShadow);
            grfx.FillRectangle(brush, bottomShadow);

            // A zero-width pen draws the outline one device pixel wide at any zoom.
            Pen pen = new Pen(Color.DarkGray, 0);
            pen.Width = 0;
            grfx.DrawRectangle(pen, worldBounds.Left, worldBounds.Top, worldBounds.Width, worldBounds.Height);

            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Rebuilds the sheet from its first group: it sorts children into miscellaneous primitives
        /// and viewport details, then finishes the update for either the single selected viewport
        /// or the sheet.
        /// </summary>
        protected override bool UpdateBuffer()
        {
            bool success = base.UpdateBuffer();
            GroupPrimitive group = DrawingBuffer.FirstGroup;

            if (null != group)
            {
                int ViewPortCount = 0;
                MiscellaneousLayoutPrimitives.Clear();
                // Mark and sweep. Every detail is marked inactive, each viewport found below is
                // marked active again, and DeleteInactiveItems drops the rest, which keeps
                // settings for viewports that still exist.
                EmbeddedViewPrimitives.FlagAllAsInactive();
                viewportMask = Mask.None;

                if (group.Text != currentSheetName)
                {
                    currentSheetName = group.Text;
                    DisplayTitlebar();
                }

                foreach (Primitive primitive in group.Primitives)
                {
                    GroupPrimitive primGroup = primitive as GroupPrimitive;
                    // Top-level primitives that are not groups are always treated as sheet
                    // content.
                    if (primGroup == null)
                    {
                        MiscellaneousLayoutPrimitives.Add(primitive);
                        continue;
                    }

                    bool isViewPortGroup = false;
                    // A group counts as a viewport group if any of its direct children is an
                    // EmbeddedView.
                    foreach (Primitive pG in primGroup.Primitives)
                    {
                        if (pG is EmbeddedView)
                        {
                           
                            isViewPortGroup = true;
                            break;
                        }
                    }

                    if (isViewPortGroup)
                    {
                        foreach (Primitive subPrim in primGroup.Primitives)
                        {
                            EmbeddedView embeddedViewPrim = subPrim as EmbeddedView;
                            if (null != embeddedViewPrim)
                            {
                                bool createNewEmbeddedViewPrimitive = false;
                                // The detail is looked up by the group's EntityID, so several
                                // views inside one group share a single detail.
                                EmbeddedViewDrawingDetail detail = EmbeddedViewPrimitives.Find(primGroup.EntityID);
                                if (null == detail)
                                {
                                    detail = new EmbeddedViewDrawingDetail();
                                    
                                    EmbeddedViewPrimitives.Add(detail);
                                    createNewEmbeddedViewPrimitive = true;
                                }
                                else
                                {
                                    // A changed view type means the switch data has to be
                                    // regenerated for the new type.
                                    if (detail.viewType != embeddedViewPrim.SwitchSettings.ViewType)
                                        createNewEmbeddedViewPrimitive = true;
                                    if (detail.embeddedViewPrimitive.Bookmark.ViewInfo != embeddedViewPrim.Bookmark.ViewInfo)
                                    {
                                        //recreate new viewer
                                        detail.ProjectionViewer = null;
                                    }
                                }

                                if (createNewEmbeddedViewPrimitive)
                                {

                                    // Fresh switch data for the combined sheet and viewport type,
                                    // with that type's scheme names loaded and the first one
                                    // selected.
                                    detail.VisibilitySwitchData = GenerateJobSwitchTreeData(ViewType | embeddedViewPrim.SwitchSettings.ViewType);
                                    List<string> viewTypeSchemeNames = mainFrame.ActiveViewRouter.GetVisibilitySwitchSchemeNames(ViewType.LayoutSheetView | embeddedViewPrim.SwitchSettings.ViewType);
                                    detail.VisibilitySwitchData.SchemeList.AddRange(viewTypeSchemeNames);
                                    detail.VisibilitySwitchData.SelectedIndex = 0;
                                }

                                detail.IsActive = true;

                                // Syncs the view's switch settings and the detail's switch data in
                                // both directions, then derives the overall mask from the
                                // resulting drawing data.
                                RuntimeDrawingData[] drawData = detail.VisibilitySwitchData.ToRuntimeDrawingData(embeddedViewPrim.SwitchSettings.ViewType);
                                embeddedViewPrim.SwitchSettings.UpdateRuntimeDrawingData(drawData);
                                detail.VisibilitySwitchData.UpdateFromRuntimeDrawingData(drawData);
                                detail.VisibilitySwitchData.OverallMask = GenerateVisibilityMask(drawData);

                                detail.viewPortGroupPrimitive = primGroup;
                                detail.embeddedViewPrimitive = embeddedViewPrim;
                                detail.EntityVisibilitySettings = embeddedViewPrim.EntityVisibilitySettings;
                                detail.viewType = embeddedViewPrim.SwitchSettings.ViewType;
                                // Counts selected viewport groups. Only one selection makes a
                                // viewport active below.
                                if (primGroup.Selected)
                                {
                                    ViewPortCount++;
                                    selectedViewPort = detail;
                                }
                                // The viewport mask is the union of the masks of all viewport
                                // groups seen.
                                viewportMask |= primGroup.Mask;

                            }
                            else
                                MiscellaneousLayoutPrimitives.Add(subPrim);
                        }
                    }
                    else
                        MiscellaneousLayoutPrimitives.Add(primGroup);
                }

                // Removes details for viewport groups that were not found in this rebuild.
                EmbeddedViewPrimitives.DeleteInactiveItems();


                if ((ViewPortCount == 1)&&(null != selectedViewPort))
                {
                    // With exactly one selected viewport, the buffer mask comes from that
                    // viewport's own primitives and a switch-tree rebuild is requested.
                    MaskOfAllPrimitivesInBuffer = CompleteUpdate(selectedViewPort.embeddedViewPrimitive.ViewPrimitives);
                    //if switchtree update is pending
                    // rebuild everything
                    needSwitchTreeUpdate = true;
                }
                else
                {
                    // Zero or several selections clear the active viewport. The mask then covers
                    // the sheet primitives plus all viewport group masks.
                    selectedViewPort = null;
                    MaskOfAllPrimitivesInBuffer = CompleteUpdate(MiscellaneousLayoutPrimitives);
                    MaskOfAllPrimitivesInBuffer |= viewportMask;
                }
            }

            return success;
        }

        /// <summary>
        /// Starts from the full mask and lets each drawing-data entry filter it in turn. An empty
        /// array returns Mask.All.
        /// </summary>
        public Mask GenerateVisibilityMask(RuntimeDrawingData[] switchInfo)
        {
            Mask overallMask = Mask.All;
            for (int i = 0; i < switchInfo.Length; i++)
            {
                switchInfo[i].FilterDrawingMask(ref overallMask);
            }
            return overallMask;

        }


        /// <summary>
        /// Draws the sheet in three passes: primitives ordered before the viewports, then each
        /// viewport with its own visibility checker, then the remaining primitives with the sheet
        /// checker restored.
        /// </summary>
        protected override void DrawBuffer(Graphics grfx)
        {
            
            if ((DrawingBuffer != null) && (LayoutSwitchData != null))
            {
                RectangleF worldBounds = DrawingBuffer.WorldBounds;

                if (drawingbuffer.Count > 0)
                {
                    GroupPrimitive group = drawingbuffer.FirstGroup;

                    if (null != group)
                    {
                        bool landscape = false;
                        float width = worldBounds.Width;
                        float height = worldBounds.Height;
                        string printerName = "";
                        string paperName = "";
                        string colorLineStyleName = "";

                        if (group.ContainsPrimitiveInfo && group.PrimitiveInfo.Contains(Strings.Text(Strings.ID.LayoutSheetPrintProperties)))
                        {
                            GetPrintPageInformation(group, ref printerName, ref paperName, ref landscape, ref width, ref height, ref colorLineStyleName);

                            float imageScaleX = UnitsFactory.DefaultInstance.DistanceToInternal(width / 100 / 12, DotNetUnits.LengthUnits.Feet);
                            float imageScaleY = UnitsFactory.DefaultInstance.DistanceToInternal(height / 100 / 12, DotNetUnits.LengthUnits.Feet);

                            if (landscape)
                            {
                                // we need to swap the x/y scales for landscape
                                GenericUtilities.Swap<float>(ref imageScaleX, ref imageScaleY);
                            }

                            // ignore the drawing extents if we have a printer defined - otherwise
                            // the color set may be affected by what is drawn in this sheet model.
                            worldBounds = new RectangleF(0f, 0f, imageScaleX, imageScaleY);

                            RuntimeDrawingDataManager.SetPlotDrawingData(colorLineStyleName, GetColorLineStyleSet(colorLineStyleName));
                        }
                    }
                }

                // convert points to internal units.
                float dWorldWidth = worldBounds.Width * 12.0f;
                PointF[] ptArray = new PointF[]
            {
                new PointF(worldBounds.X, worldBounds.Y),
                new PointF(worldBounds.X + worldBounds.Width, worldBounds.Y + worldBounds.Height)
            };
                TransformPoints(grfx, CoordinateSpace.Device, ptArray);
                // Zoom is the device width of the page divided by DpiX and by that width. A page
                // spanning 960 device units at 96 DPI with world width 10/12 gives 10 / 10 = 1.
                float zoom = System.Math.Abs(ptArray[1].X - ptArray[0].X) / grfx.DpiX / dWorldWidth;

                // White unless the first LayoutSheetPolyLine supplies a fill colour.
                Color backColor = Color.White;

                // find the color set for this sheet
                foreach (Primitive prim in MiscellaneousLayoutPrimitives)
                {
                    if (prim is LayoutSheetPolyLine)
                    {
                        backColor = RuntimeDrawingDataManager.GetRuntimeDrawingData((prim as LayoutSheetPolyLine).FillMask).Color;
                        break;
                    }
                }

                DrawingInfo drawInfo = new DrawingInfo(backColor);
                drawInfo.Grfx = grfx;
                drawInfo.VisibilityCheckCallback = new CheckVisibilityDelegate(IsVisible);
                drawInfo.Zoom = zoom;
                drawInfo.IsPrintPreview = enablePrintingFileOutput;

                // Sheet-level checker for the first pass.
                visibilityChecker = new VisibilityChecker(LayoutSwitchData.OverallMask, layoutEntityVisibilitySettings);

                COLOR savedColorType = RuntimeDrawingDataManager.ColorRuntimeDrawingDataType;
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = COLOR.Screen;

                // The first viewport group's draw-order hint splits the miscellaneous primitives
                // into the first and last passes. With no viewports the LayoutViewPort hint is
                // used.
                Primitive.DrawingOrderHint viewportOrderHint = (EmbeddedViewPrimitives.Count > 0) ? EmbeddedViewPrimitives[0].viewPortGroupPrimitive.DrawOrderHint : Primitive.DrawingOrderHint.LayoutViewPort;
                List<Primitive> deferredDrawPrimitives = new List<Primitive>();
                foreach (Primitive primitive in MiscellaneousLayoutPrimitives)
                {
                    if (primitive.DrawOrderHint < viewportOrderHint)
                        DrawPrimitive(primitive, drawInfo);
                    else
                        deferredDrawPrimitives.Add(primitive);
                }

                if ((LayoutSwitchData.OverallMask & viewportMask)!= Mask.None)
                {
                    
                    foreach (EmbeddedViewDrawingDetail viewportDetail in EmbeddedViewPrimitives)
                    {
                        // Each viewport is drawn with its own mask and entity visibility.
                        visibilityChecker = viewportDetail.GetVisibilityChecker();
                        DrawPrimitive(viewportDetail.viewPortGroupPrimitive, drawInfo);
                        // views on layouts may have raster or gradient colors.  This can leave
                        // a hanging resource, and the color remapper doesn't know to remap this 
                        // resource.  so, flush all resources for target here.
                        if (viewportDetail.embeddedViewPrimitive.SwitchSettings.ViewType == ViewType.RasterImage)
                            viewportDetail.viewPortGroupPrimitive.FlushPenBrushCache(Daldaren.Shared.GraphicsCache.GraphicsTarget.Invalid);
                    }
                }
                // The sheet checker must be restored here, otherwise the last viewport's checker
                // would filter the remaining sheet primitives.
                visibilityChecker = new VisibilityChecker(LayoutSwitchData.OverallMask, layoutEntityVisibilitySettings);
                foreach (Primitive primitive in deferredDrawPrimitives)
                    DrawPrimitive(primitive, drawInfo);
                    
                        
                
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = savedColorType;
            }
        }

        /// <summary>
        /// Draws one primitive and then its topmost part. Any exception is caught and dropped, so
        /// later primitives still draw.
        /// </summary>
        private void DrawPrimitive(Primitive primitive, DrawingInfo drawInfo)
        {
            try
            {
                drawInfo.DrawFlags = DrawingInfo.DrawModifiers.HasModelSpace | DrawingInfo.DrawModifiers.HasRasterColor;
                primitive.Draw(drawInfo);
                primitive.DrawTopMost(drawInfo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A primitive is visible only if it is large enough to draw and also passes the view's
        /// visibility checker.
        /// </summary>
        public override bool IsVisible(Primitive prim, CheckVisibilityArgs args)
        {
            //  in 2D models, we just use model switches for visibility checking  
            return IsBigEnoughToDraw(prim) && ViewVisibilityChecker.IsVisible(prim, args.VisibilityModifier);
        }

        /// <summary>
        /// This view can always be docked.
        /// </summary>
        public override bool IsValidDockableView
        {
            get { return true; }
        }

        /// <summary>
        /// Sets the flag for the duration of the base export, so the DrawBuffer call made during it
        /// marks DrawingInfo as print preview.
        /// </summary>
        public override bool SaveImageToStream(Stream stream, ImageFormat frmt, ImageSize size)
        {
            enablePrintingFileOutput = true;
            bool success = base.SaveImageToStream(stream, frmt, size);
            enablePrintingFileOutput = false;

            return success;
        }

        /// <summary>
        /// Extract the Page information for the sheet layout from the info dictionary of the Primitive.
        /// </summary>
        private void GetPrintPageInformation(GroupPrimitive prim, ref string printerName, ref string paperName, ref bool landscape, ref float width, ref float height, ref string colorLineStyleName)
        {
            // Reads the six print properties from the group's info dictionary. A missing value
            // becomes an empty string, false or 0, which replaces the caller's value, so a missing
            // width becomes 0. Landscape must be stored as bool and width and height as float.
            if (prim != null && prim.ContainsPrimitiveInfo)
            {
                Strings.ID[] enums = 
                    {
                        Strings.ID.LayoutSheetPrmPrinterName,
                        Strings.ID.LayoutSheetPrmPaperName,
                        Strings.ID.LayoutSheetPrmLandscape,
                        Strings.ID.LayoutSheetPrmWidth,
                        Strings.ID.LayoutSheetPrmHeight,
                        Strings.ID.LayoutSheetPrmColorLineStyle
                    };

                foreach (Strings.ID id in enums)
                {
                    string strKey = Strings.Text(id);
                    if (strKey != null)
                    {
                        object obj = prim.PrimitiveInfo[strKey];
                        switch (id)
                        {
                            case Strings.ID.LayoutSheetPrmPrinterName:
                                // Copies the stored text into a new string instance.
                                printerName = (obj == null) ? "" : new string(((string)obj).ToCharArray());
                                break;

                            case Strings.ID.LayoutSheetPrmPaperName:
                                paperName = (obj == null) ? "" : new string(((string)obj).ToCharArray());
                                break;

                            case Strings.ID.LayoutSheetPrmLandscape:
                                landscape = (obj == null) ? false : (bool)obj;
                                break;

                            case Strings.ID.LayoutSheetPrmWidth:
                                width = (obj == null) ? 0 : (float)obj;
                                break;

                            case Strings.ID.LayoutSheetPrmHeight:
                                height = (obj == null) ? 0 : (float)obj;
                                break;

                            case Strings.ID.LayoutSheetPrmColorLineStyle:
                                colorLineStyleName = (obj == null) ? "" : new string(((string)obj).ToCharArray());
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the runtime type name, so a subclass gets its own name as its ID.
        /// </summary>
        public string RegisterWindowID
        {
            get 
            {
                // just use the name of this class, since there is no localization needed
                string localizedName = this.GetType().Name;
                return localizedName; 
            }
        }

        #region EmbeddedViewDrawingDetail
        /// <summary>
        /// Per-viewport state that persists from one UpdateBuffer to the next: switch data, entity
        /// visibility, category check status and a cached 3D renderer. UpdateBuffer refreshes the
        /// group, view and type references each time.
        /// </summary>
        public class EmbeddedViewDrawingDetail
        {
            private SwitchTreeData switchData = null;
            private EntityVisibilitySwitches entVis = null;


            public GroupPrimitive viewPortGroupPrimitive = null;
            public EmbeddedView embeddedViewPrimitive = null;
            /// <summary>
            /// The view type recorded at the last rebuild. UpdateBuffer compares it with the view's
            /// current type to decide whether to regenerate the switch data.
            /// </summary>
            public ViewType viewType;
            private bool isActive = false;
            private I3DRendererType projectionViewer = null;

            public SwitchTreeData VisibilitySwitchData
            {
                get { return switchData; }
                set { switchData = value; }
            }


            public EntityVisibilitySwitches EntityVisibilitySettings
            {
                get
                {
                    return entVis;
                }
                set
                {
                    entVis = value;
                }
            }

            /// <summary>
            /// Category check status for this viewport only, used by the overrides while this
            /// viewport is selected.
            /// </summary>
            public Dictionary<SwitchCategory, CheckStatus> EntityNodeStatus
            {
                get
                {
                    return entityVisParentStatus;
                }
            }

            /// <summary>
            /// The group's EntityID. It needs viewPortGroupPrimitive to be set, which UpdateBuffer
            /// does when it fills in the detail.
            /// </summary>
            public Guid ViewportID
            {
                get
                {
                    return viewPortGroupPrimitive.EntityID;
                }
            }


            public bool IsActive
            {
                get
                {
                    return isActive;
                }
                set
                {
                    isActive = value;
                }
            }

            /// <summary>
            /// Created on demand by SaveDXFDWG and cleared by UpdateBuffer when the viewport's
            /// ViewInfo changes.
            /// </summary>
            public I3DRendererType ProjectionViewer
            {
                get { return projectionViewer; }
                set { projectionViewer = value; }
            }

            private Dictionary<SwitchCategory, CheckStatus> entityVisParentStatus = new Dictionary<SwitchCategory, CheckStatus>();

            /// <summary>
            /// Builds a new checker from the current overall mask and entity visibility each time,
            /// so it reflects the latest switch edits.
            /// </summary>
            public VisibilityChecker GetVisibilityChecker()
            {
                return new VisibilityChecker(VisibilitySwitchData.OverallMask, EntityVisibilitySettings);
            }
        }

        /// <summary>
        /// Typed CollectionBase list of viewport details, with lookup by ID and the mark-and-sweep
        /// pair that UpdateBuffer relies on.
        /// </summary>
        public class EmbeddedViewDrawingDetailCollection : System.Collections.CollectionBase
        {
            public int Add(EmbeddedViewDrawingDetail detail)
            {
                return List.Add(detail);
            }

            public void Remove(EmbeddedViewDrawingDetail detail)
            {
                List.Remove(detail);
            }

            public EmbeddedViewDrawingDetail this[int index]
            {
                get { return (EmbeddedViewDrawingDetail)List[index]; }
                set { List[index] = value; }
            }

            /// <summary>
            /// Finds the EmbeddedViewDrawingDetail item associated with a given Guid.  Returns
            /// null if not found.
            /// </summary>
            /// <param name="entityID"></param>
            /// <returns></returns>
            public EmbeddedViewDrawingDetail Find(Guid entityID)
            {
                // Linear search. Every item's group must be set, because ViewportID reads from it.
                foreach (EmbeddedViewDrawingDetail data in List)
                    if (data.ViewportID == entityID)
                        return data;

                return null;
            }

            /// <summary>
            /// Flag all of the view detail objects as inactive.  This will allow us
            /// to preserve the visibility settings of view ports when we update the
            /// collection when the job changes.  Call DeleteInactiveItems() when the 
            /// sheet layout updating is done to delete any view ports that were removed.
            /// </summary>
            public void FlagAllAsInactive()
            {
                foreach (object value in List)
                    ((EmbeddedViewDrawingDetail)value).IsActive = false;
            }

            /// <summary>
            /// Call this method after updating the sheet layout switches to remove
            /// any of the items that are no longer in the layout.  This is called at
            /// the end of UpdateBuffer().  
            /// </summary>
            public void DeleteInactiveItems()
            {
                // Walks backwards so that RemoveAt does not shift indices that have not been
                // visited yet.
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    EmbeddedViewDrawingDetail detail = List[i] as EmbeddedViewDrawingDetail;
                    if ((null != detail) && (!detail.IsActive))
                        RemoveAt(i);
                }
            }
        }
        #endregion


    }
}
