using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Encapsulates the available display preferences for a graphics renderer.
    /// Intended to be used in conjunction with the default renderer object.
    /// </summary>
    public struct RendererDisplayPreferences
    {
        DepthBufferFormat depthFormat;
        MultiSamplingMode multiSampling;
        bool vSyncEnable;
        TextureFilteringMode textureFiltering;
        bool textureMipMappingEnable;

        /// <summary>
        /// Gets or sets the requested pixel depth format (bit-size per pixel).
        /// </summary>
        public DepthBufferFormat DepthFormat
        {
            get { return this.depthFormat; }
            set { this.depthFormat = value; }
        }

        /// <summary>
        /// Gets or sets the requested multi-sampling quality,
        /// used to perform full-scene anti-aliasing.
        /// </summary>
        public MultiSamplingMode MultiSampling
        {
            get { return multiSampling; }
            set { multiSampling = value; }
        }

        /// <summary>
        /// Gets or sets whether VSync should be disabled or enabled.
        /// </summary>
        public bool VSyncEnable
        {
            get { return vSyncEnable; }
            set { vSyncEnable = value; }
        }

        /// <summary>
        /// Gets or sets the requested texture filtering quality.
        /// </summary>
        public TextureFilteringMode TextureFiltering
        {
            get { return textureFiltering; }
            set { textureFiltering = value; }
        }

        /// <summary>
        /// Gets or sets whether the automatic generation of mipmaps
        /// for textures will be enabled or not.
        /// </summary>
        public bool TextureMipMappingEnable
        {
            get { return textureMipMappingEnable; }
            set { textureMipMappingEnable = value; }
        }

        /// <summary>
        /// Initializes a new RendererDisplayPreferences object.
        /// </summary>
        /// <param name="depthFormat">Depth buffer (bit-size per pixel) format to use for 3D display output.</param>
        /// <param name="multiSampling">Multi-sampling quality to use for anti-aliasing during 3D display output.</param>
        /// <param name="vSyncEnable">Whether vertical retrace should be forcefully disabled, or renderer defaults utilized.</param>
        /// <param name="textureFiltering">Texture filtering quality to use.</param>
        /// <param name="enableMipMapping">Whether the renderer should utilize automatic texture mip-map generation or not.</param>
        public RendererDisplayPreferences(DepthBufferFormat depthFormat, MultiSamplingMode multiSampling, bool vSyncEnable, TextureFilteringMode textureFiltering, bool enableMipMapping)
        {
            this.depthFormat = depthFormat;
            this.multiSampling = multiSampling;
            this.vSyncEnable = vSyncEnable;
            this.textureFiltering = textureFiltering;
            this.textureMipMappingEnable = enableMipMapping;
        }

        /// <summary>
        /// Gets whether the specified object instance is an exact
        /// reference or value match.
        /// </summary>
        /// <param name="obj">Reference or value object instance.</param>
        /// <returns>True if the object instance matches, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // All five fields must match. An object of another type falls back to
            // ValueType.Equals.
            if (obj is RendererDisplayPreferences)
            {
                RendererDisplayPreferences displayPrefs = (RendererDisplayPreferences)obj;
                return (this.depthFormat == displayPrefs.depthFormat) && (this.multiSampling == displayPrefs.multiSampling) && (this.vSyncEnable == displayPrefs.vSyncEnable) && (this.textureFiltering == displayPrefs.textureFiltering) && (this.textureMipMappingEnable == displayPrefs.textureMipMappingEnable);
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Gets a hash code for the renderer preferences object.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the field hashes. The two bool fields cancel each other when they are equal,
            // which is allowed because equality does not depend on the hash.
            return depthFormat.GetHashCode() ^ multiSampling.GetHashCode() ^ vSyncEnable.GetHashCode() ^ textureFiltering.GetHashCode() ^ textureMipMappingEnable.GetHashCode();
        }

        /// <summary>
        /// Gets the string representation for the renderer display preferences.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DepthFormat: {0} - MultiSampling: {1} - VSync: {2} - TextureFiltering: {3} - MipMapping: {4}", depthFormat, multiSampling, vSyncEnable, textureFiltering, textureMipMappingEnable);
        }

        /// <summary>
        /// Gets the default performance-themed renderer display preferences.
        /// </summary>
        public static readonly RendererDisplayPreferences Default_Performance = new RendererDisplayPreferences(DepthBufferFormat.Depth16, MultiSamplingMode.None, false, TextureFilteringMode.Point, false);

        /// <summary>
        /// Gets the default quality-themed renderer display preferences.
        /// </summary>
        public static readonly RendererDisplayPreferences Default_Quality = new RendererDisplayPreferences(DepthBufferFormat.Depth24, MultiSamplingMode.FourSamples, true, TextureFilteringMode.Anisotropic, true);
    }
}
