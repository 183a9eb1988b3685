using System;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// An imported wall member (or a part of an opening): its outline in the wall's elevation, its
    /// size and distance from the wall's front, the angled planes cutting its ends (none: square)
    /// and its material.
    /// </summary>
    [Serializable]
    public class WallMemberImportArgs : ImportProductionArgsBase
    {
        public Polygon4 ElevPoly { get; set; }

        public float DistFromFront { get; set; }

        public float Width { get; set; }

        public float Depth { get; set; }

        /// <summary>The plan line of the plane cutting the member's left end, or null.</summary>
        public LineSeg LeftAngle { get; set; }

        /// <summary>The plan line of the plane cutting the member's right end, or null.</summary>
        public LineSeg RightAngle { get; set; }

        public WallMemberMaterialImportInfo MatInfo { get; set; } = new WallMemberMaterialImportInfo();
    }
}
