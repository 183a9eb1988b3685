// The services a 3D renderer may offer its view (I3DRendererTypeEx.GetRendererService): animation,
// a section (clip) volume and stereo viewing. A renderer derives its services from these (written
// from part 020's projection view; no part declares them).
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// Animates the renderer's picture on the view's timer.
    /// </summary>
    public abstract class RendererServiceAnimation
    {
        /// <summary>
        /// True when the renderer moves the camera itself (the view then does not orbit it).
        /// </summary>
        public abstract bool AnimateCustom { get; }

        /// <summary>
        /// Moves the animation on by the time since the last tick.
        /// </summary>
        public abstract void Update(float elapsedSeconds);
    }

    /// <summary>
    /// Draws only what lies inside a box.
    /// </summary>
    public abstract class RendererServiceSectionView
    {
        public abstract bool ClipVolumeEnabled { get; set; }

        public abstract CubeF ClipVolume { get; set; }
    }

    /// <summary>
    /// Draws the picture for both eyes.
    /// </summary>
    public abstract class RendererServiceStereoView
    {
        public abstract bool StereoViewEnabled { get; set; }
    }
}
