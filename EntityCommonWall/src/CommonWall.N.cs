using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>
        /// Whether the connection joins the wall to the wall at one of its ends, and at which
        /// (its start is looked at first).
        /// </summary>
        public bool IsCornerConnectionAtEitherEnd(ConnectionObject connection, out WallInputEnd end)
        {
            end = WallInputEnd.Start;
            if (IsCornerConnectionAtKnownEnd(WallInputEnd.Start, connection))
                return true;
            end = WallInputEnd.End;
            if (IsCornerConnectionAtKnownEnd(WallInputEnd.End, connection))
                return true;
            end = WallInputEnd.Start;
            return false;
        }
    }
}
