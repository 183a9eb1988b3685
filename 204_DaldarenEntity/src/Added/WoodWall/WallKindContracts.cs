// Contracts of part 204's wall, under the namespace its declarations name. No caller reached so
// far calls a member of them; each gains the members its callers read as they come in.
namespace Daldaren.Entity
{
    /// <summary>A wall as its components see it: a wall of one thickness between two faces
    /// (parts 185, 186 and 204).</summary>
    public interface ISimpleWall
    {
    }

    public interface IMergeableWall
    {
    }

    public interface IRebuildWall
    {
    }

    public interface IWallPlanCheckerEntity
    {
    }

    public interface IWallGlobalStudReference
    {
    }

    /// <summary>The wood wall as the structural helpers see it.</summary>
    public interface IWoodWallShared
    {
    }

    /// <summary>A common wall as the structural helpers see it.</summary>
    public interface ICommonWallShared
    {
    }
}
