using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
    /// <summary>
    /// A composite collection of the tree's collections (a structure's groups beside its
    /// services), as the structures and services converter builds it.
    /// </summary>
    public class FsCompositeCollection : CompositeCollection
    {
    }
}
