namespace Daldaren.Entity
{
    /// <summary>The wood wall's form of the collinear test that gives both walls' meeting ends back.</summary>
    internal partial class WoodWall
    {
        /// <summary>Whether the other wood wall carries this one on along its line; thisEnd and wallEnd are
        /// the two walls' ends where they meet.</summary>
        public bool IsCollinear(IWoodWall wall, out WallInputEnd thisEnd, out WallInputEnd wallEnd)
        {
            thisEnd = WallInputEnd.Start;
            wallEnd = WallInputEnd.Start;
            return IsCollinear(wall as IWall, ref thisEnd, ref wallEnd);
        }
    }
}
