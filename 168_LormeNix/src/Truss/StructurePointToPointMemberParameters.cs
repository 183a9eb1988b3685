using System;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.TrussDesignEngine.Commands;

namespace LormeNix.Truss
{
    /// <summary>
    /// Keeps its own copy of a member's input parameters; the values can be read but not changed
    /// after construction.
    /// </summary>
    [Serializable()]
    public class StructurePointToPointMemberParameters : IPointToPointMemberInputParameters, IMemberInputSettings
    {
        #region Fields

        private Point2D _end;
        private Point2D _start;
        private LineLocn _location;
        private Boolean _structural;
        private StructureTrussMemberMaterial _materials;
        private int _platingGroup;

        #endregion Fields

        #region Constructors

         /// <summary>
        /// Initializes a new instance of the <see cref="StructurePointToPointMemberParameters"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public StructurePointToPointMemberParameters(IPointToPointMemberInputParameters parameters)
        {
            _end = parameters.End;
            _start = parameters.Start;
            _structural = parameters.Structural;
            _location = parameters.Location;
            // Wraps the material in a new StructureTrussMemberMaterial so this object keeps its
            // own instance; a null material stays null.
            _materials = parameters.Material == null ? null : new StructureTrussMemberMaterial(parameters.Material);
            _platingGroup = parameters.PlatingGroup;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the end.
        /// </summary>
        public Point2D End
        {
            get { return _end; }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        public LineLocn Location
        {
            get { return _location; }
        }

        /// <summary>
        /// Gets the material.
        /// </summary>
        public ITrussMemberMaterial Material
        {
            get { return _materials; }
        }

        /// <summary>
        /// Gets the start.
        /// </summary>
        public Point2D Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets a value indicating whether is structural.
        /// </summary>
        /// <value><c>true</c> if structural; otherwise, <c>false</c>.</value>
        public Boolean Structural
        {
            get { return _structural; }
        }

        /// <summary>
        /// Gets the plating group.
        /// </summary>
        public int PlatingGroup
        {
            get
            {
                return _platingGroup;
            }
        }
 
        #endregion Properties
    }
}
