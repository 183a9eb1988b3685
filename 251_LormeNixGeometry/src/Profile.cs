using System;
using System.Collections.Generic;

namespace LormeNix.Geometry
{
    /// <summary>
    /// Class inherits List(Ring) to create a Profile
    /// </summary>
    [Serializable()]
    public sealed class Profile : List<Ring>
    {
        public Profile() {}
        /// <summary>
        /// Parameterized constructor to create a copy of a profile
        /// </summary>
        /// <param name="profile">Profile to be copied</param>
        public Profile(Profile profile)
        {
            // Each ring is rebuilt through the Ring copy constructor, so the copy gets its own
            // vertex lists.
            if (profile == null) throw new ArgumentNullException("profile");

            foreach (Ring profileRing in profile)
            {
                Ring ring = new Ring(profileRing);
                this.Add(ring);
            }
        }

        /// <summary>
        /// Parameterized constructor to create a profile
        /// </summary>
        /// <param name="facetCollection">FacetCollection to be converted to Profile</param>
        public Profile(FacetCollection facetCollection)
        {
            if (facetCollection == null) throw new ArgumentNullException("facetCollection");

            foreach (Facet facet in facetCollection)
            {
                // Only the facet vertices carry over; holes are dropped and every ring starts as
                // not void.
                Ring ring = new Ring(facet);
                this.Add(ring);
            }
        }

        /// <summary>
        /// Transform profile along transform matrix provided in parameter
        /// </summary>
        /// <param name="transform">Transformation matrix by which to transform</param>
        public void TransformBy(TransformationMatrix transform)
        {
            if (transform == null) throw new ArgumentNullException("transform");

            // Rings are changed in place, so every holder of these Ring objects sees the
            // transform.
            foreach (Ring ring in this)
            {
                ring.TransformBy(transform);
            }
        }

        /// <summary>
        /// Translate a profile along the provided vector
        /// </summary>
        /// <param name="translate">Vector along which to translate</param>
        public void TranslateBy(Vector3D translate)
        {
            foreach (Ring ring in this)
            {
                ring.TranslateBy(translate);
            }
        }

        /// <summary>
        /// Returns the ring at the specified index
        /// </summary>
        /// <param name="i">Index of the ring</param>
        /// <returns>Ring - object at the specified index</returns>
        public Ring GetItemAt(int i)
        {
            // Unlike the Polygon2D indexer, this is not clamped; an out-of-range index throws.
            return this[i];
        }
    }
}
