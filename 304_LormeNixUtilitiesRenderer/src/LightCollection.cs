using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A collection of light sources.
    /// </summary>
    public sealed class LightCollection : IEnumerable
    {
        private List<Light> lightList;
        private LightColor ambientLight;
        private int maxActiveLightCount;
        private bool collectionChanged;
        private bool ambientChanged;

        /// <summary>
        /// Gets or sets the global ambient light for the scene.
        /// </summary>
        public LightColor AmbientLight
        {
            get { return this.ambientLight; }
            set
            {
                this.ambientLight = value;
                this.ambientChanged = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightCollection"/> class.
        /// </summary>
        public LightCollection()
        {
            this.lightList = new List<Light>();
            // Fixed at 8; nothing in this class changes it, and Add does not enforce it.
            this.maxActiveLightCount = 8;
        }

        /// <summary>
        /// Gets the number of <see cref="Light"/> sources in the collection.
        /// </summary>
        public int Count
        {
            get { return this.lightList.Count; }
        }

        /// <summary>
        /// Gets the maximum number of active lights.  Any <see cref="Light"/>
        /// sources beyond this value will not be used.
        /// </summary>
        public int MaxActiveLightCount
        {
            get { return this.maxActiveLightCount; }
        }
                
        /// <summary>
        /// Set by every mutating method here and cleared from inside the assembly, so the owner can
        /// tell that the light set needs to be applied again.
        /// </summary>
        internal bool IsCollectionChanged
        {
            get { return this.collectionChanged; }
            set { this.collectionChanged = value; }
        }

        /// <summary>
        /// Set by the AmbientLight setter and by SetDefaultLights, and cleared the same way as
        /// IsCollectionChanged.
        /// </summary>
        internal bool IsAmbientChanged
        {
            get { return this.ambientChanged; }
            set { this.ambientChanged = value; }
        }

        /// <summary>
        /// Adds a <see cref="Light"/> source.
        /// </summary>
        /// <param name="light">The light source to add.</param>
        public void Add(Light light)
        {
            this.lightList.Add(light);
            this.collectionChanged = true;
        }


        /// <summary>
        /// Removes a <see cref="Light"/> source.
        /// </summary>
        /// <param name="lightSource">The light source to remove.</param>
        public void Remove(Light lightSource)
        {
            // The flag is set even when the light was not found and nothing was removed.
            this.lightList.Remove(lightSource);
            this.collectionChanged = true;
        }

        /// <summary>
        /// Removes a <see cref="Light"/> source at theh specified index.
        /// </summary>
        /// <param name="index">The index at which to remove the light source.</param>
        public void RemoveAt(int index)
        {
            this.lightList.RemoveAt(index);
            this.collectionChanged = true;
        }

        /// <summary>
        /// Removes all light sources from the collection.
        /// </summary>
        public void Clear()
        {
            this.lightList.Clear();
            this.collectionChanged = true;
        }

        /// <summary>
        /// Removes all lights of the specified <see cref="LightType" />
        /// from the <see cref="LightCollection" />.
        /// </summary>
        /// <param name="lightType">The <see cref="LightType" />
        /// to clear.</param>
        public void Clear(LightType lightType)
        {
            // Walks backwards so RemoveAt does not shift the indexes still to be visited; a
            // forward loop would skip the element after each removal. The changed flag is set only
            // when at least one light matches, so clearing an absent type leaves the collection
            // unchanged.
            for(int i = this.lightList.Count - 1; i >= 0; i--)
            {
                if (this.lightList[i].LightType == lightType)
                {
                    this.lightList.RemoveAt(i);
                    this.collectionChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Light"/> at a specified index.
        /// </summary>
        public Light this[int index]
        {
            get { return this.lightList[index]; }
            // Replacing a light through the indexer sets the changed flag, so a consumer
            // that relies on IsCollectionChanged will see this replacement.
            set { this.lightList[index] = value; this.collectionChanged = true; }
        }

        /// <summary>
        /// Returns an enumerator for the collection.
        /// </summary>
        /// <returns>An enumerator for the collection</returns>
        public IEnumerator GetEnumerator()
        {
            return this.lightList.GetEnumerator();
        }

        /// <summary>
        /// Sets a default collection of lights.  2 directional fill lights.
        /// </summary>
        public void SetDefaultLights()
        {
            // Writes the field directly and raises the ambient flag by hand, with the same effect
            // as going through the AmbientLight setter.
            this.ambientLight = new LightColor(0.2f);
            this.ambientChanged = true;
            this.lightList.Clear();
            Light l0 = new Light();
            l0.LightType = LightType.Directional;
            // The two fill lights point in exactly opposite directions, (0, 1, 1) and (0, -1, -1),
            // so surfaces facing either way receive some diffuse light.
            l0.Direction = new Vector3(0, 1, 1);
            l0.Ambient = new LightColor(0.2f);
            l0.Diffuse = new LightColor(0.4f);
            l0.IsEnabled = true;
            Light l1 = new Light();
            l1.LightType = LightType.Directional;
            l1.Direction = new Vector3(0, -1, -1);
            l1.Ambient = new LightColor(0.2f);
            l1.Diffuse = new LightColor(0.4f);
            l1.IsEnabled = true;
            this.lightList.Add(l0);
            this.lightList.Add(l1);
            this.collectionChanged = true;
        }
    }
}
