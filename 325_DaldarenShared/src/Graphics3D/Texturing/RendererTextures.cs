using System;
using System.Collections.Generic;
using System.Drawing;

// The textures a 3D view hands its renderer (part 020's projection view makes one for each
// texture its settings use, and takes away those no longer used): a named image with how it is
// laid on a face. The renderers find them by the name a primitive carries (Primitive3D's
// TextureName).
namespace Daldaren.Shared.Graphics3D.Texturing
{
    /// <summary>
    /// How a texture covers a face: repeated at its scale, or stretched once over the face.
    /// </summary>
    public enum TextureDisplayMode
    {
        Tile,
        Stretch
    }

    /// <summary>
    /// Which way a texture's image runs on a face: its width along the face's length, or turned a
    /// quarter across it.
    /// </summary>
    public enum TextureOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Where a texture's offset is measured from: the face's own first corner, or the world's
    /// origin (so that neighbouring faces line up).
    /// </summary>
    public enum TextureOffsetMode
    {
        Primitive,
        World
    }

    public partial class TextureDefinition
    {
        public TextureDisplayMode TextureDisplayMode { get; set; }

        public TextureOrientation TextureOrientation { get; set; }

        public TextureOffsetMode TextureOffsetMode { get; set; }
    }

    /// <summary>
    /// A texture the renderer lays on faces: its image, the size one image covers and its offset
    /// (internal units), and how it is laid.
    /// </summary>
    public class RendererTexture
    {
        public RendererTexture(string name, Bitmap image, SizeF scale, PointF offset, TextureDisplayMode displayMode, TextureOrientation orientation, TextureOffsetMode offsetMode)
        {
            Name = name;
            Image = image;
            Scale = scale;
            Offset = offset;
            DisplayMode = displayMode;
            Orientation = orientation;
            OffsetMode = offsetMode;
        }

        public string Name { get; }

        public Bitmap Image { get; }

        public SizeF Scale { get; }

        public PointF Offset { get; }

        public TextureDisplayMode DisplayMode { get; }

        public TextureOrientation Orientation { get; }

        public TextureOffsetMode OffsetMode { get; }
    }

    /// <summary>
    /// The program's renderer textures, by name.
    /// </summary>
    public static class RendererTextures
    {
        private static readonly Dictionary<string, RendererTexture> textures = new Dictionary<string, RendererTexture>(StringComparer.Ordinal);

        public static bool ContainsTextureName(string name)
        {
            lock (textures)
            {
                return name != null && textures.ContainsKey(name);
            }
        }

        /// <summary>
        /// Makes the texture of the name (replacing one of that name).
        /// </summary>
        public static void CreateTexture(string name, Bitmap image, SizeF scale, PointF offset, TextureDisplayMode displayMode, TextureOrientation orientation, TextureOffsetMode offsetMode)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            lock (textures)
            {
                textures[name] = new RendererTexture(name, image, scale, offset, displayMode, orientation, offsetMode);
            }
        }

        /// <summary>
        /// Takes the texture of the name away (nothing when there is none).
        /// </summary>
        public static void RemoveTexture(string name)
        {
            lock (textures)
            {
                if (name != null)
                    textures.Remove(name);
            }
        }

        /// <summary>
        /// The texture of the name, for a renderer to lay on a primitive that names it; false when
        /// there is none.
        /// </summary>
        public static bool TryGetTexture(string name, out RendererTexture texture)
        {
            lock (textures)
            {
                texture = null;
                return name != null && textures.TryGetValue(name, out texture);
            }
        }
    }
}
