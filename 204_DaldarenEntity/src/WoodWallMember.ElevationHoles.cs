using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The holes bored through a wall member (part 021 writes them as the member's features): where
    /// the wall's panel obstructions that cut holes pass through the member's elevation outline,
    /// and where the wall's lifting points are set in it. In the wall's elevation as framed.
    /// </summary>
    public partial class WoodWallMember : IPanelElevationHoleMember
    {
        public IEnumerable<PanelElevationHole> GetPanelElevationHoles()
        {
            var holes = new List<PanelElevationHole>();
            PolygonN outline = Poly;
            IEntityContainer wall = ParentWall as IEntityContainer;
            if (outline == null || outline.NumPoints < 3 || wall == null)
            {
                return holes;
            }

            foreach (IPanelObstruction obstruction in wall.GetAllEntitiesOfType(typeof(IPanelObstruction), false))
            {
                LineSeg axis = obstruction.ObstructionCenterSeg;
                if (!obstruction.CreateHoles || axis == null)
                {
                    continue;
                }
                FPoint run = axis.EndPoint - axis.StartPoint;
                bool alongWall = Math.Abs(run.X) >= Math.Abs(run.Y);
                bool round = obstruction.PanelObstructionShape == PanelObstructionCrossSection.Circle;
                // One hole for each stretch of the obstruction's axis inside the member.
                foreach (LineSeg inside in outline.GetIntersectLineSegments(axis))
                {
                    FPoint middle = inside.MidPoint;
                    holes.Add(new PanelElevationHole
                    {
                        PanelObstructionShape = obstruction.PanelObstructionShape,
                        Width = obstruction.Width,
                        Height = round ? obstruction.Width : obstruction.Depth,
                        XLocation = middle.X,
                        YLocation = middle.Y,
                        ZLocation = obstruction.ProfileCenter == null ? 0f : obstruction.ProfileCenter.Y,
                        IsHorizontal = alongWall,
                        IsLiftingPointHole = false
                    });
                }
            }

            foreach (ILiftingPoint liftingPoint in wall.GetAllEntitiesOfType(typeof(ILiftingPoint), false))
            {
                if (liftingPoint.Center == null)
                {
                    continue;
                }
                var centre = new FPoint(liftingPoint.Center.X, liftingPoint.Center.Y);
                if (!outline.IsPointInside(centre))
                {
                    continue;
                }
                bool round = liftingPoint.Properties == null || liftingPoint.Properties.TopHoleShape == LiftingPointShape.Round;
                // A lifting hole is bored down through the member from its top.
                holes.Add(new PanelElevationHole
                {
                    PanelObstructionShape = round ? PanelObstructionCrossSection.Circle : PanelObstructionCrossSection.Polygon,
                    Width = round ? 2f * liftingPoint.Radius : liftingPoint.Width,
                    Height = round ? 2f * liftingPoint.Radius : liftingPoint.Length,
                    XLocation = centre.X,
                    YLocation = centre.Y,
                    ZLocation = 0f,
                    IsHorizontal = false,
                    IsLiftingPointHole = true
                });
            }
            return holes;
        }
    }
}
