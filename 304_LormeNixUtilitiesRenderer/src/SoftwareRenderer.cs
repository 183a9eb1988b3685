/*
 * Draws scene geometry in software through GDI+ onto a Windows Forms control. Meshes passed to
 * AddMesh become polygons, are moved by their mesh transform, and go into a primary or a temporary
 * list, each with its own dirty flag. UpdateHSRPolygons uses those flags to rebuild only the
 * changed group inside the hidden surface remover. Render and RenderVector both sync the groups
 * first, hand the remover the current camera, and ask it for projected 2D polygons. Render paints
 * them in reverse list order into a back buffer sized to the control and copies it to the screen,
 * while RenderVector returns them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LormeNix.Utilities.Renderer
{
    internal class SoftwareRenderer : Renderer, IVectorOutputRenderer
    {
        #region Constants / Enums

        /// <summary>
        /// Specifies the render style to use for polygons.
        /// </summary>
        public enum PolygonRenderStyle
        {
            /// <summary>
            /// None skips that drawing pass. Source uses the polygon's own colors. SourceAlpha does
            /// the same for fills at alpha 128, and draws no outline at all. Custom uses the
            /// matching Custom...Color property for every polygon.
            /// </summary>
            None = 0,
            Source,
            SourceAlpha,
            Custom
        }

        #endregion

        #region Public Properties

        internal HiddenSurfaceRemover HSR { get { return hiddenSurfaceRemover; } }

        public PolygonRenderStyle PolygonOutlineStyle { get { return polygonOutlineStyle; } set { polygonOutlineStyle = value; } }
        /// <summary>
        /// The setter maps true to Source, never to Custom. With the default Custom outline style
        /// this getter reads true, but setting it to true switches outlines to per-polygon colors.
        /// </summary>
        public bool DrawPolygonOutlines { get { return polygonOutlineStyle != PolygonRenderStyle.None; } set { polygonOutlineStyle = (value ? PolygonRenderStyle.Source : PolygonRenderStyle.None); } }
        public Color CustomPolygonOutlineColor { get { return customPolygonOutlineColor; } set { customPolygonOutlineColor = value; } }

        public PolygonRenderStyle PolygonFillStyle { get { return polygonFillStyle; } set { polygonFillStyle = value; } }
        /// <summary>
        /// As with DrawPolygonOutlines, true selects Source, so a Custom fill style is lost when
        /// this is set.
        /// </summary>
        public bool DrawPolygonFill { get { return polygonFillStyle != PolygonRenderStyle.None; } set { polygonFillStyle = (value ? PolygonRenderStyle.Source : PolygonRenderStyle.None); } }
        public Color CustomPolygonFillColor { get { return customPolygonFillColor; } set { customPolygonFillColor = value; } }
        /// <summary>
        /// Only takes effect for Source and SourceAlpha fills, and only on polygons that carry more
        /// than two vertex colors. Other polygons fall back to a solid brush.
        /// </summary>
        public bool EnableGradientPolygonFill { get { return enableGradientPolygonFill; } set { enableGradientPolygonFill = value; } }

        /// <summary>
        /// The FPS text is drawn in black at (8, 8) with the control's font, after all polygons.
        /// </summary>
        public bool DisplayFPS { get { return displayFPS; } set { displayFPS = value; } }
        public bool DisplayViewportBounary { get { return displayViewportBounary; } set { displayViewportBounary = value; } }

        #endregion

        #region Private Members

        /// <summary>
        /// Set by AddMesh and ResetModel and cleared by UpdateHSRPolygons, so the remover is
        /// refilled only after geometry actually changed.
        /// </summary>
        bool polygonsChangedPrimary;
        bool polygonsChangedTemporary;
        /// <summary>
        /// Polygons here are already multiplied by their mesh transform. They stay until ResetModel
        /// clears the matching usage.
        /// </summary>
        List<PolygonData> polygonsPrimary = new List<PolygonData>();
        List<PolygonData> polygonsTemporary = new List<PolygonData>();

        // Hidden surface removal
        HiddenSurfaceRemover hiddenSurfaceRemover = new HiddenSurfaceRemover();

        // Back Buffer
        BufferedGraphics backBuffer;
        /// <summary>
        /// The client size the current back buffer was allocated for, compared against the control
        /// on every frame.
        /// </summary>
        Size backBufferSize;

        /// <summary>
        /// By default every polygon gets a gray outline, and fills use each polygon's own mesh
        /// color.
        /// </summary>
        PolygonRenderStyle polygonOutlineStyle = PolygonRenderStyle.Custom;
        Color customPolygonOutlineColor = Color.Gray;

        PolygonRenderStyle polygonFillStyle = PolygonRenderStyle.Source;
        /// <summary>
        /// Half-transparent white, used only when the fill style is Custom.
        /// </summary>
        Color customPolygonFillColor = Color.FromArgb(128, Color.White);
        bool enableGradientPolygonFill = false;

        bool displayFPS = true;
        bool displayViewportBounary = true;

        // Rendering Target 
        Control targetControl;

        #endregion

        #region Constructors

        public SoftwareRenderer() : base()
        {
            // Hidden-surface removal, lighting and culling start out equal to
            // VectorOutputArgs.Default. RenderVector changes them only for the duration of one
            // call.
            hiddenSurfaceRemover.BackfaceCulling = WindingOrder.None;
            hiddenSurfaceRemover.ClipToViewVolume = true;
            hiddenSurfaceRemover.SplitSortPolygons = true;
            hiddenSurfaceRemover.RemoveHiddenSurfaces = true;
            hiddenSurfaceRemover.EnableLighting = true;
        }

        #endregion

        #region Override Properties

        public override bool IsInitialized { get { return true; } }

        public override RenderingSystem RenderingSystem { get { return RenderingSystem.Software; } }

        #endregion

        #region Override Methods

        protected override void OnDisplayPreferencesChanged(RendererDisplayPreferences newPreferences, RendererDisplayPreferences oldPreferences)
        {
        }

        protected override void OnOutputPreferencesChanged(RendererOutputPreferences newPreferences, RendererOutputPreferences oldPreferences)
        {
        }

        /// <summary>
        /// The control is stored without checks. Render draws nothing while it is null or not
        /// visible.
        /// </summary>
        public override bool Initialize(Control renderTarget)
        {
            this.targetControl = renderTarget;
            return true;
        }

        public override void Dispose()
        {
            // Clearing the field lets ValidateBackBuffer allocate a fresh buffer if Render is
            // called again later.
            if (backBuffer != null)
            {
                backBuffer.Dispose();
                backBuffer = null;
            }
        }

        protected override void BackColorChanged(Color newBackColor)
        {
        }

        protected override void CameraChanged(Camera newCamera)
        {

        }

        public override void ResetModel(GeometryUsage modelResetType)
        {
            // Any usage other than Primary and Temporary does nothing. Setting the flag makes the
            // next UpdateHSRPolygons clear that group in the remover too.
            switch (modelResetType)
            {
                case GeometryUsage.Primary:
                    {
                        this.polygonsPrimary.Clear();
                        polygonsChangedPrimary = true;
                        break;
                    }
                case GeometryUsage.Temporary:
                    {
                        this.polygonsTemporary.Clear();
                        polygonsChangedTemporary = true;
                        break;
                    }
            }
        }

        protected override void AddMesh(MeshData meshData, GeometryUsage modelMeshUsage, Matrix meshTransform, Effects.EffectInfo activeEffectState)
        {
            // A null or empty result adds nothing and leaves both dirty flags unchanged.
            PolygonData[] srcPolygons = PolygonData.CreateFromMesh(meshData);
            if ((srcPolygons != null) && (srcPolygons.Length > 0))
            {
                // Polygons are transformed in place. An empty matrix is treated as no transform,
                // and the identity is skipped as a no-op.
                if (!meshTransform.IsEmpty && !meshTransform.IsIdentity)
                {
                    for (int xp = 0; xp < srcPolygons.Length; xp++)
                    {
                        srcPolygons[xp].Transform(meshTransform);
                    }
                }

                // Polygons for any other usage value are created and then dropped.
                switch (modelMeshUsage)
                {
                    case GeometryUsage.Primary:
                        {
                            this.polygonsPrimary.AddRange(srcPolygons);
                            polygonsChangedPrimary = true;
                            break;
                        }
                    case GeometryUsage.Temporary:
                        {
                            this.polygonsTemporary.AddRange(srcPolygons);
                            polygonsChangedTemporary = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Validates the back buffer instance is sized for the control dimensions.
        /// </summary>
        /// <param name="targetGrfx">Graphics instance to be used as the buffer allocation context.</param>
        bool ValidateBackBuffer(Graphics targetGrfx)
        {
            // When there is no control or it is hidden, the existing buffer is left untouched and
            // only its presence is reported.
            if (targetControl != null && targetControl.Visible)
            {
                Size newSize = targetControl.ClientSize;

                // A resize, say from 800x600 to 1024x768, discards the old buffer so a new one
                // matching the control is allocated below.
                if ((backBuffer != null) && (this.backBufferSize != newSize))
                {
                    this.backBuffer.Dispose();
                    this.backBuffer = null;
                }

                // A zero-sized client area, such as a minimized window, leaves no buffer. Render
                // then draws straight onto the control's Graphics.
                if ((backBuffer == null) && (newSize.Width > 0) && (newSize.Height > 0))
                {
                    this.backBufferSize = newSize;
                    this.backBuffer = BufferedGraphicsManager.Current.Allocate(targetGrfx, new Rectangle(0, 0, newSize.Width, newSize.Height));
                }
            }

            return (this.backBuffer != null);
        }

        void UpdateHSRPolygons()
        {
            // Group 1 holds primary polygons and group 2 temporary ones. Replacing temporary
            // geometry every frame therefore never re-adds the primary set.
            if (polygonsChangedPrimary)
            {
                hiddenSurfaceRemover.ClearPolygons(1);

                for (int xp = 0; xp < polygonsPrimary.Count; xp++)
                    hiddenSurfaceRemover.AddPolygon(polygonsPrimary[xp], 1);

                polygonsChangedPrimary = false;
            }

            if (polygonsChangedTemporary)
            {
                hiddenSurfaceRemover.ClearPolygons(2);

                for (int xp = 0; xp < polygonsTemporary.Count; xp++)
                    hiddenSurfaceRemover.AddPolygon(polygonsTemporary[xp], 2);

                polygonsChangedTemporary = false;
            }

            // The world matrix is pushed on every call, even when neither polygon list changed.
            hiddenSurfaceRemover.World = World;
        }

        public override void Render()
        {
            // Runs before the visibility check, so pending geometry changes are consumed even when
            // nothing can be drawn.
            UpdateHSRPolygons();

            if (targetControl != null && targetControl.Visible)
            {
                // Timing starts after the remover is refilled, so the FPS figure covers projection
                // and drawing only.
                long startTs = Stopwatch.GetTimestamp();

                hiddenSurfaceRemover.Camera = this.Camera;
                // The camera's view size follows the control's client area in pixels, so projected
                // coordinates map directly onto it. This writes to the shared Camera object.
                this.Camera.ViewSize = new SizeF(targetControl.ClientSize.Width, targetControl.ClientSize.Height);

                PolygonDataCollection polygons = hiddenSurfaceRemover.Get2DPolygons();

                Graphics targetGrfx = targetControl.CreateGraphics();
                Graphics drawGrfx = targetGrfx;

                // Without a back buffer, drawGrfx stays the control's own Graphics and drawing
                // appears directly on screen.
                if (ValidateBackBuffer(targetGrfx))
                {
                    drawGrfx = this.backBuffer.Graphics;
                }

                RectangleF visibleTargetBounds = targetGrfx.VisibleClipBounds;

                // With an empty visible clip area nothing is cleared or painted, but the FPS text
                // and the buffer flush below still run.
                if ((visibleTargetBounds.Width > 0) && (visibleTargetBounds.Height > 0))
                {
                    // Clear the back buffer
                    drawGrfx.Clear(this.BackColor);

                    if (polygons != null && polygons.Count > 0)
                    {
                        // Sorted Near-to-Far for Back-to-Front rendering ...
                        for (int xp = polygons.Count - 1; xp >= 0; xp--)
                        {
                            PolygonData poly = polygons[xp];

                            PointF[] polyPoints = new PointF[poly.Count];
                            for (int xv = 0; xv < poly.Count; xv++)
                            {
                                // Only X and Y are kept, since the remover's output is already
                                // projected into view coordinates.
                                polyPoints[xv] = new PointF(poly.Vertices[xv].X, poly.Vertices[xv].Y);
                            }

                            // Draw Polygon
                            switch (polygonFillStyle)
                            {
                                case PolygonRenderStyle.Source:
                                case PolygonRenderStyle.SourceAlpha:
                                    {
                                        Brush fillbrush = null;
                                        Color polyFillColor = poly.GetMeshColor();

                                        if (polygonFillStyle == PolygonRenderStyle.SourceAlpha)
                                        {
                                            // Only the alpha changes. An opaque red (255, 255, 0,
                                            // 0) becomes (128, 255, 0, 0).
                                            polyFillColor = Color.FromArgb(128, polyFillColor);
                                        }

                                        // The path gradient spreads the vertex colors around the
                                        // polygon's edge and blends toward the mesh color at its
                                        // center.
                                        if (enableGradientPolygonFill && ((poly.Colors.Length > 2)))
                                        {
                                            fillbrush = new System.Drawing.Drawing2D.PathGradientBrush(polyPoints);
                                            ((System.Drawing.Drawing2D.PathGradientBrush)fillbrush).SurroundColors = poly.Colors;
                                            ((System.Drawing.Drawing2D.PathGradientBrush)fillbrush).CenterColor = polyFillColor;
                                        }
                                        else
                                        {
                                            fillbrush = new SolidBrush(polyFillColor);
                                        }

                                        drawGrfx.FillPolygon(fillbrush, polyPoints);
                                        // A brush is created and disposed for each polygon, so no
                                        // GDI handle outlives one fill.
                                        fillbrush.Dispose();

                                        break;
                                    }
                                case PolygonRenderStyle.Custom:
                                    {
                                        SolidBrush customFillBrush = new SolidBrush(customPolygonFillColor);
                                        drawGrfx.FillPolygon(customFillBrush, polyPoints);
                                        customFillBrush.Dispose();
                                        break;
                                    }
                            }

                            // Draw Polygon
                            switch (polygonOutlineStyle)
                            {
                                case PolygonRenderStyle.Source:
                                    {
                                        // In Source mode the polygon decides whether it is
                                        // outlined, and with what color.
                                        if (poly.DrawOutlines)
                                        {
                                            Pen drawPen = new Pen(poly.OutlineColor);
                                            drawGrfx.DrawPolygon(drawPen, polyPoints);
                                            drawPen.Dispose();
                                        }
                                        break;
                                    }
                                case PolygonRenderStyle.Custom:
                                    {
                                        Pen drawPen = new Pen(customPolygonOutlineColor);
                                        drawGrfx.DrawPolygon(drawPen, polyPoints);
                                        drawPen.Dispose();
                                        break;
                                    }
                            }
                        }
                    }
                }

                // Tick difference divided by ticks per second gives seconds. For example, 0.025 s
                // yields "FPS: 40.00".
                float renderTime = ((float)(Stopwatch.GetTimestamp() - startTs)) / (float)Stopwatch.Frequency;

                // Statistics, Ect ..
                if (displayFPS)
                {
                    drawGrfx.DrawString(string.Format("FPS: {0:F2}", 1.0f / renderTime), targetControl.Font, Brushes.Black, new PointF(8, 8));
                }

                // Flush the back buffer to the front (display) buffer ...
                if (backBuffer != null)
                {
                    // This copies the finished offscreen image to the control in one step. Without
                    // a buffer, drawing already went straight to the screen.
                    backBuffer.Render(targetGrfx);
                }

                // A new Graphics is created from the control on every frame, and it is released
                // here.
                targetGrfx.Dispose();
            }
        }

        public override Bitmap RenderBitmap_Fast(Size imageSize)
        {
            Bitmap dummyBmp = (new Bitmap(1, 1));
            return dummyBmp;
        }

        public override Bitmap RenderBitmap(Size imageSize, BitmapRenderTileParams multiPartParams)
        {
            Bitmap dummyBmp = (new Bitmap(1, 1));
            return dummyBmp;
        }

        #endregion

        #region IVectorOutputRenderer Implementation

        /// <summary>
        /// Generates vector renderer output using the current scene geometry.
        /// </summary>
        /// <param name="viewSize">Size of the virtual viewport.</param>
        /// <param name="args">Arguments that control vector output generation.</param>
        public PolygonDataCollection RenderVector(SizeF viewSize, VectorOutputArgs args)
        {
            // Syncs pending geometry changes first, just as Render does.
            UpdateHSRPolygons();

            hiddenSurfaceRemover.Camera = this.Camera;
            // The supplied viewport size stays on the camera after this call; it is not restored
            // with the other settings.
            this.Camera.ViewSize = viewSize;

            // Store current vector output arguments before they are changed by the caller ...
            bool currHSR = hiddenSurfaceRemover.RemoveHiddenSurfaces;
            // Each of the three remover settings is saved and then replaced by the caller's value.
            // All three are put back once the polygons are generated, so the on-screen Render path
            // keeps its own configuration.
            hiddenSurfaceRemover.RemoveHiddenSurfaces = args.RemoveHiddenSurfaces;

            WindingOrder curBackfaceCull = hiddenSurfaceRemover.BackfaceCulling;
            hiddenSurfaceRemover.BackfaceCulling = args.BackfaceCulling;

            bool curLighting = hiddenSurfaceRemover.EnableLighting;
            hiddenSurfaceRemover.EnableLighting = args.EnableLighting;

            // Invoke vector output generation ...
            PolygonDataCollection vectorPolygons = hiddenSurfaceRemover.Get2DPolygons();

            // Restore previous output arguments ...
            hiddenSurfaceRemover.RemoveHiddenSurfaces = currHSR;
            hiddenSurfaceRemover.BackfaceCulling = curBackfaceCull;
            hiddenSurfaceRemover.EnableLighting = curLighting;

            // The collection comes straight from the remover, produced with the caller's settings
            // rather than the renderer's.
            return vectorPolygons;
        }

        #endregion
    }
}
