using System;

// The textures a 3D view lays on the model: the texture definitions (an image and how it is scaled
// and placed) and which kind of primitive gets which texture (written from part 020's projection
// view and its texture settings; no part declares them). Saved and read as XML.
namespace Daldaren.Shared.Graphics3D.Texturing
{
    /// <summary>
    /// A texture: its ID, its image resource and its scale and offset (inches).
    /// </summary>
    [Serializable]
    public partial class TextureDefinition
    {
        public string TextureID { get; set; }

        /// <summary>
        /// The path of the texture's image among the image resources.
        /// </summary>
        public string ImageResourcePath { get; set; }

        public float TextureScaleX { get; set; } = 1f;

        public float TextureScaleY { get; set; } = 1f;

        public float TextureOffsetX { get; set; }

        public float TextureOffsetY { get; set; }
    }

    /// <summary>
    /// The texture drawn on primitives of a kind (the invariant name of their drawing data).
    /// </summary>
    [Serializable]
    public class PrimitiveTextureAssociation
    {
        public string PrimitiveType { get; set; }

        public string TextureID { get; set; }

        /// <summary>
        /// True to blend the primitive's own colour into the texture.
        /// </summary>
        public bool ApplyPrimitiveColor { get; set; }
    }

    /// <summary>
    /// The texture definitions and associations of a program's 3D views.
    /// </summary>
    [Serializable]
    public class TextureResourceSettings
    {
        public TextureDefinition[] TextureDefinitions { get; set; } = new TextureDefinition[0];

        public PrimitiveTextureAssociation[] TextureAssociations { get; set; } = new PrimitiveTextureAssociation[0];
    }
}
