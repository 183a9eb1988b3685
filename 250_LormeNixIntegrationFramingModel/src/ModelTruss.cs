using System;
using System.Linq;

using LormeNix.FabricatedItems;
using LormeNix.Defaults;

using LormeNix.Geometry;

using LormeNix.TrussBase;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Represents a Truss.
    /// </summary>
    [Serializable()]
    public class ModelTruss : ModelEntityItem, IModelTruss
    {
        public ITruss Truss { get; set; }

        /// <summary>
        /// Stored on the truss item itself, apart from any polygon on its member pieces.
        /// </summary>
        public Polygon2D PlanPolygon { get; set; }

        public DesignConnectionState ConnectionState
        {
            get;
            set;
        }

        /// <summary>
        /// The ID of the truss from which this instance originates, if applicable.
        /// </summary>
        public Guid LibraryTrussID
        {
            // Guid.Empty when no source truss was assigned.
            get;
            set;
        }

        private string _entityManagerId;

        /// <summary>
        /// The id by which the entity manager's truss lists name this truss (the projects' model
        /// import, part 182, matches the lists' items to model trusses by it); the truss's name
        /// where none was given.
        /// </summary>
        public string EntityManagerId
        {
            get { return _entityManagerId ?? Name; }
            set { _entityManagerId = value; }
        }
    }

}
