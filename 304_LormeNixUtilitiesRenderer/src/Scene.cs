using System;

using LormeNix.Utilities.Renderer.Effects;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Represents a collection of Model instances.
    /// </summary>
    public class Scene : ModelCollection
    {
        /// <summary>
        /// Passed as the inherited transform to every top-level model. An empty matrix means no
        /// scene transform is applied.
        /// </summary>
        private Matrix transform;
        EffectInfo effectInfo;

        /// <summary>
        /// Local transform of the model (relative to any parent).
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        // Optional EffectInfo ...
        public EffectInfo EffectInfo { get { return effectInfo; } set { effectInfo = value; } }

        /// <summary>
        /// Creates a new (empty) Scene instance.
        /// </summary>
        public Scene()
        {
        }

        /// <summary>
        /// Casts a ray through every top-level model. The models recurse into their children and
        /// collect hits into a single result.
        /// </summary>
        public PickResults Pick(Vector3 rayPosition, Vector3 rayDirection)
        {
            PickResults pickResults = new PickResults(rayPosition, rayDirection);

            foreach (Model model in this)
            {
                // Each top-level model receives the scene transform as its parent transform.
                model.Pick(pickResults, transform);
            }

            return pickResults;
        }

        /// <summary>
        /// Gets the bounding volume for the all models in the
        /// scene (and models contained with).
        /// </summary>
        /// <remarks>
        /// If no geometry bounds are found, this method returns
        /// a non-initialized BoundingBox instance.
        /// </remarks>
        /// <returns>A BoundingBox instance.</returns>
        public BoundingBox GetBounds()
        {
            // Stays undefined when the scene is empty or holds no geometry.
            BoundingBox bounds = BoundingBox.Undefined;

            foreach (Model m in this)
                bounds.Add(m.GetBounds(transform));

            return bounds;
        }

        /// <summary>
        /// Gets the basic string representation for the scene instance.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString()
        {
            return string.Format("Scene - Children: {0}", Count);
        }
    }
}
