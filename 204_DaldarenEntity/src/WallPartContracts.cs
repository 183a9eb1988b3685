namespace Daldaren.Entity
{
    /// <summary>The bottom plates of a wood wall (part 186's panel query finds them by it).</summary>
    public interface IBottomPlates
    {
    }

    /// <summary>The component that holds the blocking along a wall's sheet seams.</summary>
    public interface ISeamBlockingComponent : Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IEntityParent, Daldaren.Entity.Wall.Blocking.IBlockingComponent
    {
        /// <summary>Whether the user changed the row (its members are then kept when the wall is rebuilt).</summary>
        bool UserModified { get; set; }

        /// <summary>Takes the member into the row; false when it is not taken.</summary>
        bool AddEntity(Daldaren.ServiceInterfaces.IEntity e);

        /// <summary>Takes the row out of its wall; false when it can't be.</summary>
        bool Delete();
    }

    /// <summary>A wood wall member that carries a label of its own.</summary>
    public interface IWoodWallMemberWithLabel
    {
    }
}
