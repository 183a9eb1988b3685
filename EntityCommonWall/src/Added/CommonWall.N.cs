using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        private bool wasFabricatedForPrimarySideViewing = true;

        /// <summary>
        /// Whether the wall's framing was last made as seen from its primary face (set when the
        /// wall is fabricated; a wall is made so until it is fabricated seen from its secondary
        /// face). Its components compare it with the side the wall is seen from now, to tell a
        /// framing that a load turned over from one made that way.
        /// </summary>
        public bool WasFabricatedForPrimarySideViewing
        {
            get { return wasFabricatedForPrimarySideViewing; }
            set { wasFabricatedForPrimarySideViewing = value; }
        }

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
