/*
 * Finds chains of connected walls whose primary and secondary segments are both parallel and share
 * an endpoint, and counts bricks along a length. FirstCollinearWallInChain walks back through
 * elevation-start connections, and NextCollinearWallInChain steps forward through elevation-end
 * connections. GetCollinearWalls and GetCollinearBrickwork combine the two into ordered lists.
 * With brickwork rules on, walls link only when sheathing and cladding dimensions match, same-type
 * walls share a properties name, and both have auto brick enabled.
 */
#region

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

#endregion

namespace Daldaren.Entity.SheetZones
{
    public static class BrickworkHelpers
    {
        #region Methods - Static Internal

        /// <summary>
        ///     Returns true if and only if the two segments are parallel and share an endpoint.
        ///     Currently used for brickwork.
        /// </summary>
        private static bool AreCollinearWithSharedEndpoint(LineSeg seg1, LineSeg seg2)
        {
            // Parallel segments sharing a point lie on one line. All four endpoint pairings are
            // tried, so segment direction does not matter.
            if (seg1.IsParallel(seg2))
                if (seg1[0].Equal(seg2[0], Units.ToleranceDistance) || seg1[0].Equal(seg2[1], Units.ToleranceDistance) || seg1[1].Equal(seg2[0], Units.ToleranceDistance) ||
                    seg1[1].Equal(seg2[1], Units.ToleranceDistance))
                    return true;

            return false;
        }

        private static bool CheckConnectedCollinearWalls(IWoodWall wallA, IWoodWall wallB, bool applyBrickworkRules)
        {
            // A null neighbour, including a connection that is not an IWoodWall, ends any chain
            // walk.
            if (wallA == null || wallB == null)
                return false;

            if (!AreCollinearWithSharedEndpoint(wallA.PrimaryLineSegment, wallB.PrimaryLineSegment))
                return false;

            if (!AreCollinearWithSharedEndpoint(wallA.SecondaryLineSegment, wallB.SecondaryLineSegment))
                return false;

            if (applyBrickworkRules)
            {
                if (Math.Abs(wallA.WallProperties.SheathingThickness - wallB.WallProperties.SheathingThickness) > Units.ToleranceDistance)
                    return false;

                if (Math.Abs(wallA.WallProperties.CladdingGap - wallB.WallProperties.CladdingGap) > Units.ToleranceDistance ||
                    Math.Abs(wallA.WallProperties.CladdingThickness - wallB.WallProperties.CladdingThickness) > Units.ToleranceDistance)
                    return false;

                // Walls of different runtime types can link despite different property names.
                if (wallA.GetType() == wallB.GetType() && wallA.WallProperties.Name != wallB.WallProperties.Name)
                    return false;

                if (!wallA.Properties.BrickworkProps.AutoBrick || !wallB.Properties.BrickworkProps.AutoBrick)
                    return false;
            }

            return true;
        }

        public static IWoodWall FirstCollinearWallInChain(IWoodWall wall, bool applyBrickworkRules)
        {
            IWoodWall firstWall = wall;

            IWoodWall previousWall = GetElevationStartConnection(wall);
            if (CheckConnectedCollinearWalls(wall, previousWall, applyBrickworkRules))
            {
                // Avoid infinite recursion
                IWoodWall wallAtNextEnd = GetElevationStartConnection(previousWall);
                // Stops when the previous wall's start connection leads back here, so two walls
                // naming each other as their start do not recurse forever. Otherwise recursion
                // continues until a wall has no linking predecessor, and that wall is returned.
                if (wall != wallAtNextEnd)
                    firstWall = FirstCollinearWallInChain(previousWall, applyBrickworkRules);
            }

            return firstWall;
        }

        /// <summary>
        /// A wall starting at its right end has Right as its elevation start and Left as its end;
        /// otherwise the reverse.
        /// </summary>
        public static WallInputEnd GetElevationStart(IWoodWall wall) => wall.StartsAtRightEnd ? WallInputEnd.Right : WallInputEnd.Left;

        public static WallInputEnd GetElevationEnd(IWoodWall wall) => wall.StartsAtRightEnd ? WallInputEnd.Left : WallInputEnd.Right;

        public static IWoodWall GetElevationStartConnection(IWoodWall wall) => wall.GetConnectingWall(GetElevationStart(wall)) as IWoodWall;

        public static IWoodWall GetElevationEndConnection(IWoodWall wall) => wall.GetConnectingWall(GetElevationEnd(wall)) as IWoodWall;

        public static IWoodWall NextCollinearWallInChain(IWoodWall wall, bool applyBrickworkRules)
        {
            IWoodWall nextWall = GetElevationEndConnection(wall);
            if (CheckConnectedCollinearWalls(wall, nextWall, applyBrickworkRules))
                return nextWall;

            return null;
        }

        /// <summary>
        ///     Gets all the iWoodWall that share the same lineSeg as the referenceWall and are collinear
        /// </summary>
        /// <param name="referenceWall">Wall in the chain</param>
        public static IEnumerable<IWoodWall> GetCollinearWalls(IWoodWall referenceWall)
        {
            List<IWoodWall> result = new List<IWoodWall>();

            // Rules are off, so only segment geometry links walls, and the result list doubles as
            // the visited set.
            var wall = FirstCollinearWallInChain(referenceWall, false);
            while (wall != null && !result.Contains(wall))
            {
                result.Add(wall);
                wall = NextCollinearWallInChain(wall, false);
            }

            return result;
        }

        public static List<IBrickwork> GetCollinearBrickwork(IWoodWall referenceWall)
        {
            List<IBrickwork> result = new List<IBrickwork>();

            // Contains stops the walk when a brickwork repeats, so a closed loop cannot run
            // forever; GetCollinearWalls has a similar guard.
            var wall = FirstCollinearWallInChain(referenceWall, true);

            while (wall != null)
            {
                // The walk stops at the first wall lacking auto brick or an AutoBrickwork object.
                // Only the unbroken run from the chain start is returned, which may be empty.
                if (!wall.Properties.BrickworkProps.AutoBrick || wall.AutoBrickwork == null || result.Contains(wall.AutoBrickwork))
                    break;

                result.Add(wall.AutoBrickwork);
                wall = NextCollinearWallInChain(wall, true);
            }

            return result;
        }
        #endregion

        #region Methods - Static Public
        public static float ComputeBrickCounts(AutoBrickworkProperties properties, PolygonN brickworkRegion, out int fullBricks, out int halfBricks, out int mortars)
        {
            var length = brickworkRegion.Right() - brickworkRegion.Left();
            return ComputeBrickCounts(length, properties, out fullBricks, out halfBricks, out mortars);
        }

        /// <summary>
        /// Fits whole bricks with a mortar joint between each pair. A leftover that, after one more
        /// joint, equals the brick width counts as a half brick; any other leftover is returned as
        /// unavailable length. Example: length 1000, brick 215, mortar 10 and width 100 give 1010 /
        /// 225 = 4.49, so 4 bricks and 3 joints use 890. The remaining 110 takes a fourth joint,
        /// and the last 100 matches the width, giving one half brick and a return of 0.
        /// </summary>
        public static float ComputeBrickCounts(float length, AutoBrickworkProperties properties, out int fullBricks, out int halfBricks, out int mortars)
        {
            var brickLength = properties.BrickSizeProps.BrickLength;
            var brickWidth = properties.BrickSizeProps.BrickWidth;
            var mortarWidth = properties.BrickSizeProps.MortarWidth;

            var numBricks = (length + mortarWidth) / (brickLength + mortarWidth);
            // Adding the tolerance before truncating lets a quotient just under a whole number
            // count as that number.
            fullBricks = (int)(numBricks + Units.ToleranceDistance);
            halfBricks = 0;
            // For zero length, fullBricks is 0 and mortars starts at -1. The remainder then equals
            // one mortar width, so when that exceeds tolerance, mortars returns to 0 and nothing
            // is unavailable.
            mortars = fullBricks - 1;
            var unavailableLength = 0f;

            var remainder = length - (fullBricks * brickLength + (fullBricks - 1) * mortarWidth);
            if (remainder > Units.ToleranceDistance)
            {
                mortars++;
                remainder -= mortarWidth;
                if (remainder > Units.ToleranceDistance)
                    if (Math.Abs(remainder - brickWidth) < Units.ToleranceDistance)
                        halfBricks = 1;
                    else
                        unavailableLength = remainder;
            }

            return unavailableLength;
        }
        #endregion
    }
}
