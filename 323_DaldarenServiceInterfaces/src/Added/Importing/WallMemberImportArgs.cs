using System;
using Daldaren.Geometry;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// An imported wall member: its kind (a member type's value), size and distance from the wall's
    /// front in internal units, its outline in the wall's elevation, the plan lines its angled ends
    /// are cut to (null: square) and its material.
    /// </summary>
    [Serializable]
    public class WallMemberImportArgs : EntityImportArgs
    {
        public int Type { get; set; }

        public float Depth { get; set; }

        public float Width { get; set; }

        public float DistFromFront { get; set; }

        public Polygon4 ElevPoly { get; set; }

        public LineSeg LeftAngle { get; set; }

        public LineSeg RightAngle { get; set; }

        public WallMemberMaterialImportInfo MatInfo { get; set; } = new WallMemberMaterialImportInfo();
    }
}
