using System;

using LormeNix.Utilities.Renderer.Effects;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Represents a discrete model instance within a scene. Models provide
    /// a way to represent individual objects within a scene, giving an application
    /// the ability to manage the lifetime of models, while not having to manage
    /// the aggregate set of geometry within a scene.
    /// </summary>
    public class Model : ModelCollection
    {
        /// <summary>
        /// A null name is allowed; ToString then shows "Model" in its place.
        /// </summary>
        private string name;
        private object tag;
        private Matrix transform;
        EffectInfo effectInfo;
        /// <summary>
        /// Tells the renderer which geometry list this model's meshes go into, so Temporary
        /// geometry can be reset without touching Primary geometry.
        /// </summary>
        GeometryUsage modelMeshUsage = GeometryUsage.Primary;

        // Mesh(es) if any meshes are part of the model ..
        MeshDataCollection meshes = null;

        /// <summary>
        /// Name of the model, can be null.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Tag, user set data.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Local transform of the model (relative to any parent).
        /// Required.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        public EffectInfo EffectInfo { get { return effectInfo; } set { effectInfo = value; } }

        private bool visible = true;
        public bool IsVisible { get { return visible; } set { visible = value; } }

        private bool pickable = true;
        public bool IsPickable { get { return pickable; } set { pickable = value; } }

        public GeometryUsage ModelMeshUsage
        {
            get { return modelMeshUsage; }
            set { modelMeshUsage = value; }
        }

        /// <summary>
        /// Checks the field directly rather than the Meshes property, so asking never allocates an
        /// empty collection.
        /// </summary>
        public bool HasMeshes { get { return meshes != null && meshes.Count > 0; } }
        /// <summary>
        /// Created lazily on first access, so reading Meshes on a model with no meshes leaves
        /// behind an empty collection.
        /// </summary>
        public MeshDataCollection Meshes { get { if (meshes == null) meshes = new MeshDataCollection(); return meshes; } }


        public Model(string name)
        {
            this.name = name;
        }

        public Model()
            : this(null)
        {
        }

        /// <summary>
        /// Adds hit results for this model and its children to pickResults. Nothing is added for
        /// the whole subtree if this model is hidden or not pickable.
        /// </summary>
        public void Pick(PickResults pickResults, Matrix worldTransform)
        {
            if (visible && pickable)
            {
                // An empty local transform leaves the inherited transform as it is. An empty
                // inherited transform is replaced rather than multiplied.
                if (!transform.IsEmpty)
                {
                    // The parent transform comes first, then the local one, so children inherit
                    // the whole chain.
                    worldTransform = (worldTransform.IsEmpty ? transform : Matrix.Multiply(worldTransform, transform));
                }

                if (HasMeshes)
                {
                    Vector3 pickPos = pickResults.RayPosition;
                    Vector3 pickDir = pickResults.RayDirection;

                    // The ray is moved into mesh-local space instead of moving every mesh into
                    // world space. Inverting is skipped when there is nothing to undo.
                    if (!worldTransform.IsEmpty && !worldTransform.IsIdentity)
                    {
                        Matrix invWld = Matrix.Inverse(worldTransform);
                        pickPos.TransformPoint(invWld);
                        pickDir.TransformNormal(invWld);
                    }

                    foreach (MeshData data in meshes)
                    {
                        HitTestResult hitTest = data.HitTest(pickPos, pickDir);
                        if (hitTest != null)
                        {
                            hitTest.HitModel = this;
                            // An empty transform is reported as identity, so callers always get a
                            // usable matrix.
                            hitTest.WorldTransform = (worldTransform.IsEmpty ? Matrix.Identity : worldTransform);

                            pickResults.AllHitTests.Add(hitTest);
                        }
                    }
                }

                // Children receive the accumulated transform, whether or not this model has
                // meshes.
                foreach (Model child in this)
                {
                    child.Pick(pickResults, worldTransform);
                }
            }
        }

        /// <summary>
        /// Gets the bounding volume for all geometry in the model
        /// and all of its sub-models (and any geometry within).
        /// </summary>
        /// <remarks>
        /// If no geometry bounds are found, this method returns
        /// a non-initialized BoundingBox instance.
        /// </remarks>
        /// <returns>A BoundingBox instance.</returns>
        public BoundingBox GetBounds()
        {
            return GetBounds(Matrix.Empty);
        }

        /// <summary>
        /// Gets the bounding volume for all geometry in the model
        /// and all of its sub-models (and any geometry within).
        /// This function is affected by any inherited transforms.
        /// </summary>
        /// <param name="worldTransform">World transform.</param>
        /// <remarks>
        /// If no geometry bounds are found, this method returns
        /// a non-initialized BoundingBox instance.
        /// </remarks>
        /// <returns>A BoundingBox instance.</returns>
        public BoundingBox GetBounds(Matrix worldTransform)
        {
            // Starts undefined, so a model with no geometry anywhere in its subtree returns an
            // uninitialized box.
            BoundingBox bounds = BoundingBox.Undefined;

            if (!transform.IsEmpty)
            {
                // This is the same composition rule as Pick, so the bounds and the hit tests agree
                // on placement.
                worldTransform = (worldTransform.IsEmpty ? transform : Matrix.Multiply(worldTransform, transform));
            }

            if (HasMeshes)
            {
                foreach (MeshData data in meshes)
                {
                    // The transform-free overload is used when nothing was accumulated.
                    BoundingBox meshBounds = (worldTransform.IsEmpty ? data.GetBounds() : data.GetBounds(worldTransform));
                    bounds.Add(meshBounds);
                }
            }

            foreach (Model m in this)
                bounds.Add(m.GetBounds(worldTransform));

            return bounds;
        }

        /// <summary>
        /// Gets the basic string representation for the model instance.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString()
        {
            // The mesh count is -1 both when there is no collection and when it is empty, which
            // tells it apart from real counts.
            return string.Format("{0} - Children: {1} - Meshes: {2}", (name ?? "Model"), this.Count, (HasMeshes ? meshes.Count : -1));
        }
    }
}
