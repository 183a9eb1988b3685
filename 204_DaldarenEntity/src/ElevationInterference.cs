using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A member of a wood wall that can interfere with another in the wall's elevation: its
    /// outline, and where its faces stand across the wall.
    /// </summary>
    public interface IWoodWallInterferenceMember : IEntity
    {
        PolygonN Poly { get; }

        float LeftSideLocation { get; }

        float RightSideLocation { get; }
    }

    /// <summary>
    /// Two entities of a wood wall that overlap in its elevation: the overlap's outline, how deep
    /// they overlap across the wall, and what the overlap counts as (an actual interference unless
    /// a rule says otherwise).
    /// </summary>
    [Serializable]
    public class ElevationInterferenceOccurrence : EntityBase, IInterferenceOccurrence
    {
        public ElevationInterferenceOccurrence(IEntity entity1, IEntity entity2, PolygonN region, float depth)
            : this(entity1, entity2, region, depth, InterferenceType.ActualInterference)
        {
        }

        public ElevationInterferenceOccurrence(IEntity entity1, IEntity entity2, PolygonN region, float depth, InterferenceType interferenceType)
        {
            Entity1 = entity1;
            Entity2 = entity2;
            Region = region;
            InterferencePoints = new FPointArrayReadonly(region.Points);
            Depth = depth;
            InterferenceType = interferenceType;
        }

        public IEntity Entity1 { get; }

        public IEntity Entity2 { get; }

        /// <summary>The overlap's outline in the wall's elevation.</summary>
        public PolygonN Region { get; }

        public FPointArrayReadonly InterferencePoints { get; }

        /// <summary>How far the two overlap across the wall.</summary>
        public float Depth { get; }

        public InterferenceType InterferenceType { get; }

        public override string EntityName => Entity1?.EntityName + " / " + Entity2?.EntityName;

        public override string EntityTypeName => nameof(ElevationInterferenceOccurrence);

        public override bool RegisterLocalMaskEnums()
        {
            return false;
        }

        /// <summary>The overlap's extents: least and greatest x, least and greatest y.</summary>
        public void GetExtents(out float minX, out float maxX, out float minY, out float maxY)
        {
            minX = minY = float.MaxValue;
            maxX = maxY = float.MinValue;
            foreach (FPoint point in Region.Points)
            {
                minX = Math.Min(minX, point.X);
                maxX = Math.Max(maxX, point.X);
                minY = Math.Min(minY, point.Y);
                maxY = Math.Max(maxY, point.Y);
            }
        }
    }
}
