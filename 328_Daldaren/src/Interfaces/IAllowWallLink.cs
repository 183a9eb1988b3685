namespace Daldaren.Interfaces
{
    /// <summary>
    /// An entity that a wall may link to at its top or bottom (a beam, a concrete slab). Written
    /// from its callers (part 194's WallLinkNode, part 195's concrete entity); the link reads the
    /// entity's ID through IEntityID.
    /// </summary>
    public interface IAllowWallLink
    {
    }
}
