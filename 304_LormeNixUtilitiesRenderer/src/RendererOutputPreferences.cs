using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Encapsulates the available image output preferences for a graphics renderer.
    /// Intended to be used in conjunction with the default renderer object.
    /// </summary>
    public struct RendererOutputPreferences
    {
        ImageOutputResolution imageOutputRes;
        ImageOutputMultiSamples multiSampling;

        /// <summary>
        /// Gets or sets the requested maximum output image dimensions.
        /// Note that while a specific output image resolution may be requested,
        /// the renderer may choose to use a smaller resolution depending on
        /// the capabilities of the underlying rendering system and hardware.
        /// </summary>
        public ImageOutputResolution MaxImageOutputResolution
        {
            get { return imageOutputRes; }
            set { imageOutputRes = value; }
        }

        /// <summary>
        /// Gets or sets the requested output image multi-sampling quality.
        /// </summary>
        public ImageOutputMultiSamples MultiSampling
        {
            get { return multiSampling; }
            set { multiSampling = value; }
        }

        /// <summary>
        /// Initializes a new RendererOutputPreferences object.
        /// </summary>
        /// <param name="outputImageResolution">Maximum resolution of image output.</param>
        /// <param name="outputImageMultiSampling">Multi-sampling quality for image output.</param>
        public RendererOutputPreferences(ImageOutputResolution outputImageResolution, ImageOutputMultiSamples outputImageMultiSampling)
        {
            this.imageOutputRes = outputImageResolution;
            this.multiSampling = outputImageMultiSampling;
        }

        /// <summary>
        /// Gets whether the specified object instance is an exact
        /// reference or value match.
        /// </summary>
        /// <param name="obj">Reference or value object instance.</param>
        /// <returns>True if the object instance matches, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Compared by value. Other types fall back to ValueType equality.
            if (obj is RendererOutputPreferences)
            {
                RendererOutputPreferences outputPrefs = (RendererOutputPreferences)obj;
                return (this.imageOutputRes == outputPrefs.imageOutputRes) && (this.multiSampling == outputPrefs.multiSampling);
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Gets a hash code for the renderer preferences object.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR hash. Equal values always give equal hashes, but swapped field values may
            // collide.
            return imageOutputRes.GetHashCode() ^ multiSampling.GetHashCode();
        }

        /// <summary>
        /// Gets the string representation for the renderer display preferences.
        /// </summary>
        public override string ToString()
        {
            // The label says display preferences but the text lists output preferences.
            return string.Format("ImageResolution: {0}, Multi-Sampling: {1}", imageOutputRes, multiSampling);
        }

        /// <summary>
        /// Gets the default renderer output preferences.
        /// </summary>
        public static readonly RendererOutputPreferences Default = new RendererOutputPreferences(ImageOutputResolution.Standard, ImageOutputMultiSamples.None);
    }
}
