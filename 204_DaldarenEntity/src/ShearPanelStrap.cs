using System;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// A strap of a shear panel wood component (its strap and HF panel kinds): a box in the wall's
    /// elevation frame, like the component's shear panel, held among the component's entities.
    /// </summary>
    [Serializable]
    public class ShearPanelStrap : ShearMemberEntity
    {
        public ShearPanelStrap()
        {
        }

        protected ShearPanelStrap(ShearPanelStrap toCopy) : base(toCopy)
        {
        }

        /// <summary>The strap's face in the wall's elevation, as the wall is drawn (not mirrored).</summary>
        public PolygonN GetElevationPolygon() => ElevationPolygon(false);

        public override object Clone() => new ShearPanelStrap(this);

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "ShearPanelStrap";
    }
}
