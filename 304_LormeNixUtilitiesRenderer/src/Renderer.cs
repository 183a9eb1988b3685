using System;
using System.Drawing;
using System.Windows.Forms;

using LormeNix.Utilities.Renderer.Effects;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Base of every renderer (software, Direct3D, OpenGL, null): the scene state it draws with
    /// (camera, world transform, background, preferences, textures, lights, render states,
    /// effects) and the operations each system implements. Setting the camera, background colour
    /// or preferences tells the renderer through its change methods.
    /// </summary>
    public abstract class Renderer : IDisposable
    {
        private Camera camera = new Camera();
        private Color backColor = Color.White;
        private RendererDisplayPreferences displayPreferences = RendererDisplayPreferences.Default_Performance;
        private RendererOutputPreferences outputPreferences = RendererOutputPreferences.Default;
        private readonly TextureCollection textures = new TextureCollection();
        private readonly LightCollection lights = new LightCollection();
        private readonly RenderStateSettings renderStates = new RenderStateSettings(RenderStateFlags.All, RenderStateFlags.All);
        private readonly EffectCollection effects = new EffectCollection();

        protected Renderer()
        {
            World = Matrix.Identity;
            lights.SetDefaultLights();
            renderStates.SetDefaultRenderState();
            effects.SetDefaultEffects();
        }

        public Camera Camera
        {
            get { return camera; }
            set
            {
                camera = value;
                CameraChanged(value);
            }
        }

        public Matrix World { get; set; }

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                BackColorChanged(value);
            }
        }

        public RendererDisplayPreferences DisplayPreferences
        {
            get { return displayPreferences; }
            set
            {
                RendererDisplayPreferences old = displayPreferences;
                displayPreferences = value;
                OnDisplayPreferencesChanged(value, old);
            }
        }

        public RendererOutputPreferences OutputPreferences
        {
            get { return outputPreferences; }
            set
            {
                RendererOutputPreferences old = outputPreferences;
                outputPreferences = value;
                OnOutputPreferencesChanged(value, old);
            }
        }

        public TextureCollection Textures { get { return textures; } }

        public LightCollection Lights { get { return lights; } }

        public RenderStateSettings RenderStates { get { return renderStates; } }

        public EffectCollection Effects { get { return effects; } }

        public abstract bool IsInitialized { get; }

        public abstract RenderingSystem RenderingSystem { get; }

        public abstract bool Initialize(Control renderTarget);

        public abstract void Dispose();

        public abstract void ResetModel(GeometryUsage modelResetType);

        public abstract void Render();

        public abstract Bitmap RenderBitmap_Fast(Size imageSize);

        public abstract Bitmap RenderBitmap(Size imageSize, BitmapRenderTileParams multiPartParams);

        protected abstract void OnDisplayPreferencesChanged(RendererDisplayPreferences newPreferences, RendererDisplayPreferences oldPreferences);

        protected abstract void OnOutputPreferencesChanged(RendererOutputPreferences newPreferences, RendererOutputPreferences oldPreferences);

        protected abstract void BackColorChanged(Color newBackColor);

        protected abstract void CameraChanged(Camera newCamera);

        protected abstract void AddMesh(MeshData meshData, GeometryUsage modelMeshUsage, Matrix meshTransform, EffectInfo activeEffectState);
    }
}
