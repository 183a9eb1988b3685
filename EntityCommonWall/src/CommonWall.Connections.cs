using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The walls the wall meets through its connections, and how it meets each: at which of its ends
    /// (a wall whose end lies within the two walls' thickness of the other wall's reference segment
    /// meets it there), end to end along one line (collinear), or with an end against it (butting an end, or a side).
    /// Part 204's wood wall frames its corners, gaps and plates from these.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>The wall's end on the left of its elevation as seen (its start, unless the elevation
        /// starts at its right end), and the one on the right.</summary>
        public WallInputEnd LeftEnd
        {
            get { return StartsAtRightEnd ? WallInputEnd.End : WallInputEnd.Start; }
        }

        public WallInputEnd RightEnd
        {
            get { return StartsAtRightEnd ? WallInputEnd.Start : WallInputEnd.End; }
        }

        /// <summary>The walls the wall's connections join it to, each once.</summary>
        public EntityCollection ConnectingWalls
        {
            get
            {
                EntityCollection walls = new EntityCollection();
                foreach (ConnectionObject connection in ConnectionObjects)
                {
                    IWall other = OtherWall(connection);
                    if (other != null && !walls.Contains(other))
                        walls.Add(other);
                }
                return walls;
            }
        }

        /// <summary>The wall connected at the given end (the nearest one there), or null.</summary>
        public IWall GetConnectingWall(WallInputEnd end)
        {
            IWall nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (IWall wall in ConnectingWalls)
            {
                float distance;
                if (MeetsAtEnd(wall, end, out distance) && distance < nearestDistance)
                {
                    nearest = wall;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        /// <summary>Whether the connection joins the wall to the wall at the given end.</summary>
        public bool IsCornerConnectionAtKnownEnd(WallInputEnd end, ConnectionObject connection)
        {
            IWall other = OtherWall(connection);
            return other != null && ReferenceEquals(other, GetConnectingWall(end));
        }

        /// <summary>The wall connected at the given end, and its end nearest this wall's (a wall met on its
        /// side gives the nearer of its ends too).</summary>
        public IWall GetConnectingWall(WallInputEnd end, out WallInputEnd otherEnd)
        {
            otherEnd = WallInputEnd.Start;
            CommonWall other = GetConnectingWall(end) as CommonWall;
            if (other == null)
                return null;
            FPoint point = RefSegment[end == WallInputEnd.Start ? 0 : 1];
            otherEnd = other.RefSegment[0].Distance(point) <= other.RefSegment[1].Distance(point) ? WallInputEnd.Start : WallInputEnd.End;
            return other;
        }

        /// <summary>Whether the given end of the wall meets an end of the other wall (a corner, or the
        /// two in line): each is connected at an end to the other.</summary>
        public bool ButtsEnd(IWall otherWall, WallInputEnd end)
        {
            CommonWall other = otherWall as CommonWall;
            return other != null && ReferenceEquals(GetConnectingWall(end), other)
                && (ReferenceEquals(other.GetConnectingWall(WallInputEnd.Start), this) || ReferenceEquals(other.GetConnectingWall(WallInputEnd.End), this));
        }

        /// <summary>Whether either end of the wall meets an end of the other wall.</summary>
        public bool ButtsEnd(IWall otherWall)
        {
            return ButtsEnd(otherWall, WallInputEnd.Start) || ButtsEnd(otherWall, WallInputEnd.End);
        }

        /// <summary>Whether the given end of the wall stands against the other wall's side (a tee): the
        /// other is connected there, and neither of its ends meets this wall.</summary>
        public bool Butts(IWall otherWall, WallInputEnd end)
        {
            CommonWall other = otherWall as CommonWall;
            return other != null && ReferenceEquals(GetConnectingWall(end), other)
                && !ReferenceEquals(other.GetConnectingWall(WallInputEnd.Start), this) && !ReferenceEquals(other.GetConnectingWall(WallInputEnd.End), this);
        }

        /// <summary>Whether either end of the wall stands against the other wall's side.</summary>
        public bool Butts(IWall otherWall)
        {
            return Butts(otherWall, WallInputEnd.Start) || Butts(otherWall, WallInputEnd.End);
        }

        /// <summary>The wall's face on the given side (left or right of its direction).</summary>
        public LineSeg SideSegment(WallPrimarySide side)
        {
            return side == WallPrimarySide.Left ? LeftSegment : RightSegment;
        }

        /// <summary>Whether an end of the other wall stands against this wall's face on the given side.</summary>
        public bool IsSideButtedBy(IWall otherWall, WallPrimarySide side)
        {
            CommonWall other = otherWall as CommonWall;
            if (other == null)
                return false;
            for (int end = 0; end < 2; end++)
            {
                if (!ReferenceEquals(other.GetConnectingWall(end == 0 ? WallInputEnd.Start : WallInputEnd.End), this))
                    continue;
                // In the wall's own frame y runs to its left.
                bool onLeft = PlanViewTransformer.Reverse(other.RefSegment[end]).Y >= 0f;
                if (onLeft == (side == WallPrimarySide.Left))
                    return true;
            }
            return false;
        }

        /// <summary>Whether the other wall meets this one's start (end) corner with an end of its own.</summary>
        public bool IsStartCornerButtedBy(IWall otherWall)
        {
            return ButtsEnd(otherWall, WallInputEnd.Start);
        }

        public bool IsEndCornerButtedBy(IWall otherWall)
        {
            return ButtsEnd(otherWall, WallInputEnd.End);
        }

        /// <summary>Whether the other wall carries this one on along its line: the two run parallel
        /// and meet end to end, the other lying beyond this wall's end. thisEnd is this wall's end
        /// where they meet, otherEnd the other wall's.</summary>
        public bool IsCollinear(IWall otherWall, ref WallInputEnd thisEnd, ref WallInputEnd otherEnd)
        {
            CommonWall other = otherWall as CommonWall;
            if (other == null || ReferenceEquals(other, this) || !IsParallel(other))
                return false;
            float reach = Thickness + other.Thickness;
            for (int mine = 0; mine < 2; mine++)
            {
                for (int theirs = 0; theirs < 2; theirs++)
                {
                    if (RefSegment[mine].Distance(other.RefSegment[theirs]) > reach)
                        continue;
                    // The other wall's far end lies past this wall's end, along this wall's line.
                    float far = PlanViewTransformer.Reverse(other.RefSegment[1 - theirs]).X;
                    if (mine == 0 ? far < Units.ToleranceDistance : far > Length - Units.ToleranceDistance)
                    {
                        thisEnd = mine == 0 ? WallInputEnd.Start : WallInputEnd.End;
                        otherEnd = theirs == 0 ? WallInputEnd.Start : WallInputEnd.End;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Whether the wall at the given end carries this one on along its line; otherEnd is
        /// its end there.</summary>
        public bool IsCollinear(IWall otherWall, WallInputEnd end, out WallInputEnd otherEnd)
        {
            WallInputEnd thisEnd = end;
            otherEnd = WallInputEnd.Start;
            return IsCollinear(otherWall, ref thisEnd, ref otherEnd) && thisEnd == end;
        }

        /// <summary>Whether the other wall carries this one on along its line; sharedEnd is this
        /// wall's end where they meet.</summary>
        public bool IsCollinear(IWall otherWall, out WallInputEnd sharedEnd)
        {
            sharedEnd = WallInputEnd.Start;
            WallInputEnd otherEnd = WallInputEnd.Start;
            return IsCollinear(otherWall, ref sharedEnd, ref otherEnd);
        }

        public bool IsCollinear(IWall otherWall)
        {
            WallInputEnd sharedEnd;
            return IsCollinear(otherWall, out sharedEnd);
        }

        private IWall OtherWall(ConnectionObject connection)
        {
            if (connection == null)
                return null;
            IStructural other = ReferenceEquals(connection.Supported, this) ? connection.Supporter : connection.Supported;
            return ReferenceEquals(other, this) ? null : other as IWall;
        }

        // Whether the wall's end lies on the other wall: within the two walls' thickness of its
        // reference segment (a corner or a tee), giving that distance.
        private bool MeetsAtEnd(IWall otherWall, WallInputEnd end, out float distance)
        {
            distance = float.MaxValue;
            CommonWall other = otherWall as CommonWall;
            if (other == null || other.RefSegment == null || RefSegment == null)
                return false;
            distance = other.RefSegment.Distance(RefSegment[end == WallInputEnd.Start ? 0 : 1]);
            return distance <= Thickness + other.Thickness;
        }
    }
}
