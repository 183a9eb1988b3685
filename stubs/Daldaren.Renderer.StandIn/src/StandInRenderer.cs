// Stand-in for a 3D renderer of the program's 3D views (outside code that is not rebuilt here; the
// suite installs its renderers beside the program, where part 325's RendererManager finds them).
// It draws no shaded model: it clears the view to its background and draws the edges of the boxes
// of the model's pieces as the view's camera sees them. It maps between the screen and the world
// through that camera (perspective, or orthographic when the view asks), so the view's presses and
// navigation work; it offers no animation, section or stereo service.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;

namespace Daldaren.Renderer.StandIn
{
    public class StandInRenderer : I3DRendererTypeEx
    {
        // The box edges as pairs of CubeF.GetVertices' corners.
        private static readonly int[] BoxEdges = { 0, 1, 1, 2, 2, 3, 3, 0, 4, 5, 5, 6, 6, 7, 7, 4, 0, 4, 1, 5, 2, 6, 3, 7 };

        private Control target;
        private Vector3DStruct eye = new Vector3DStruct(0, 0, -15);
        private Vector3DStruct lookAt = Vector3DStruct.Empty;
        private Vector3DStruct up = Vector3DStruct.UnitY;
        private Vector3DStruct worldOffset = Vector3DStruct.Empty;
        private float fieldOfView = (float)(Math.PI / 4.0);
        private float near = 1;
        private float far = 1000;
        private ViewState3D viewOptions;
        private readonly List<CubeF> pieces = new List<CubeF>();

        public string ViewName
        {
            get { return "3D View"; }
        }

        public string RendererTypeIconName
        {
            get { return string.Empty; }
        }

        public string ViewDescription
        {
            get { return "Stand-in renderer: box edges through the view's camera, no device"; }
        }

        public bool IsInitialized
        {
            get { return target != null; }
        }

        public ViewType ViewType
        {
            get { return ViewType.ProjectionView; }
        }

        public Color ViewBackgroundColor { get; set; } = Color.White;

        public Color ColorToSwitchTo { get; set; } = Color.Black;

        public void Initialize(Control target)
        {
            this.target = target;
        }

        public void SetBackColor(Color color)
        {
            ViewBackgroundColor = color;
        }

        public void SetCamera(ViewBookmark bookmark)
        {
            SetCamera(new Vector3DStruct(bookmark.CameraX, bookmark.CameraY, bookmark.CameraZ),
                new Vector3DStruct(bookmark.LookatX, bookmark.LookatY, bookmark.LookatZ),
                new Vector3DStruct(bookmark.CameraUpX, bookmark.CameraUpY, bookmark.CameraUpZ));
        }

        public void SetCamera(Vector3DStruct position, Vector3DStruct target, Vector3DStruct up)
        {
            eye = position;
            lookAt = target;
            this.up = up;
        }

        // The aspect ratio is the view's own (its client size), as Project and Unproject read it.
        public void SetPerspective(float fieldOfView, float aspectRatio, float near, float far)
        {
            this.fieldOfView = fieldOfView;
            this.near = near;
            this.far = far;
        }

        public void TranslateWorld(float x, float y, float z)
        {
            worldOffset = new Vector3DStruct(x, y, z);
        }

        public void BeginNavigation()
        {
        }

        public void EndNavigation()
        {
        }

        public ViewState3D GetViewOptionSupport()
        {
            return ViewState3D.OrthographicView;
        }

        public void SetViewOptions(ViewState3D viewOptions)
        {
            this.viewOptions = viewOptions & GetViewOptionSupport();
        }

        public void SetModelPrimitives(Primitive3DCollection primitives)
        {
            pieces.Clear();
            if (primitives == null)
                return;
            foreach (Primitive3DInfo piece in primitives)
            {
                if (piece.Bounds3D.IsValid())
                    pieces.Add(piece.Bounds3D);
            }
        }

        public void SetTemporaryPrimitives(RendererPrimitiveData primitives)
        {
        }

        public object GetRendererService(Type serviceType)
        {
            return null;
        }

        public void Render()
        {
            if (target == null || target.IsDisposed || !target.IsHandleCreated)
                return;
            using (Graphics graphics = target.CreateGraphics())
                Render(graphics);
        }

        public void Render(Graphics graphics)
        {
            Draw(graphics, ViewSize);
        }

        public Image RenderImage(Size size)
        {
            Bitmap image = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics graphics = Graphics.FromImage(image))
                Draw(graphics, size);
            return image;
        }

        public Image RenderImageTile(Size imageSize, RenderImageTileParams tileParams)
        {
            if (tileParams == null || !tileParams.IsValid)
                return RenderImage(imageSize);
            int width = imageSize.Width / tileParams.TileCountX;
            int height = imageSize.Height / tileParams.TileCountY;
            Bitmap tile = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            using (Graphics graphics = Graphics.FromImage(tile))
            {
                graphics.TranslateTransform(-width * tileParams.DrawTileX, -height * tileParams.DrawTileY);
                Draw(graphics, imageSize);
            }
            return tile;
        }

        public RenderedPrimitive2D Get2DPrimitive(PrimitiveRenderingOutputArgs outputArgs)
        {
            List<PointF> begin = new List<PointF>();
            List<PointF> end = new List<PointF>();
            foreach (Tuple<PointF, PointF> edge in Edges(outputArgs.Size))
            {
                begin.Add(new PointF(edge.Item1.X + outputArgs.Origin.X, edge.Item1.Y + outputArgs.Origin.Y));
                end.Add(new PointF(edge.Item2.X + outputArgs.Origin.X, edge.Item2.Y + outputArgs.Origin.Y));
            }
            return new RenderedPrimitive2D(begin.ToArray(), end.ToArray());
        }

        public PointF Project(Vector3DStruct worldPoint)
        {
            Vector3DStruct screen = ToScreen(worldPoint, ViewSize);
            return new PointF(screen.X, screen.Y);
        }

        public Vector3DStruct Unproject(Vector3DStruct screenPoint)
        {
            Size size = ViewSize;
            Vector3DStruct forward, right, upward;
            Axes(out forward, out right, out upward);
            float ndcX = 2 * screenPoint.X / size.Width - 1;
            float ndcY = 1 - 2 * screenPoint.Y / size.Height;
            float depth;
            float halfHeight;
            if (Orthographic)
            {
                depth = near + screenPoint.Z * (far - near);
                halfHeight = OrthographicHalfHeight;
            }
            else
            {
                // The inverse of the depth mapping in ToScreen (0 at the near plane, 1 at the far).
                depth = near * far / (far - screenPoint.Z * (far - near));
                halfHeight = depth * (float)Math.Tan(fieldOfView / 2);
            }
            float aspect = (float)size.Width / size.Height;
            Vector3DStruct seen = eye + Vector3DStruct.Scale(right, ndcX * halfHeight * aspect)
                + Vector3DStruct.Scale(upward, ndcY * halfHeight) + Vector3DStruct.Scale(forward, depth);
            return seen - worldOffset;
        }

        public void Dispose()
        {
            target = null;
        }

        private bool Orthographic
        {
            get { return (viewOptions & ViewState3D.OrthographicView) != 0; }
        }

        // An orthographic view shows at the target what the perspective one shows there.
        private float OrthographicHalfHeight
        {
            get { return (lookAt - eye).Length * (float)Math.Tan(fieldOfView / 2); }
        }

        private Size ViewSize
        {
            get
            {
                Size size = target == null ? Size.Empty : target.ClientSize;
                return new Size(Math.Max(1, size.Width), Math.Max(1, size.Height));
            }
        }

        // The camera's axes (right-handed): forward to the target, right (forward crossed with Up; the
        // view's camera's Perpendicular points the other way, to the screen's left) and up square to both.
        private void Axes(out Vector3DStruct forward, out Vector3DStruct right, out Vector3DStruct upward)
        {
            forward = Vector3DStruct.Normalize(lookAt - eye);
            right = Vector3DStruct.Normalize(forward.Cross(up));
            upward = right.Cross(forward);
        }

        // The screen point (pixels) of the world point, and its depth (0 at the near plane, 1 at the far).
        private Vector3DStruct ToScreen(Vector3DStruct worldPoint, Size size)
        {
            Vector3DStruct forward, right, upward;
            Axes(out forward, out right, out upward);
            Vector3DStruct seen = worldPoint + worldOffset - eye;
            float depth = seen.Dot(forward);
            float halfHeight;
            float z;
            if (Orthographic)
            {
                halfHeight = OrthographicHalfHeight;
                z = (depth - near) / (far - near);
            }
            else
            {
                halfHeight = depth * (float)Math.Tan(fieldOfView / 2);
                z = far / (far - near) * (1 - near / depth);
            }
            float aspect = (float)size.Width / size.Height;
            float ndcX = seen.Dot(right) / (halfHeight * aspect);
            float ndcY = seen.Dot(upward) / halfHeight;
            return new Vector3DStruct((ndcX + 1) / 2 * size.Width, (1 - ndcY) / 2 * size.Height, z);
        }

        // The edges of the pieces' boxes in front of the camera, on a screen of the size.
        private IEnumerable<Tuple<PointF, PointF>> Edges(Size size)
        {
            foreach (CubeF piece in pieces)
            {
                Vector3DStruct[] corners = Array.ConvertAll(piece.GetVertices(), corner => ToScreen(corner, size));
                for (int i = 0; i < BoxEdges.Length; i += 2)
                {
                    Vector3DStruct from = corners[BoxEdges[i]];
                    Vector3DStruct to = corners[BoxEdges[i + 1]];
                    if (from.Z >= 0 && from.Z <= 1 && to.Z >= 0 && to.Z <= 1)
                        yield return Tuple.Create(new PointF(from.X, from.Y), new PointF(to.X, to.Y));
                }
            }
        }

        private void Draw(Graphics graphics, Size size)
        {
            graphics.Clear(ViewBackgroundColor);
            using (Pen pen = new Pen(ColorToSwitchTo))
            {
                foreach (Tuple<PointF, PointF> edge in Edges(size))
                    graphics.DrawLine(pen, edge.Item1, edge.Item2);
            }
        }
    }
}
