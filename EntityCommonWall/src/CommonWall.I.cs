using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wall contract (323's IWall) asks of every wall beyond what the common wall holds
    /// under its own names: its settings as the contract gives them, the faces cut back by the end
    /// gaps joined across its ends, the extent of its framing, and the list of its connections.
    /// The wood wall gives its own fabricated ends and framing extent (it lists IWall itself, so
    /// its public members take the contract's place).
    /// </summary>
    public abstract partial class CommonWall
    {
        ICommonWallProperties IWall.WallProperties
        {
            get { return WallProperties; }
        }

        /// <summary>The start ends of the right and left fabricated faces, joined across the wall.</summary>
        LineSeg IWall.StartFabricatedSegment
        {
            get { return new LineSeg(RightFabricatedSegment[0], LeftFabricatedSegment[0]); }
        }

        /// <summary>The end ends of the right and left fabricated faces, joined across the wall.</summary>
        LineSeg IWall.EndFabricatedSegment
        {
            get { return new LineSeg(RightFabricatedSegment[1], LeftFabricatedSegment[1]); }
        }

        /// <summary>A common wall is framed from its start to its end.</summary>
        float IWall.StartMostX
        {
            get { return LocalStartX; }
        }

        float IWall.EndMostX
        {
            get { return LocalEndX; }
        }

        /// <summary>Adds a connection to the wall's connections (a junction joining it to another wall).</summary>
        public virtual void WallConnections_Add(ConnectionObject connection)
        {
            connectionObjects.Add(connection);
        }

        /// <summary>Takes a connection out of the wall's connections.</summary>
        public virtual void WallConnections_Remove(ConnectionObject connection)
        {
            connectionObjects.Remove(connection);
        }

        /// <summary>The wall's connection that joins it to the other wall, or null.</summary>
        public ConnectionObject WallConnections_Get(IWall otherWall)
        {
            foreach (ConnectionObject connection in connectionObjects)
                if (ReferenceEquals(OtherWall(connection), otherWall))
                    return connection;
            return null;
        }

        /// <summary>Whether x1 lies left of x2 (x along the wall from its start) in the wall's
        /// elevation as seen: x grows to the left when the elevation starts at its right end.</summary>
        public bool IsLeftOf(float x1, float x2)
        {
            return StartsAtRightEnd ? x1 > x2 : x1 < x2;
        }

        /// <summary>Whether the other wall runs square to this one.</summary>
        public bool IsPerpindicular(IWall other)
        {
            CommonWall wall = other as CommonWall;
            return wall != null && RefLine.IsPerpendicular(wall.RefLine);
        }

        /// <summary>The wall's end at the given input end, from its left face to its right face.</summary>
        public LineSeg WallEndSegment(WallInputEnd end)
        {
            return end == WallInputEnd.Start ? StartSegment : EndSegment;
        }

        /// <summary>The longest of the segments along which the wall's primary face touches others.</summary>
        public LineSeg LongestPrimarySeg()
        {
            LineSeg longest = null;
            foreach (LineSeg segment in PrimarySide == WallPrimarySide.Left ? LeftContactSegments : RightContactSegments)
                if (longest == null || segment.Length() > longest.Length())
                    longest = segment;
            return longest ?? PrimarySegment;
        }

        /// <summary>
        /// Whether the wall's end is cut across at the angle (degrees) to the wall's line, within the
        /// angle tolerance (a square end is cut at 90). wallSide is the face whose end reaches
        /// further out: the long point of the cut.
        /// </summary>
        public bool IsEndCutAtAngle(WallInputEnd end, double angle, out WallPrimarySide wallSide)
        {
            bool atStart = end == WallInputEnd.Start;
            LineSeg endSegment = WallEndSegment(end);
            FPoint direction = RefSegment.LineDirection;
            float left = GlobalGeometry.DotProduct(endSegment[0] - RefSegment[0], direction);
            float right = GlobalGeometry.DotProduct(endSegment[1] - RefSegment[0], direction);
            wallSide = (atStart ? left < right : left > right) ? WallPrimarySide.Left : WallPrimarySide.Right;
            double cut = endSegment.FindAngleToLine(RefSegment);
            return System.Math.Abs(cut - angle * System.Math.PI / 180.0) <= Daldaren.Shared.Units.ToleranceAngleInRadians;
        }

        /// <summary>
        /// Whether the wall meets the wall at its end in a 45 degree mitre: the two walls run square to
        /// each other, meet end to end, and this wall's end is cut at 45 degrees. wallSide is the face
        /// of the long point (the outside of the corner).
        /// </summary>
        public bool IsCorner45DegreeMiter(WallInputEnd end, out WallPrimarySide wallSide)
        {
            bool cutAt45 = IsEndCutAtAngle(end, 45.0, out wallSide);
            IWall other = GetConnectingWall(end);
            return cutAt45 && other != null && IsPerpindicular(other) && ButtsEnd(other, end);
        }

        public bool IsCorner45DegreeMiter(WallInputEnd end)
        {
            WallPrimarySide wallSide;
            return IsCorner45DegreeMiter(end, out wallSide);
        }
    }
}
