using System.Collections.ObjectModel;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// The meshes of a model.
    /// </summary>
    public class MeshDataCollection : Collection<MeshData>
    {
    }
}
