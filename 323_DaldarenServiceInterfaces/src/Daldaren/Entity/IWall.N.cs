namespace Daldaren.Entity
{
    /// <summary>
    /// A wall holds its components and is told when one of them changes, and how (its openings,
    /// plates and headers call EntityChanged with the change kind; the common wall hands it up to
    /// its parent as every entity parent does).
    /// </summary>
    public partial interface IWall : Daldaren.ServiceInterfaces.IEntityParent
    {
    }
}
