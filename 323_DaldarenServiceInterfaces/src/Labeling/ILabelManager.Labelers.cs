using System.Collections.Generic;
using Daldaren.ServiceInterfaces.Labeling;
using Daldaren.ServiceInterfaces.Truss;

namespace Daldaren.ServiceInterfaces
{
    public partial interface ILabelManager
    {
        /// <summary>
        /// The labelling services the manager holds, each for its kind of entity (part 088 finds the
        /// basic truss labeler among them).
        /// </summary>
        IEnumerable<Labeler> Labelers { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Labeling
{
    /// <summary>
    /// A labeler of basic trusses.
    /// </summary>
    public interface IBasicTrussLabeler
    {
        /// <summary>
        /// Gives the truss its first label, from the truss label settings.
        /// </summary>
        void CreateInitialLabel(IBasicTruss truss);
    }
}
