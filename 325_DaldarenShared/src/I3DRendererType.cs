using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared.Graphics3D;
using Daldaren.ServiceInterfaces;

// The 3D renderers the program's 3D views draw with (installed renderer assemblies implement
// these; the program finds them by the interface's name and makes them with Activator) (written
// from part 020's 3D views; no part declares them).
namespace Daldaren.Shared
{
    /// <summary>
    /// A renderer of a 3D view: draws the model seen from a camera into a control or an image.
    /// </summary>
    public interface I3DRendererType : IDisposable
    {
        /// <summary>
        /// The renderer's name shown in the view's caption.
        /// </summary>
        string ViewName { get; }

        /// <summary>
        /// The icon of the view's window (an image archive name; empty for the default).
        /// </summary>
        string RendererTypeIconName { get; }

        bool IsInitialized { get; }

        /// <summary>
        /// Sets the renderer up to draw into the control.
        /// </summary>
        void Initialize(Control target);

        Color ViewBackgroundColor { get; set; }

        /// <summary>
        /// The colour drawn in place of lines of the background's colour.
        /// </summary>
        Color ColorToSwitchTo { get; set; }

        void SetBackColor(Color color);

        void SetCamera(ViewBookmark bookmark);

        void SetCamera(Vector3DStruct position, Vector3DStruct target, Vector3DStruct up);

        void SetPerspective(float fieldOfView, float aspectRatio, float near, float far);

        /// <summary>
        /// Moves the model by the vector before it is seen.
        /// </summary>
        void TranslateWorld(float x, float y, float z);

        /// <summary>
        /// The user starts and ends moving the camera (a renderer may draw coarser meanwhile).
        /// </summary>
        void BeginNavigation();

        void EndNavigation();

        /// <summary>
        /// Draws into the control it was set up with.
        /// </summary>
        void Render();

        void Render(Graphics graphics);

        Image RenderImage(Size size);

        /// <summary>
        /// The kind of view the renderer draws (a view made with it takes this type).
        /// </summary>
        ViewType ViewType { get; }

        /// <summary>
        /// The drawing options (wire frame, lighting, outlines, orthographic, textures) the
        /// renderer can draw with.
        /// </summary>
        ViewState3D GetViewOptionSupport();

        /// <summary>
        /// The drawing options to draw with from now on (of those it supports).
        /// </summary>
        void SetViewOptions(ViewState3D viewOptions);

        /// <summary>
        /// The model to draw: the visible 3D primitives of the view's drawing.
        /// </summary>
        void SetModelPrimitives(Primitive3DCollection primitives);

        /// <summary>
        /// The scene as seen now, flattened to 2D lines laid out as the arguments say.
        /// </summary>
        RenderedPrimitive2D Get2DPrimitive(PrimitiveRenderingOutputArgs outputArgs);
    }

    /// <summary>
    /// A renderer that maps between the screen and the world, draws extra batches and offers
    /// services (animation, section view, stereo view).
    /// </summary>
    public interface I3DRendererTypeEx : I3DRendererType
    {
        /// <summary>
        /// A description of the renderer's device (for the debug console).
        /// </summary>
        string ViewDescription { get; }

        /// <summary>
        /// The world point at the screen point (X, Y in pixels; Z 0 the near plane, 1 the far).
        /// </summary>
        Vector3DStruct Unproject(Vector3DStruct screenPoint);

        /// <summary>
        /// The screen point (pixels) of the world point.
        /// </summary>
        PointF Project(Vector3DStruct worldPoint);

        /// <summary>
        /// The batches drawn with the model until set again.
        /// </summary>
        void SetTemporaryPrimitives(RendererPrimitiveData primitives);

        /// <summary>
        /// The renderer's service of the type, or null when it offers none.
        /// </summary>
        object GetRendererService(Type serviceType);

        /// <summary>
        /// One tile (as the tile parameters say) of the image of the given size.
        /// </summary>
        Image RenderImageTile(Size imageSize, RenderImageTileParams tileParams);
    }
}
