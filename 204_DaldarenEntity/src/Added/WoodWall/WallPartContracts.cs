namespace Daldaren.Entity
{
    /// <summary>The bottom plates of a wood wall (part 186's panel query finds them by it).</summary>
    public interface IBottomPlates
    {
    }

    /// <summary>The component that holds the blocking along a wall's sheet seams.</summary>
    public interface ISeamBlockingComponent : Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IEntityParent, Daldaren.Entity.Wall.Blocking.IBlockingComponent
    {
    }

    /// <summary>A wood wall member that carries a label of its own.</summary>
    public interface IWoodWallMemberWithLabel
    {
    }
}
