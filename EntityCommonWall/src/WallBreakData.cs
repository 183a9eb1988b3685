using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a wall break hands to the components of the broken wall: the wall's reference line, the
    /// break point and the offset of the new wall's start (the negative distance from the old start
    /// to the break). The components fill in which entities move to the new wall, which are deleted
    /// and which are added back to the old one.
    /// </summary>
    public class WallBreakData
    {
        public LineEq refLine;

        public FPoint breakPoint;

        public float offsetAdjustment;

        public List<IEntity> EntitiesToMove { get; } = new List<IEntity>();

        public List<IEntity> EntitiesToDelete { get; } = new List<IEntity>();

        public List<IEntity> EntitiesToAddToUs { get; } = new List<IEntity>();

        public WallBreakData(LineEq refLine, FPoint breakPoint, float offsetAdjustment)
        {
            this.refLine = refLine;
            this.breakPoint = breakPoint;
            this.offsetAdjustment = offsetAdjustment;
        }
    }
}
