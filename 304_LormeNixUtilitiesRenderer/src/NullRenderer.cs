/*
 * Stands in as a renderer that never reports itself initialized and ignores every scene, camera,
 * color and preference change. Initialize keeps the given control but returns false. Render then
 * paints a white placeholder with a steel-blue border and an X on that control, drawing only while
 * the control is visible and has a non-empty clip area. Bitmap requests return either a 1x1 bitmap
 * or null.
 */
using System.Drawing;
using System.Windows.Forms;

using LormeNix.Utilities.Renderer;
using LormeNix.Utilities.Renderer.Effects;
using LormeNix.Geometry;
using LormeNix.Utilities.DirectX;

namespace LormeNix.Utilities.Renderer
{
    internal class NullRenderer : Renderer
    {
        private Control targetControl = null;

        public NullRenderer()
        {
        }

        public override bool IsInitialized
        {
            get { return false; }
        }

        public override RenderingSystem RenderingSystem
        {
            get { return RenderingSystem.Software; }
        }

        protected override void OnDisplayPreferencesChanged(RendererDisplayPreferences newPreferences, RendererDisplayPreferences oldPreferences)
        {
        }

        protected override void OnOutputPreferencesChanged(RendererOutputPreferences newPreferences, RendererOutputPreferences oldPreferences)
        {
        }

        public override bool Initialize(Control renderTarget)
        {
            // Kept so Render has a surface to paint on; the false result matches IsInitialized.
            targetControl = renderTarget;
            return false;
        }

        public override void Dispose()
        {
        }

        protected override void BackColorChanged(Color newBackColor)
        {
        }

        protected override void CameraChanged(Camera newCamera)
        {
        }

        public override void ResetModel(GeometryUsage modelResetType)
        {
        }

        protected override void AddMesh(MeshData meshData, GeometryUsage modelMeshUsage, Matrix meshTransform, EffectInfo activeEffectState)
        {
        }

        public override void Render()
        {
            // Nothing is drawn before Initialize has supplied a control, or while the control is
            // hidden.
            if (targetControl != null && targetControl.Visible)
            {
                Graphics graphics = targetControl.CreateGraphics();
                RectangleF controlBounds = graphics.VisibleClipBounds;
                // A zero-area clip skips drawing, but the graphics object is still disposed below.
                if (controlBounds.Width > 0 && controlBounds.Height > 0)
                {
                    // Float bounds are truncated, e.g. 200.7 x 100.2 becomes 200 x 100.
                    Size imageSize = new Size((int)controlBounds.Width, (int)controlBounds.Height);

                    graphics.Clear(Color.White);

                    Pen pen = new Pen(Color.SteelBlue, 5.0f);
                    // Subtracting one keeps the right and bottom edges inside the area: for 200 x
                    // 100 the outline spans 0..199 by 0..99.
                    graphics.DrawRectangle(pen, 0, 0, imageSize.Width - 1, imageSize.Height - 1);
                    graphics.DrawLine(pen, 0, 0, imageSize.Width, imageSize.Height);
                    graphics.DrawLine(pen, imageSize.Width, 0, 0, imageSize.Height);
                    pen.Dispose();
                }
                graphics.Dispose();
            }
        }

        public override Bitmap RenderBitmap_Fast(Size imageSize)
        {
            // The requested size is ignored.
            return new Bitmap(1, 1);
        }

        public override Bitmap RenderBitmap(Size imageSize, BitmapRenderTileParams multiPartParams)
        {
            return null;
        }
    }
}
