/*
 * Describes one leaf in a provider tree with a display name, an id string, an
 * explicit-dependencies flag and a dependencies builder created with the node and never replaced.
 */
using LormeNix.Infrastructure.ManagerBC;



namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// Represents an element in the data provider tree.
    /// </summary>

    public sealed class DataTransferItemNode
    {

        public string DisplayName { get; set; }
        
        public string Id { get; set; }

        public bool ExplicitDependenciesOnly { get; set; }

        private readonly DependenciesBuilder _dependencies = new DependenciesBuilder();



        public DependenciesBuilder Dependencies
        {
            get { return _dependencies;}
        }
        
    }
}
