using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall's members of the member problem contract that the estimation reads of a
    /// header and a wall alike.
    /// </summary>
    internal partial class WoodWall
    {
        /// <summary>A wall stands as one ply: its studs are not plied as a header's are.</summary>
        int IExposesMemberProblem.Ply
        {
            get { return 1; }
        }
    }
}
