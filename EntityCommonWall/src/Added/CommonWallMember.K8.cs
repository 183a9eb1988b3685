using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>The wall a member stands in, as the structure integration (part 185) reads it through
    /// the wall member contract: the first wall among the member's parents.</summary>
    public abstract partial class CommonWallMember
    {
        IWall IWallMember.ParentWall
        {
            get { return this.FindParent<IWall>(); }
        }
    }
}
