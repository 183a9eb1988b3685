using System.Collections.Generic;
using Daldaren.Interfaces;

// The contracts of the truss-detail simulation (part 112) that the simulator view (part 020) and
// the wood wall header (part 204) also read.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A container the simulator view shows: it gives the view's title and what the status bar
    /// shows for the highlighted item.
    /// </summary>
    public interface IDisplayInSimulator
    {
        /// <summary>
        /// The view's title, a format string with the entity name as argument {0}.
        /// </summary>
        string ViewTitle { get; }

        /// <summary>
        /// What is shown of the highlighted item (null: nothing is highlighted).
        /// </summary>
        EntityInfo GetHighlightInfo();
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// An elevation view entity that shows user loads projected into the view; the member whose
    /// elevation view it is in lists it among its elevation view entities.
    /// </summary>
    [System.Serializable]
    public class ElevationViewUserLoad : Daldaren.ServiceInterfaces.EntityBase, Daldaren.ServiceInterfaces.IElevationViewEntity
    {
        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => nameof(ElevationViewUserLoad);

        /// <summary>
        /// The loads shown (null: none projected).
        /// </summary>
        public List<Daldaren.ServiceInterfaces.IUserLoad> ProjectedLoads { get; set; }
    }
}
