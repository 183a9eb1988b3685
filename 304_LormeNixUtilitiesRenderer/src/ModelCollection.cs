using System.Collections.ObjectModel;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// The child models of a scene or a model.
    /// </summary>
    public class ModelCollection : Collection<Model>
    {
    }
}
