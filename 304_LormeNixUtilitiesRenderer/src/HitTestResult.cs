namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// One mesh hit by a pick ray: the mesh, the distance along the ray (in the mesh's space),
    /// and, set by the model, the model hit and its world transform.
    /// </summary>
    public class HitTestResult
    {
        private readonly MeshData mesh;
        private readonly float distance;

        public HitTestResult(MeshData mesh, float distance)
        {
            this.mesh = mesh;
            this.distance = distance;
        }

        public MeshData Mesh { get { return mesh; } }

        public float Distance { get { return distance; } }

        public Model HitModel { get; set; }

        public Matrix WorldTransform { get; set; }
    }
}
