using System;
using System.Collections.Generic;
using System.Collections;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Specifies information about a texture resource.
    /// </summary>
    public class TextureResource
    {
        string textureID;
        System.Drawing.Bitmap texture;
        GeometryUsage resourceUsage = GeometryUsage.Primary;

        /// <summary>
        /// Property TextureID (string)
        /// Read-only. String name of the custom texture resource.
        /// </summary>
        public string TextureID
        {
            get { return textureID; }
        }

        /// <summary>
        /// Property TextureResource (Bitmap)
        /// Read-only. The image data for the texture resource.
        /// </summary>
        public System.Drawing.Bitmap Texture
        {
            get { return texture; }
        }

        /// <summary>
        /// Where the texture resource should be treated as a primary
        /// model resource or a temporary model resource.
        /// </summary>
        public GeometryUsage ResourceUsage
        {
            get { return this.resourceUsage; }
        }

        /// <summary>
        /// Initializes a new instance of the TextureResource class.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture.</param>
        /// <param name="texture">Image containing the texture data to be loaded as a texture resource.</param>
        public TextureResource(string textureID, System.Drawing.Bitmap texture)
            : this(textureID, texture, GeometryUsage.Primary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TextureResource class.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture.</param>
        /// <param name="texture">Image containing the texture data to be loaded as a texture resource.</param>
        /// <param name="usageScope">Defines if the texture is to last only as long as the
        /// custom scene/model geometry remains.</param>
        public TextureResource(string textureID, System.Drawing.Bitmap texture, GeometryUsage usageScope)
        {
            // The ID becomes the key in TextureCollection, so it must be non-empty.
            if ((textureID == null) || (textureID == string.Empty))
                throw new ArgumentException("Must specify a valid non-null/empty string name for a texture resource.", "textureID");

            if (texture == null)
                throw new ArgumentException("Must specify a valid non-null bitmap instance for a texture resource.", "texture");

            this.textureID = textureID;
            this.texture = texture;
            this.resourceUsage = usageScope;
        }
    }

    /// <summary>
    /// Encapsulates a custom collection of texture resources.
    /// </summary>
    public sealed class TextureCollection : IEnumerable
    {
        /// <summary>
        /// Keys are texture IDs kept in sorted order, so enumeration returns textures in ID order.
        /// </summary>
        SortedList<string, TextureResource> textureLookup;

        /// <summary>
        /// Creates a new empty instance of the TextureCollection class.
        /// </summary>
        public TextureCollection()
        {
            textureLookup = new SortedList<string, TextureResource>();
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return textureLookup.Count; }
        }

        /// <summary>
        /// Adds a texture resource to the collection using the specified identifier.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture.</param>
        /// <param name="texture">Texture.</param>
        public void Add(string textureID, System.Drawing.Bitmap texture)
        {
            // The TextureResource constructor runs before insertion, so a null or empty ID, or a
            // null bitmap, throws ArgumentException before the list changes. Adding an ID that is
            // already present throws instead of replacing the texture.
            textureLookup.Add(textureID, new TextureResource(textureID, texture));
        }

        /// <summary>
        /// Adds a texture resource to the collection.
        /// </summary>
        /// <param name="textureResource">Texture.</param>
        public void Add(TextureResource textureResource)
        {
            // Throws if the ID is already present. A null argument fails when TextureID is read.
            textureLookup.Add(textureResource.TextureID, textureResource);
        }

        /// <summary>
        /// Gets whether the texture resource group already exists in the collection.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture resource group.</param>
        /// <returns>True if the texture resource exists, otherwise false.</returns>
        public bool Contains(string textureID)
        {
            return textureLookup.ContainsKey(textureID);
        }

        /// <summary>
        /// Removes the texture resource with the specified id from the collection.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture resource group.</param>
        public void Remove(string textureID)
        {
            // Removing an ID that is not present does nothing.
            textureLookup.Remove(textureID);
        }

        /// <summary>
        /// Remove all texture resources.
        /// </summary>
        public void Clear()
        {
            textureLookup.Clear();
        }

        /// <summary>
        /// Remove all texture resources with the specified usage.
        /// </summary>
        public void Clear(GeometryUsage usageType)
        {
            // Keys are gathered first, because removing from the SortedList while enumerating it
            // would invalidate the enumerator.
            List<string> removeKeys = new List<string>();
            foreach (KeyValuePair<string, TextureResource> pair in textureLookup)
            {
                if (pair.Value.ResourceUsage == usageType)
                    removeKeys.Add(pair.Key);
            }

            foreach (string key in removeKeys)
                textureLookup.Remove(key);
        }

        /// <summary>
        /// Gets the texture resource with the associated unique identifier.
        /// </summary>
        /// <param name="textureID">Unique string identifying the texture resource.</param>
        /// <returns>TextureResource</returns>
        public TextureResource GetTexture(string textureID)
        {
            TextureResource tex = null;
            // Returns null when the ID is not found, instead of throwing.
            textureLookup.TryGetValue(textureID, out tex);
            return tex;
        }

        /// <summary>
        /// Gets an enumerator thats loops over all texture resources in the collection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Enumerates TextureResource values, not key/value pairs.
            return textureLookup.Values.GetEnumerator();
        }
    }
}
