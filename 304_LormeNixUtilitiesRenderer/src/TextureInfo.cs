using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Specifies information relevant to texture mapping.
    /// </summary>
    public class TextureInfo
    {
        string textureID;
        TextureAddressingMode addressingMode;

        /// <summary>
        /// Property TextureID (string)
        /// Read-only. String name of the mapped texture resource.
        /// </summary>
        public string TextureID
        {
            get { return textureID; }
        }

        /// <summary>
        /// Property AddressingMode (TextureAddressingMode)
        /// Gets/sets the current addressing mode for texture look-ups.
        /// </summary>
        public TextureAddressingMode AddressingMode
        {
            get { return addressingMode; }
            set { addressingMode = value; }
        }

        /// <summary>
        /// Initializes a new instance of the TextureInfo class.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture.</param>
        /// <param name="mode">Addressing mode to use when performing texture look-ups.</param>
        public TextureInfo(string textureID, TextureAddressingMode mode)
        {
            // Null and empty IDs are both rejected, because the ID is the only key used to find
            // the texture.
            if ((textureID == null) || (textureID == string.Empty))
                throw new ArgumentException("Must specify a valid non-null/empty string name for a texture resource.", "textureID");

            this.textureID = textureID;
            this.addressingMode = mode;
        }

        /// <summary>
        /// Initializes a new instance of the TextureInfo class.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture.</param>
        public TextureInfo(string textureID)
            : this(textureID, TextureAddressingMode.Default)
        {
        }
    }
}
