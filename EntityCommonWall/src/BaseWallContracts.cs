using Daldaren.ServiceInterfaces;

// The base wall kind (a wall of another material, such as a foundation wall, under the wood
// framing, carrying its sill plates) is the suite's EntityBaseWall.dll, which no part holds. Part
// 283's ShopNet export reads its walls, sill plates and their members by these contracts; no
// entity of the tree is one yet, so the export finds none.
namespace Daldaren.Entity
{
    /// <summary>A base wall: a common wall that the wood framing stands on.</summary>
    public interface IBaseWall : IWall
    {
    }

    /// <summary>The sill plate laid along a base wall: it holds the base wall's members that make it.</summary>
    public abstract class SillPlate : EntityParentBase
    {
    }

    /// <summary>A member of a base wall's sill plate: a common wall member that knows its wall.</summary>
    public abstract class BaseWallMember : CommonWallMember
    {
        /// <summary>The wall that holds the member (the nearest wall up its parents).</summary>
        public IWall ParentWall
        {
            get { return ((IWallMember)this).ParentWall; }
        }
    }
}
