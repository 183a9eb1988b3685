// The people a wall's design problem records: who designed the wall and who input it, which the
// wood wall report (part 186's WoodWallQuery) lists by full name; no part holds them: written from
// that caller.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblemWall
    {
        /// <summary>
        /// The user who designed the wall.
        /// </summary>
        IDesignUser WallDesigner { get; }

        /// <summary>
        /// The user who input the wall.
        /// </summary>
        IDesignUser WallInputBy { get; }
    }

    /// <summary>
    /// A user of the suite as a design records them.
    /// </summary>
    public interface IDesignUser
    {
        string FullName { get; }
    }
}
