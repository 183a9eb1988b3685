using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>The wood wall's members of the label contract that its common wall leaves out.</summary>
    internal partial class WoodWall
    {
        /// <summary>The wall's label moves freely: its place follows the wall's faces
        /// (GetLabelPositionLines), not a line.</summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>Whether the label is the wall's own (the framing arrow label wraps the one it was given,
        /// keeping its id); the material list's callouts belong to their items.</summary>
        public bool IsMyLabel(ILabel labelArg)
        {
            return label != null && labelArg != null && label.ID == labelArg.ID;
        }
    }
}
