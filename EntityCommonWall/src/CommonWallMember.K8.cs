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

        /// <summary>The member's plan outline (part 185 finds its bevels from its sides); each kind of
        /// member knows its own (the wood wall member's is its outline in the wall's frame).</summary>
        public abstract Daldaren.Geometry.PolygonN GetPlanPoly();
    }
}
